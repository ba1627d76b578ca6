/*
 * Picks the tk2d asset resolution from screen width, loads app data and counts launches. After 0.4
 * s it opens the first tutorial level, or the main scene once a key for that level exists.
 */
using System.Collections;

using CytaVan.Utils;

using BloomixQuest.App;
using UnityEngine;

using CytaVan.Scene;
using CytaVan.Core;


using BloomixQuest.Scene.Game;
using System.Collections.Generic;

namespace BloomixQuest.Scene
{
	[SceneName("SplashScene")]
	public class SplashSceneController : BloomixQuestSceneController
	{

		
		protected override void OnLoad()
		{
			
			Debug.LogFormat("CameraSize. Width {0} Height {1} ", Camera.main.pixelWidth, Camera.main.pixelHeight);
			


			// A width of 1080 or more selects 2x; for example, a 720-pixel-wide camera gets 1x.
			if (Camera.main.pixelWidth >= 1080)
			{
				tk2dSystem.CurrentPlatform = "2x";
			}
			else
			{
				tk2dSystem.CurrentPlatform = "1x";
			}
			AppController.Instance.Load();
			this.IncrementLaunchCount();
			StartCoroutine(Wait());
		}

		private void IncrementLaunchCount()
		{
			// The first launch stores 1, and each later launch adds 1 to the stored value.
			if (PlayerPrefsSystem.HasKey("LaunchCount"))
			{
				int count = PlayerPrefs.GetInt("LaunchCount");
				PlayerPrefs.SetInt("LaunchCount", ++count);
			}
			else
			{
				PlayerPrefs.SetInt("LaunchCount", 1);
			}
		}

	

		private IEnumerator Wait()
		{
			yield return new WaitForSeconds(0.4f);
			var nextScene = typeof(ch_01_lvl_00);
			// Once a PlayerPrefs key named after ch_01_lvl_00 exists, the tutorial level is
			// skipped.
			if (PlayerPrefsSystem.HasKey(typeof(ch_01_lvl_00).Name))
			{
				nextScene = typeof (MainSceneController);
			}
			string[] bundlesList = new string[] { "atlases" + tk2dSystem.CurrentPlatform, "base", "tutorial"};
			SceneLoader.LoadScene(nextScene, true);
		}
	}
}

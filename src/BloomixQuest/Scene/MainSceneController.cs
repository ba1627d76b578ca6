/*
 * On load, sets to 1 the PlayerPrefs key that DownloadingSceneController checks before clearing
 * cached bundles.
 */
using UnityEngine;

using CytaVan.Scene;
using System.Collections.Generic;

namespace BloomixQuest.Scene
{
	[SceneName("MainScene")]
	[BundleScene("base")]
	public class MainSceneController : BloomixQuestSceneController
	{
		protected override void OnLoaded()
		{
			
			base.OnLoaded();
			
			string loadBundlesKey = 1.ToString() + "." + 5.ToString() + "." + 1891.ToString();
			
	
			PlayerPrefs.SetInt(loadBundlesKey, 1);
		}

		/// <summary>
		/// base.OnBack is not called, so the base back handling does not run here.
		/// </summary>
		protected override void OnBack()
		{
			var soa = new Stack<int>();
		}
	}
}

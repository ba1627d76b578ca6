/*
 * Base scene controller that, once a scene loads, resets the time scale, runs a subclass hook and
 * turns on input for its concrete type, and that maps the Escape key to a back action.
 */
using System;
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.Plugins;
using CytaVan.Scene;
using CytaVan.UI;
using CytaVan.Utils;
using UnityEngine;

namespace BloomixQuest.Scene
{
	public class BloomixQuestSceneController : SceneController
	{
		public static event Action OnBackEvent;
		
		protected override void OnLoaded()
		{
			SceneLoader.OnSceneChanged();
			Time.timeScale = 1;
			OnAfterLoaded();

			if (!DonDestroyMonoSingleton<InputManager>.Instance.enabled)
				DonDestroyMonoSingleton<InputManager>.Instance.enabled = true;

			DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
			DonDestroyMonoSingleton<AnalyticsManager>.Instance.currentLevel = GetType().Name;
		}
		
		protected virtual void OnAfterLoaded()
		{
		}

		protected virtual void LateUpdate()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
				Back();
		}
		
		protected virtual void OnBack()
		{
		}

		private void Back()
		{
			// An open popup consumes the back press. The event and OnBack run only when no popup
			// is showing.
			if (DonDestroyMonoSingleton<PopupManager>.Instance.IsShowing)
			{
				DonDestroyMonoSingleton<PopupManager>.Instance.CloseCurrentPopup();
				return;
			}

			if (OnBackEvent != null)
				OnBackEvent();
			
			OnBack();
		}
	}
}

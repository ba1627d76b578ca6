/*
 * Shows a progress bar and hints while SceneLoader loads the next scene. It keeps that scene from
 * activating until loading reaches Unity's 0.9 hold point and minTimeOut seconds have passed since
 * this scene loaded. OnAfterLoaded starts the load and hands its AsyncOperation to LoadingProcess.
 */
using UnityEngine;
using System.Collections;

using CytaVan.Core;
using CytaVan.Scene;

namespace BloomixQuest.Scene.Loading
{
	[SceneName("BaseLoadingScene", false)]
	[LoadingScene]
	public class LoadingSceneController : BloomixQuestSceneController
	{
		/// <summary>
		/// Minimum seconds the loading screen stays up, measured against Time.timeSinceLevelLoad.
		/// </summary>
		[SerializeField]
		private float minTimeOut;
		[SerializeField]
		private tk2dUIProgressBar _progressBar;
		[SerializeField]
		private TextMesh _title;
		[SerializeField]
		private TextMesh _shadowTitle;
		[SerializeField]
		private TextMesh _desription;
		[SerializeField]
		private TextMesh _shadowDescription;

		[SerializeField]
		private string[] loadingTexts;
		
		private AsyncOperation async;
		private bool waitingAsync;

		protected override void OnLoaded()
		{
			base.OnLoaded();
		}

		protected override void OnAfterLoaded()
		{
			base.OnAfterLoaded();
			
			SceneLoader.LoadNextScene();
			async = SceneLoader.CurrentAsyncOperation;
			// Without an operation there is nothing to hold back, so no progress coroutine runs.
			if (async != null)
			{
				async.allowSceneActivation = false;
				StartCoroutine(LoadingProcess());
			}
		}



		private void OnLevelStartLoading(AsyncOperation ao)
		{
			if (ao != null)
			{
				async = ao;
				async.allowSceneActivation = false;
			}
			waitingAsync = false;
		}

		/// <summary>
		/// The bar shows progress scaled to max, so 0.45 of 0.9 gives 0.5 and a title of 50%. The
		/// hint index uses raw progress: with 5 hints, (int)(4 × 0.45) = 1. loadingTexts needs at
		/// least one key.
		/// </summary>
		private void UpdateProgress(float progress, float max)
		{
			_progressBar.Value = progress / max;
			int index = Mathf.Clamp((int)((loadingTexts.Length - 1) * progress), 0, loadingTexts.Length - 1);
			_desription.text = Localization.Instance.GetValueByKey(loadingTexts[index]);
			_shadowDescription.text = Localization.Instance.GetValueByKey(loadingTexts[index]);
			_title.text = _shadowTitle.text = string.Format(Localization.Instance.GetValueByKey("loading_text") + "... {0}%", (int)(_progressBar.Value * 100));
		}

		private IEnumerator LoadingProcess()
		{
			float maxProgress = 0.9f;
			// With activation held, Unity stops progress at 0.9, so the loop ends there rather
			// than at 1.
			while (async.progress < maxProgress)
			{
				this.UpdateProgress(async.progress, maxProgress);
				yield return null;
			}

			UpdateProgress(async.progress, maxProgress);
			if (Time.timeSinceLevelLoad < this.minTimeOut)
			{
				yield return new WaitForSeconds(this.minTimeOut - Time.timeSinceLevelLoad);
			}

			this.async.allowSceneActivation = true;
		}
	}
}

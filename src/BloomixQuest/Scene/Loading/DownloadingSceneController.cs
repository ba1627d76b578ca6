/*
 * Loads the scene named by DownloadManager.nextScene after a short pause, and keeps the
 * bookkeeping for fetching asset bundles one at a time. OnLoaded empties bundlesToLoading and
 * starts StartLoading, which waits 0.1 s and then loads nextScene. ProceedWork instead takes
 * DownloadManager's task list, subscribes to bundle and connectivity events, and may wipe cached
 * bundles. BundleDownloaded then walks the list in order through currentLoadingBundle and loads
 * nextScene once it is empty. Failed bundles are appended again, ReLoad rebuilds the list from a
 * saved copy, and OnClose removes the subscriptions ProceedWork adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using AssetBundles;

using CytaVan.Core;
using CytaVan.Scene;
using CytaVan.Utils;

namespace BloomixQuest.Scene.Loading
{
	[SceneName("DownloadingScene", false)]
	public class DownloadingSceneController : BloomixQuestSceneController
	{
		/// <summary>
		/// The serialized default never takes effect at runtime, because OnLoaded clears this list
		/// and ProceedWork replaces it with DownloadManager.taskForDownloads.
		/// </summary>
		[SerializeField]
		private List<string> bundlesToLoading = new List<string> { "base" };
		


		/// <summary>
		/// Each name here is a PlayerPrefs key that ClearCurentBundles deletes.
		/// </summary>
		[SerializeField]
		private List<string> allBundles = new List<string> { "base" };

		
		/// <summary>
		/// Snapshot of the full task list taken in ProceedWork; ReLoad filters it again, so bundles
		/// already removed from bundlesToLoading can be queued once more.
		/// </summary>
		private List<string> bundlesToLoadingCopy;
		/// <summary>
		/// Set on every lost-connection event; the next appear event clears it only if no alert is
		/// open at that moment.
		/// </summary>
		private bool connectionLost = false;
		/// <summary>
		/// True from the first lost-connection event until the alert's OnComplete fires, so a
		/// second alert is not created on top.
		/// </summary>
		private bool isAlertShow = false;
		private AndroidMessage androidMessage;

		/// <summary>
		/// OnLoaded and ProceedWork overwrite this default from DownloadManager before any scene
		/// load uses it.
		/// </summary>
		private Type nextScene = typeof(MainSceneController);


		/// <summary>
		/// Bundle whose completion BundleDownloaded waits for; completion events for any other name
		/// are ignored.
		/// </summary>
		private string currentLoadingBundle = string.Empty;
		
		protected override void OnLoaded()
		{
			base.OnLoaded();

			// StartLoading then logs and works from an empty list.
			bundlesToLoading.Clear();
			nextScene = DownloadManager.Instance.nextScene;


			

			StartCoroutine(StartLoading());
		}

		/// <summary>
		/// Alternative start path: wires events, decides whether the network is needed, and may
		/// reset the bundle cache before loading.
		/// </summary>
		private void ProceedWork()
		{
			DownloadManager.Instance.finishedBundleLoading += BundleDownloaded;
			DownloadManager.Instance.faliedBundleLoading += BundleDownloadFailed;

			bundlesToLoading = DownloadManager.Instance.taskForDownloads;
			nextScene = DownloadManager.Instance.nextScene;
			bundlesToLoadingCopy = CloneList(bundlesToLoading);
			// For example, tasks [base, tutorial] with base already downloaded give [tutorial]
			// with count 1, so connectivity handlers are attached and the network flag is set.
			List<string> CloneListDeleteDownloadedVar = CloneListDeleteDownloaded(bundlesToLoading);

			Debug.Log("DownloadingSceneController::ProceedWork bundlesToLoad CloneListDeleteDownloadedCount = " + CloneListDeleteDownloadedVar.Count);
				
			if(CloneListDeleteDownloadedVar.Count > 0)
			{
				CheckInternetService.Instance.onInternetConnectionAppear += InternetConnectionAppear;
				CheckInternetService.Instance.onInternetConnectionLost += InternetConnectionLost;
				
				AssetBundleManager.Instance.IsNeedToUseInternetFlag = true;
			}
			else
			{
				AssetBundleManager.Instance.IsNeedToUseInternetFlag = false;
			}

			string bundleList = string.Empty;
			
			for(int i=0;i<bundlesToLoading.Count;i++)
			{
				bundleList = bundleList + bundlesToLoading[i] + "; ";
			}
			
			Debug.Log("DownloadingSceneController::ProceedWork bundlesToLoad " + bundleList);



			// The concatenation builds "1.5.1891", the key MainSceneController sets to 1; while it
			// reads 0 or is missing, the bundle cache is cleared before loading.
			string loadBundlesKey = 1.ToString() + "." + 5.ToString() + "." + 1891.ToString();
				
			if(PlayerPrefs.GetInt(loadBundlesKey, 0) == 0)
			{
				ClearCurentBundles();
			}

			StartCoroutine(StartLoading());






		}

		/// <summary>
		/// Detaches everything ProceedWork attaches, so the singletons stop calling into this scene
		/// once it closes.
		/// </summary>
		protected override void OnClose()
		{
			base.OnClose();
			DownloadManager.Instance.finishedBundleLoading -= BundleDownloaded;
			DownloadManager.Instance.faliedBundleLoading -= BundleDownloadFailed;
			
			CheckInternetService.Instance.onInternetConnectionAppear -= InternetConnectionAppear;
			CheckInternetService.Instance.onInternetConnectionLost -= InternetConnectionLost;
		}



		/// <summary>
		/// Deletes the PlayerPrefs key of each allBundles entry plus LoadBundlesEnable, then asks
		/// Unity to empty its asset-bundle cache.
		/// </summary>
		private void ClearCurentBundles()
		{
		
			for(int i=0;i<allBundles.Count;i++)
			{
				PlayerPrefs.DeleteKey(allBundles[i]);
			}
			
			PlayerPrefs.DeleteKey("LoadBundlesEnable");
			Caching.CleanCache();
		}


		/// <summary>
		/// Re-queues a failed bundle at the end; the Contains check keeps a name from being queued
		/// twice.
		/// </summary>
		private void BundleDownloadFailed(string bundleName)
		{
			if(!bundlesToLoading.Contains(bundleName))
			{
				bundlesToLoading.Add(bundleName);
			}
		}

		/// <summary>
		/// While an alert is still open, the lost state stays set even though the connection is
		/// back.
		/// </summary>
		private void InternetConnectionAppear()
		{
			if(connectionLost)
			{
				if(!isAlertShow)
				{
					connectionLost = false;
				}
			}
		}

		/// <summary>
		/// Creates an alert only when none is open; later losses only keep both flags set.
		/// </summary>
		private void InternetConnectionLost()
		{
			connectionLost = true;
			if(!isAlertShow)
			{
				androidMessage = AndroidMessage.Create(Localization.Instance["alert_internet_lost_title"], Localization.Instance["alert_internet_error_body"], Localization.Instance["alert_internet_lost_text"]);
				androidMessage.OnComplete += OnAlertButtonClicked;
				
			}

			isAlertShow = true;
		}

		/// <summary>
		/// Unhooks itself so each alert triggers it once; connectionLost keeps its value until the
		/// next appear event.
		/// </summary>
		private void OnAlertButtonClicked()
		{
			androidMessage.OnComplete -= OnAlertButtonClicked;
			isAlertShow = false;
		}


		/// <summary>
		/// Rebuilds the pending list from the snapshot minus bundles already downloaded, then waits
		/// on StartLoading, which ends by loading nextScene.
		/// </summary>
		private IEnumerator ReLoad()
		{
			bundlesToLoading = CloneListDeleteDownloaded(bundlesToLoadingCopy);
			string bundleList = string.Empty;
			
			for(int i=0;i<bundlesToLoading.Count;i++)
			{
				bundleList = bundleList + bundlesToLoading[i] + "; ";
			}
			
			Debug.Log("DownloadingSceneController::ReLoad bundlesToLoad " + bundleList);
			yield return StartCoroutine(StartLoading());
		}

		private List<string> CloneList(List<string> list)
		{
			List<string> listClone = new List<string>();
			for(int i=0;i<list.Count;i++)
			{
				listClone.Add(list[i]);
			}

			return listClone;
		}

		/// <summary>
		/// Keeps the input order and drops names that DownloadManager reports as downloaded.
		/// </summary>
		private List<string> CloneListDeleteDownloaded(List<string> list)
		{
			List<string> listClone = new List<string>();
			for(int i=0;i<list.Count;i++)
			{
				if(!DownloadManager.Instance.IsBundleDownloaded(list[i]))
				{
					listClone.Add(list[i]);
				}
			}
			
			return listClone;
		}
		
		/// <summary>
		/// Advances the sequential queue: removes the finished bundle, counts it and starts the
		/// next one, or loads nextScene when none remain.
		/// </summary>
		private void BundleDownloaded(string bundleName)
		{
			Debug.LogWarning("DownloadingSceneController::BundleDownloaded " + bundleName);

			
			if(currentLoadingBundle != bundleName)
			{
				return;
			}

			// Maps a platform-suffixed event name back to its queue entry, for when the exact name
			// is not in the list.
			string variantBandle = ContainsVariantBandle(bundlesToLoading, bundleName);

			
			//remove loaded bandle
			if(bundlesToLoading != null && bundlesToLoading.Contains(bundleName))
			{
				bundlesToLoading.Remove(bundleName);
			}
			else if(variantBandle != null)
			{
				bundlesToLoading.Remove(variantBandle);
			}


			if(bundlesToLoading != null && bundlesToLoading.Count > 0)
			{
				// Incremented before the next load starts, so the count matches the bundles
				// finished so far.
				DownloadManager.Instance.numberOfDownloadedBundles++;
				DownloadManager.Instance.LoadBundle(bundlesToLoading[0]);
				
				currentLoadingBundle = bundlesToLoading[0];
			}
			else
			{
				Debug.Log("DownloadingSceneController::BundleDownloaded All bundles Downloaded ");
				
				
				List<string> loadedBundles = AssetBundleManager.Instance.GetLoadedAssetBundlesNames();
				
				string bundleNames = " AssetBundles count " + loadedBundles.Count + " : ";
				
				for(int i=0;i<loadedBundles.Count;i++)
				{
					bundleNames = bundleNames + loadedBundles[i] + "; ";
				}
				Debug.Log(bundleNames);

				SceneLoader.LoadScene(nextScene);
			}
		}

		/// <summary>
		/// Returns the entry whose name plus "." plus tk2dSystem.CurrentPlatform equals the given
		/// name; for example, entry atlases on platform 2x matches atlases.2x. Returns null when
		/// nothing matches.
		/// </summary>
		private string ContainsVariantBandle(List<string> bandlesList, string bandleName)
		{
			for(int i=0;i<bandlesList.Count;i++)
			{
				if(bandlesList[i] + "." + tk2dSystem.CurrentPlatform == bandleName )
				{
					return bandlesList[i];
				}
			}

			return null;
		}
		
		/// <summary>
		/// Ends by loading nextScene regardless of the state of any bundle.
		/// </summary>
		private IEnumerator StartLoading()
		{
			string bundleList = string.Empty;

			for(int i=0;i<bundlesToLoading.Count;i++)
			{
				bundleList = bundleList + bundlesToLoading[i] + "; ";
			}
			
			Debug.Log("DownloadingSceneController::StartLoading " + bundleList);
			yield return new WaitForSeconds(0.1f);
			SceneLoader.LoadScene(nextScene);
		}



		/// <summary>
		/// Ignores args, starts ReLoad and returns the status text at once, before the reload
		/// finishes.
		/// </summary>
		private object CMDReLoadBundles(string[] args)
		{
			StartCoroutine(ReLoad());

			return "Reload...";
		}
	}
}

/*
 * Shows asset bundle download progress as a bar, a title with a percentage, and a description. The
 * description is picked from a list of localized keys, chosen by how far the download has gone.
 * DownloadManager supplies the bundle counters that SetProgress reads. InternetConnectionLost can
 * replace the description with a yellow error until the next progress update. While the view is
 * enabled, the device screen is kept from sleeping.
 */
using System;
using AssetBundles;
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Utils;
using System.Collections.Generic;


namespace BloomixQuest.UI.Downloading
{
		public class DownloadingView : UIView
		{
				[SerializeField]
				private tk2dUIProgressBar progressBar;

				[SerializeField]
				private GameObject       loadingContent;

				[SerializeField]
				private TextMesh         lblTitle;
				[SerializeField]
				private TextMesh         lblTitleShadow;
				[SerializeField]
				private TextMesh         lblDescription;
				[SerializeField]
				private TextMesh         lblDescriptionShadow;
				[SerializeField]
				private TextMesh         lblFailDescription;
				[SerializeField]
				private TextMesh         lblFailDescriptionShadow;

				[SerializeField]
				private string[] loadingTexts;

				public GameObject dataObject;
				public GameObject failObject;

				public static Action OnBtnRetryEvent;


				/// <summary>
				/// Maps the index of each bundle to its share of the total progress. The key is the
				/// number of bundles already finished when the update arrived, so each bundle gets
				/// its own entry.
				/// </summary>
				private Dictionary<int,float> _bundlesDownloadProgress = new Dictionary<int, float>();

				private  Color descBaseColor             = new Color();
				/// <summary>
				/// Yellow is used for the internet error text. descBaseColor is read from the label
				/// in OnStart so that SetProgress can restore it after an error.
				/// </summary>
				private  Color descErrorColor            = new Color(1f, 1f, 0f);

				private bool internetError;

				protected override void OnStart()
				{
						lblTitle.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("loading_text");
						lblTitleShadow.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("loading_text");

						// The title is shown without a percentage, and the description stays
						// hidden until the first progress update or error.
						descBaseColor = lblDescription.color;

						lblDescription.gameObject.SetActive(false);

						dataObject.gameObject.SetActive(true);
						failObject.gameObject.SetActive(false);
				}

				/// <summary>
				/// The screen stays awake while this view is enabled. OnDisable gives control back
				/// to the system setting.
				/// </summary>
				private void OnEnable()
				{
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
				}

				private void OnDisable()
				{
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
				}
				private void Update()
				{
						if(PlayerPrefs.GetInt("LoadBundlesEnable", 0) == 1)
						{
								return;
						}
				}

				/// <summary>
				/// Turns this component's Update off when AssetBundleManager has no progress items
				/// to show.
				/// </summary>
				private void UpdateItems()
				{
						var manager = DonDestroyMonoSingleton<AssetBundleManager>.Instance;

						//if there is no items for showing progress - disable update
						this.enabled = manager.itemsProgress.Count > 0;
				}

				/// <summary>
				/// Calls the static retry event if anything has subscribed to it, then clears the
				/// internet error flag.
				/// </summary>
				private void OnBtnRetryClick()
				{
						if (OnBtnRetryEvent != null)
						{
								OnBtnRetryEvent();
						}
						internetError = false;
				}

				public void InternetConnectionLost()
				{
						// When the LoadBundlesEnable preference is 1, no error is shown.
						if(PlayerPrefs.GetInt("LoadBundlesEnable", 0) == 1)
						{
								return;
						}
						lblDescription.gameObject.SetActive(true);
						// Only the main label is colored, while both labels get the text. The next
						// SetProgress call restores the base color and overwrites the text.
						lblDescription.color = descErrorColor;
						lblDescription.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("alert_internet_error_short");
						lblDescriptionShadow.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("alert_internet_error_short");

						internetError = true;
				}


				public void RemoveInternetError()
				{
						internetError = false;
				}

				public void SetProgress(float progress)
				{
						// This guard keeps the division by bundlesToDownload from ever using zero.
						if(DonDestroyMonoSingleton<DownloadManager>.Instance.bundlesToDownload > 0)
						{
								if(!_bundlesDownloadProgress.ContainsKey(DonDestroyMonoSingleton<DownloadManager>.Instance.numberOfDownloadedBundles))
								{
										_bundlesDownloadProgress.Add(DonDestroyMonoSingleton<DownloadManager>.Instance.numberOfDownloadedBundles, progress/DonDestroyMonoSingleton<DownloadManager>.Instance.bundlesToDownload);
								}
								if(_bundlesDownloadProgress.Count > 0)
								{
										// Each call overwrites the entry for the current bundle,
										// while earlier entries keep their last value.
										_bundlesDownloadProgress[DonDestroyMonoSingleton<DownloadManager>.Instance.numberOfDownloadedBundles] = progress / DonDestroyMonoSingleton<DownloadManager>.Instance.bundlesToDownload;
										// Worked example with 4 bundles: two finished bundles give
										// 0.25 each, and the third at 0.4 gives 0.1, for a total
										// of 0.6.
										var lvls = new List<float>(_bundlesDownloadProgress.Values);
										var pr = 0f;
										for(var i=0;i<lvls.Count;i++)
										{
												pr += lvls[i];
										}
										if(!loadingContent.gameObject.activeSelf)
										{
												loadingContent.gameObject.SetActive(true);
										}
										// The sum is capped at 1 so the bar and the percentage
										// never go past full.
										pr = pr > 1 ? 1 : pr;
										progressBar.Value = pr;
										// Worked example with 5 texts and pr 0.6: (4 × 0.6) is
										// 2.4, which truncates to 2. At pr 1 the result is 4, the
										// last text.
										var index = Mathf.Clamp((int)((loadingTexts.Length-1)*pr), 0, loadingTexts.Length-1);
										// The "#" format prints no digits for zero, so at 0
										// progress the title shows only the localized text
										// followed by "%".
										lblTitle.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("loading_text")+(pr*100f).ToString("#")+"%";
										lblTitleShadow.text =  DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("loading_text")+(pr*100f).ToString("#")+"%";

										if(!lblDescription.gameObject.activeSelf)
										{
												lblDescription.gameObject.SetActive(true);
										}


										lblDescription.color = descBaseColor;
										lblDescription.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(loadingTexts[index]);
										lblDescriptionShadow.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(loadingTexts[index]);
								}
						}
				}


		}
}

/*
 * Decides on start whether to ask the player for a rating and stores the answer in PlayerPrefs. A
 * prompt is possible only when a launch count key exists, the count is above 4 and no positive
 * Rated value is stored. The popup is created only after an internet check succeeds; a failed
 * check does nothing. Each popup result resets the launch count to zero. Rating or declining
 * stores Rated as 2, so later starts return early. Remind stores 0, so the prompt can return once
 * the count is above 4 again.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Utils;
using BloomixQuest.UI.MainMenu;

namespace BloomixQuest.UI.MainMenu
{
    public class RateMeBehaviour : MonoBehaviour
    {
        private static Action<string> _rateCallback;

        private void Start()
        {
            RateMe();
        }


        private void RateMe()
        {
            // Without the launch count key nothing happens at all, because the whole check sits
            // inside this branch.
            if (PlayerPrefsSystem.HasKey("LaunchCount"))
            {
                int launchCount = PlayerPrefs.GetInt("LaunchCount");
                // Example: a stored count of 4 returns here, while 5 goes on to the Rated check.
                if (launchCount <= 4)
                    return;

                // If Rated then return
                if (PlayerPrefsSystem.HasKey("Rated") && PlayerPrefs.GetInt("Rated") > 0)
                {
                    return;
                }

                string rateMeUrl = "https://play.google.com/store/apps/details?id=com.example.app";

                //Show rate dialog
                CheckInternetService.Instance.CheckInternet(() =>
                {
                    // This runs only in the success callback of the internet check, so no popup is
                    // built when the check fails; all texts come from localization keys.
                    AndroidRateUsPopUp rateMePopup = AndroidRateUsPopUp.Create(DonDestroyMonoSingleton<Localization>.Instance["rateme_title"],
                                                   DonDestroyMonoSingleton<Localization>.Instance["rateme_body"],
                                                   rateMeUrl,
                                                   DonDestroyMonoSingleton<Localization>.Instance["rate_now_button_text"],
                                                   DonDestroyMonoSingleton<Localization>.Instance["remind_me_later_button_text"],
                                                   DonDestroyMonoSingleton<Localization>.Instance["no_thanks"]);
                    
                    // The popup's result is routed to OnRatePopUpClose, which writes the stored
                    // values.
                    rateMePopup.ActionComplete += this.OnRatePopUpClose;

                }, (string errorMsg) =>
                {
                }, false);
            }
        }

        /// <summary>
        /// Maps a button label to a choice by comparing it with the localized button texts. The
        /// three checks are independent, so a label that matches none of them changes nothing.
        /// </summary>
        private void OnAlertButtonClicked(string buttonName)
        {
            if (buttonName == DonDestroyMonoSingleton<Localization>.Instance["rate_now_button_text"])
            {
                PlayerPrefs.SetInt("Rated", 2);
                PlayerPrefs.SetInt("LaunchCount", 0);
                Application.OpenURL("https://itunes.apple.com/us/app/example-app/id000000000");
            }

            if (buttonName == DonDestroyMonoSingleton<Localization>.Instance["remind_me_later_button_text"])
            {
                PlayerPrefs.SetInt("Rated", 0);
                PlayerPrefs.SetInt("LaunchCount", 0);
            }

            if (buttonName == DonDestroyMonoSingleton<Localization>.Instance["no_thanks"])
            {
                PlayerPrefs.SetInt("Rated", 2);
                PlayerPrefs.SetInt("LaunchCount", 0);
            }
        }

        /// <summary>
        /// RATED and DECLINED store the same values. Results other than the three listed leave
        /// PlayerPrefs untouched.
        /// </summary>
        private void OnRatePopUpClose(AndroidDialogResult result)
        {
            switch (result)
            {
                case AndroidDialogResult.RATED:
                PlayerPrefs.SetInt("Rated", 2);
                PlayerPrefs.SetInt("LaunchCount", 0);
                break;

                case AndroidDialogResult.REMIND:
                PlayerPrefs.SetInt("Rated", 0);
                PlayerPrefs.SetInt("LaunchCount", 0);
                break;

                case AndroidDialogResult.DECLINED:
                PlayerPrefs.SetInt("Rated", 2);
                PlayerPrefs.SetInt("LaunchCount", 0);
                break;

            }
        }


    }
}

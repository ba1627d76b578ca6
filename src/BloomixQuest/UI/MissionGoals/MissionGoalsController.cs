/*
 * Controls the mission goals screen. The object hides itself when created and, each time it is
 * enabled, shows the currently selected level's goals and may start a push notification session.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Domain.Game;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.MapMenu;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.WeeklyMissions;
using BloomixQuest.UI;
using BloomixQuest;
using UnityEngine;

namespace BloomixQuest.UI.MissionGoals
{
    public class MissionGoalsController : UIController<MissionGoalsView>
    {
        protected override void OnCreate()
        {
            base.OnCreate();
            // Starts hidden, so the screen appears only when something enables it.
            this.gameObject.SetActive(false);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void _OnEnable()
        {
            base._OnEnable();
            View.ApplyModel(LevelItemController.SelectedLevel.Model);

            // Runs on every enable once the ch_01_lvl_01 level is completed: it stores 1 under
            // NotificationAllow in PlayerPrefs and starts the PushManager session, so reopening
            // the screen calls StartSession again.
            if (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(ch_01_lvl_01)).Status == LevelStatus.Completed)
            {
                PlayerPrefs.SetInt("NotificationAllow", 1);
                DonDestroyMonoSingleton<CytaVan.PushManager>.Instance.StartSession();
            }
        }
    }
}

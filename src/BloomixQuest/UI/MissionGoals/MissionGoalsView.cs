/*
 * Shows the goals of a selected level and offers moves from there to the shop and the weekly
 * missions. Applying a model turns on the interior background and the static fader, then passes
 * the level item to the objectives controller. The Next button records the selected level's scene
 * as the current mission and opens the shop on its characters tab. The weekly missions button
 * opens that panel with the same HUD setup.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.MapMenu;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.WeeklyMissions;
using BloomixQuest.UI;
using UnityEngine;

namespace BloomixQuest.UI.MissionGoals
{
    public class MissionGoalsView : UIView
    {
        [SerializeField]
        private MenuHudController _menuHud;
        [SerializeField]
        private ShopGameController _mapShopController;
        [SerializeField]
        private PanelWeeklyMissionsController _weeklyMissions;
        [SerializeField]
        private GameObject _staticFader;
        [SerializeField]
        private LevelTaskController _objectives;

        private void OnEnable()
        {
            _menuHud.SetupMenuHUD("mission_goals");
        }

        /// <summary>
        /// The model must be a LevelItem: the as-cast gives null for any other object, and reading
        /// item.Scene then throws. _menuHud is looked up in the scene only when the serialized
        /// reference is empty.
        /// </summary>
        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(true);
            _staticFader.SetActive(true);
            if (_menuHud == null)
            {
                _menuHud = FindObjectOfType<MenuHudController>();
            }
            var item = model as LevelItem;
            var levelProperties = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(item.Scene.Name);
            _objectives.ApplyModel(item);
        }

        private void OnBtnNextClick()
        {
            var appModel = MonoSingleton<AppController>.Instance.Model;
            appModel.MissionSetting.Mission = LevelItemController.SelectedLevel.Model.Scene;

            var uiManager = DonDestroyMonoSingleton<WindowManager>.Instance;
            uiManager.OpenWindow(_mapShopController.View);
            _mapShopController.OnTab(typeof(CharactersTabController));
        }

        private void OnBtnWeeklyMissions()
        {
            _menuHud.SetupMenuHUD("mission_goals");
            DonDestroyMonoSingleton<WindowManager>.Instance.OpenWindow(_weeklyMissions.View);
            FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(true);
        }
    }
}

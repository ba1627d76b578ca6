/*
 * Drives the map screen. On start it hands the app's level list to MapMenuView and opens mission
 * goals for a pending next level. While enabled, it shows the map camera and listens to the view's
 * back, equip and play events. Those handlers write the chosen scene into the app model's mission
 * setting and load a scene.
 */
namespace BloomixQuest.UI.MapMenu
{
    using BloomixQuest.App;
		using CytaVan.Core;
    using BloomixQuest.Domain.Game;
    using BloomixQuest.Domain.Game.UI;
    using BloomixQuest.Scene;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    using CytaVan.UI;

    public class MapMenuController : UIController<MapMenuView>
    {
        private MapCamera _mapCamera;

        protected override void OnStart()
        {
            // The camera is looked up before base.OnStart, so it is already set if enabling runs
            // from there.
            this._mapCamera = FindObjectOfType<MapCamera>();

            base.OnStart();
            // ApplyModel must run before OpenMissionGoalsForNextLevel, because that method matches
            // against the models bound to the placeholders here.
            this.View.ApplyModel(MonoSingleton<AppController>.Instance.Model.Levels);
            this.View.OpenMissionGoalsForNextLevel();
        }

        protected override void _OnEnable()
        {
            if (this._mapCamera != null)
            {
                this._mapCamera.gameObject.SetActive(true);
            }
            // Subscriptions are added on enable and removed on disable, which keeps one handler
            // per event. Calling EnableControll again while enabled adds the handlers a second
            // time.
            this.EnableControll();
        }

        public void EnableControll()
        {
            this.View.OnBackEvent += this.OnBack;
            this.View.OnEquipEvent += this.OnEquip;
            this.View.OnPlayEvent += this.OnPlay;
        }

        protected override void _OnDisable()
        {
            if (this._mapCamera != null)
            {
                this._mapCamera.gameObject.SetActive(false);
            }
            this.DisableControll();
        }

        public void DisableControll()
        {
            this.View.OnBackEvent -= this.OnBack;
            this.View.OnEquipEvent -= this.OnEquip;
            this.View.OnPlayEvent -= this.OnPlay;
        }

        private void OnBack()
        {            
            SceneLoader.LoadScene<MainSceneController>(true);
        }

        private void OnEquip()
        {
            // Uses the static selection, so it depends on a level having been selected earlier.
            this.Play(LevelItemController.SelectedLevel);
        }

        private void OnPlay()
        {
            var appModel = MonoSingleton<AppController>.Instance.Model;
            appModel.MissionSetting.Mission = LevelItemController.SelectedLevel.Model.Scene;
            // Current and Last both take the selected Order. MapMenuView and LevelItemView later
            // compare Current to pick the focus level and the shine.
            LevelItem.Current = LevelItemController.SelectedLevel.Model.Order;
            LevelItem.Last = LevelItemController.SelectedLevel.Model.Order;
            SceneLoader.LoadScene(MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission, true, false, false, false);
        }

        private void Play(LevelItemController item)
        {
            var appModel = MonoSingleton<AppController>.Instance.Model;
            appModel.MissionSetting.Mission = item.Model.Scene;
            // Loads the scene named after the selected controller's GameObject, not after the
            // mission scene stored just above.
            SceneManager.LoadScene(item.name);
        }
    }
}

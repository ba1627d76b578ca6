/*
 * Holds the app-wide AppModel as a singleton. It loads configuration and model once on creation
 * and saves the model on quit. It resolves the current level from the active scene controller's
 * type, or else from the model's mission setting. Setting TimeScale also pushes the value to
 * Unity's global time scale.
 */
using BloomixQuest.Scene;
using CytaVan.Core;
using UnityEngine;
using BloomixQuest.Domain.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
namespace BloomixQuest.App
{
    [AppSingleton]
    public class AppController : MonoSingleton<AppController>
	{
		private AppModel _model;
        private float _currentTimeScale;
        private bool _isLoaded;

        #region <<Properties>>

        public AppModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public float TimeScale
        {
            get { return _currentTimeScale; }
            set 
            { 
                _currentTimeScale = value; 
                Time.timeScale = _currentTimeScale;
            }
        }

        protected override void OnCreate()
        {
            // The field is set directly, so Time.timeScale stays as it is until the TimeScale
            // setter is used.
            _currentTimeScale = 1.0f;
            Screen.fullScreen = true;
            _model = new AppModel();
            Load();
        }

        public void Load()
        {
            // _isLoaded turns repeated calls into a no-op, so the call in OnCreate and any later
            // call load only once; configuration is loaded before the model.
            if(!_isLoaded)
            {
                GameConfiguration.Instance.Load();
                _model.Load();
                _isLoaded =  true;
            }
        }

        protected override void OnQuit()
        {
            _model.Save();
        }

        #endregion

        public LevelItem GetCurrentGameLevel()
        {
            var sceneController = FindObjectOfType<BloomixQuestSceneController>();
            if(sceneController != null)
            {
                return Model.GetLevelItem(sceneController.GetType());
            }
            else
            {
                return Model.GetLevelItem(Model.MissionSetting.Mission);
            }
        }
	}
}

/*
 * Shows one level's node on the map and switches its frames to match the level's status.
 * OnApplyModel writes the level name into every number label and picks a frame with SetHighlight.
 * For completed levels it also shows the boss icon and the score badges, using that scene's
 * configured thresholds. Taps come in through OnClickLevel. A locked level goes through the unlock
 * popup first. Then LoadMissionGoals raises OnClickLevelEvent and sets the node to its unlocked or
 * finished frame.
 */
namespace BloomixQuest.UI.MapMenu
{
    using System;
    using CytaVan.Core;
    using CytaVan.UI;
    using BloomixQuest.App;
    using BloomixQuest.Configuration;
    using BloomixQuest.Domain.Game.UI;
    using BloomixQuest.UI.Popup;
    using UnityEngine;

    public class LevelItemView : UIView
    {
        [SerializeField] private tk2dButton[] _levelButtons;

        [SerializeField] private tk2dSprite[] _bossIcons;

        [SerializeField] private TextMesh[] _numbers;

        [SerializeField] private TextMesh[] _numbersShadow;

        [SerializeField] private GameObject _score;

        [SerializeField] private GameObject _crystal;

        [SerializeField] private GameObject _artifact;

        [SerializeField] private GameObject _timer;

        [SerializeField] private GameObject _readyToDownloadState;        

        [SerializeField] private GameObject _locked;

        [SerializeField] private GameObject _lockedPurchased;

        [SerializeField] private GameObject _nonFinished;

        [SerializeField] private GameObject _finished;

        [SerializeField] private GameObject _defaultLevelShine;

        [SerializeField] private GameObject _bossLevelShine;        

        private LevelItem _model;

        private Camera _camera;

        [SerializeField] private float _starHighlightAnimationTime = 0.25f;

        [SerializeField] private float _starHighlightAnimationScale = 0.2f;

        public event Action OnClickLevelEvent;

        /// <summary>
        /// Returns the first button only, so at least one button must be assigned.
        /// </summary>
        public tk2dButton LevelButton
        {
            get { return _levelButtons[0]; }
        }

        /// <summary>
        /// Stores the camera for OnClickLevel's visibility check. It also gives every button the
        /// same camera and message name, which is how a tap reaches a method by name.
        /// </summary>
        public void SetCameraAndMessageOnButton(Camera cam, string messageName)
        {
            this._camera = cam;
            for (int i = 0; i < this._levelButtons.Length; i++)
            {
                _levelButtons[i].viewCamera = cam;
                _levelButtons[i].messageName = messageName;
            }
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);

            if (model is LevelItem)
            {
                _model = model as LevelItem;

                var level = model as LevelItem;

                
		        // Indexes the shadow array by the same i, so _numbersShadow must have at least as
		        // many entries as _numbers.
		        for (var i = 0; i < this._numbers.Length; i++)
		        {
			        var tm = this._numbers[i];
			        var name = level.Name;
			        this._numbersShadow[i].text = name;
			        tm.text = name;
		        }                       

                // None (no status) is drawn like Locked: boss icons hidden, no score, lock frame.
                if (level.Status == LevelStatus.Locked || level.Status == LevelStatus.None)
                {
                    for (int i = 0; i < _bossIcons.Length; i++)
                    {
                        _bossIcons[i].gameObject.SetActive(false);
                    }
                    this.SetHighlight(0);

                    // A locked level shows frame 1 instead of 0 when the level one step earlier in
                    // Order is Unlocked. For example, if Order 5 is locked and Order 4 is
                    // Unlocked, frame 1 is shown.
                    if (_model.Order > 0)
                    {
                        var levels = MonoSingleton<AppController>.Instance.Model.Levels;
                        var prevLevel = levels.Find(level2 => level2.Order == _model.Order - 1);
                         if(prevLevel.Status == LevelStatus.Unlocked) 
                        {
                            this.SetHighlight(1);
                        }
                    }

                    _score.SetActive(false);
                }
                else if (level.Status == LevelStatus.Unlocked && level.Status != LevelStatus.Completed)
                {
                    SetHighlight(2);

                    _score.SetActive(false);                    
                }
                else
                {
                    this.SetHighlight(3);

                    _score.SetActive(false);

                    // Thresholds come from the configuration entry keyed by the level's scene
                    // name. A non-empty iconName marks a boss level.
                    var levelProperties = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(level.Scene.Name);

                    if (!string.IsNullOrEmpty(levelProperties.iconName))
                    {
                        for (int i = 0; i < _bossIcons.Length; i++)
                        {
                            _bossIcons[i].SetSprite(levelProperties.iconName);
                            _bossIcons[i].gameObject.SetActive(true);
                        }
                    }

                    _score.SetActive(true);
                                        
                    // The crystal and artifact badges need the best value to be at or above the
                    // target. The timer needs the best time at or below it, so a best of 90
                    // against a timeNeeded of 120 shows the timer.
                    _crystal.SetActive(_model.BestCrystals >= levelProperties.crystalNeeded);
                    _timer.SetActive(_model.BestTime <= levelProperties.timeNeeded); 
                    _artifact.SetActive(_model.BestArtifacts >= levelProperties.questObjectsNeeded);
                }
            }
        }

        /// <summary>
        /// States 0 to 3 each show one frame: locked, locked with the previous level unlocked,
        /// unfinished, finished. Any other value hides all four frames.
        /// </summary>
        public void SetHighlight(int highLightState)
        {
            _locked.SetActive(highLightState == 0);
            _lockedPurchased.SetActive(highLightState == 1);
            _nonFinished.SetActive(highLightState == 2);
            _finished.SetActive(highLightState == 3);           

            // The condition groups as (model set and state 2) or state 3. Both shines are cleared
            // first, so only the node whose Order equals LevelItem.Current keeps one.
            if (_model != null && highLightState == 2 || highLightState == 3)
            {
                _bossLevelShine.SetActive(false);
                _defaultLevelShine.SetActive(false);

                if (_model.Order == LevelItem.Current)
                {
                    var levelProperties = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(_model.Scene.Name);
                    var isBoss = !string.IsNullOrEmpty(levelProperties.iconName);
                    // The boss shine and the default shine are set as exact opposites, so the
                    // current node shows exactly one of them.
                    _bossLevelShine.SetActive(isBoss);
                    _defaultLevelShine.SetActive(!isBoss);
                }
                
            }
        }

        /// <summary>
        /// Reached through the button message name set in SetCameraAndMessageOnButton. Taps are
        /// ignored while the stored camera's GameObject is inactive.
        /// </summary>
        private void OnClickLevel()
        {   
            if (this._camera.gameObject.activeSelf)
            {
                if (_model.Status == LevelStatus.Locked || _model.Status == LevelStatus.None)
                {
                    // Locked and None levels go through the popup first, and mission goals load
                    // only from its successUnlock callback.
                    PopupUnlockLevelView popupUnlockLevel = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupUnlockLevelView>();

                    // The shared popup holds this tap's handler only, replacing an earlier tap's.
                    popupUnlockLevel.successUnlock = () =>
                    {
                        LoadMissionGoals(true);
                    };

                    popupUnlockLevel.ApplyModel(_model);

                    popupUnlockLevel.Show();
                }
                else
                {
                    LoadMissionGoals(true);				
                }
            }
        }

        /// <summary>
        /// Raises OnClickLevelEvent before touching the model, so subscribers run even when _model
        /// is null. Afterwards the frame becomes 2 for Unlocked and 3 for every other status.
        /// </summary>
        public void LoadMissionGoals(bool notifyAll = false)
        {
            if (OnClickLevelEvent != null)
                OnClickLevelEvent();

            if (_model != null)
            {
                if (notifyAll)
                    _model.NotifyAll = true;
            }
            else
            {
                Debug.LogError("LevelItemView::OnPlay Error _model was null " + gameObject.name);
            }

            if (_model.Status == LevelStatus.Unlocked)
            {
                this.SetHighlight(2);
            }
            else
            {
                this.SetHighlight(3);

            }
        }
    }
}

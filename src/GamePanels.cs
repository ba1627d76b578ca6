/*
 * Implements the in-game UI panels: the finish screen, the HUD, the pause screen and the two top
 * corner panels. Each button handler routes to the boss-battle controller or the regular game
 * controller according to the level type in LevelSettings. The finish panel prices missing quest
 * objects at 250 crystals each and lets the player buy them from the crystal total. On an exact
 * count it records best results, pays one-time achievement bonuses and unlocks the next level. The
 * HUD slides its panels in and out and shows short progress popups that shift sideways when both
 * are visible, while the top-left panel keeps the crystal counter current and drives the bonus bar
 * and the wings tween.
 */
using UnityEngine;
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;


    public class PanelFinishBehaviour : MonoBehaviour
    {
        [SerializeField] private LevelTask _levelTask;
        [SerializeField] private UISprite _btnContinue;
        [SerializeField] private GameObject _storeSection;
        [SerializeField] private GameObject _notEnoughQuestObjectsSection;
        [SerializeField] private UILabel _lblQuestObjectPrice;
        [SerializeField] private GameObject _shiningEffect;
        [SerializeField]
        GameObject _btnIAP1500;
        [SerializeField]
        GameObject _btnIAP4500;
        [SerializeField]
        GameObject _btnIAP10000;
        /// <summary>
        /// _currentLevel and _model are set by UpdateUI; the button handlers and BuyQuestObjects
        /// read them, so UpdateUI must run before any click.
        /// </summary>
        private Level _currentLevel;
        private IGameModel _model;
        /// <summary>
        /// Lets the finish-and-reward branch run once per panel instance, even though
        /// CheckAdditionalAchievements calls UpdateUI again.
        /// </summary>
        private bool _isLevelPassed;

        /// <summary>
        /// Logs a screen view on every enable, tagged with the loaded scene name.
        /// </summary>
        private void OnEnable()
        {
            GameAnalytics.LogScreen("Finish_" + Application.loadedLevelName);
        }
        
        public void UpdateUI(IGameModel model)
        {
            this._model = model;
            this._currentLevel = GameStatisticNew.Instance.CurrentLevel;
            this._levelTask.UpdateUI(model);
            // Any mismatch with the needed count, below or above, takes the buying branch; only an
            // exact match finishes the level.
            if ((int)model.QuestObjectsCollected != this._currentLevel.NeededQuestObjects)
            {
                // Each missing quest object costs 250 crystals: needing 5 with 2 collected gives
                // 750. A surplus would make the price negative, so it is clamped to 0.
                int val2 = (this._currentLevel.NeededQuestObjects - (int) model.QuestObjectsCollected) * 250;
                if (val2 < 0)
                    val2 = 0;
                this._lblQuestObjectPrice.text = val2.ToString();

                // Not enough crystals: the continue button shows its empty state and the three
                // purchase buttons get staggered scale tweens; the callback of the last one starts
                // a further tween on the middle button.
                if (((int)GameStatisticNew.Instance.TotalCrystals < val2))
                {
                    this._shiningEffect.SetActive(false);
                    this._btnContinue.spriteName = "btn_play_empty";
                    HOTweenUtility.TweenScale(_btnIAP1500, 2, 1.15f, 0.3f, 1f);
                    HOTweenUtility.TweenScale(_btnIAP4500, 2, 1.15f, 0.3f, 1.5f);
                    HOTweenUtility.TweenScale(_btnIAP10000, 2, 1.15f, 0.3f, 2f, () => {
                        HOTweenUtility.TweenScale(_btnIAP4500, -1, 1.15f, 0.3f, 0f);
                    });
                }
                else
                {
                    // Affordable: the button shows its pay state, and its pulse restarts from
                    // scale one after any earlier tween is killed, so repeated UpdateUI calls
                    // don't stack pulses.
                    this._shiningEffect.SetActive(true);
                    this._btnContinue.spriteName = "btn_play_pay";
                    HOTween.Kill(this._btnContinue.transform);
                    this._btnContinue.transform.localScale = Vector3.one;
                    HOTweenUtility.TweenScale(this._btnContinue.gameObject, -1, 1.2f, 0.5f);
                }
            }
            else if (!this._isLevelPassed)
            {
                this._isLevelPassed = true;

                this._notEnoughQuestObjectsSection.SetActive(false);
                this._storeSection.SetActive(true);
                this._shiningEffect.SetActive(true);
                this._btnContinue.spriteName = "btn_play";
                HOTween.Kill(this._btnContinue.transform);
                this._btnContinue.transform.localScale = Vector3.one;
                HOTweenUtility.TweenScale(this._btnContinue.gameObject, -1, 1.2f, 0.5f);

        // Level's setters keep only better values: more crystals or quest objects, a lower time.
        GameStatisticNew.Instance.CurrentLevel.BestCrystals = (int) model.HonestlyCrystalsCollected;
        GameStatisticNew.Instance.CurrentLevel.BestQuestObjects = (int) model.QuestObjectsCollected;
        GameStatisticNew.Instance.CurrentLevel.BestTime = GameTimeUtility.Instance.GetLevelTimeInSeconds();
                
                
                // Pays bonuses and calls UpdateUI again; _isLevelPassed is already true, so that
                // nested call skips this branch.
                this.CheckAdditionalAchievements();
        GameStatisticNew.Instance.UnlockNextLevel();
            }
        }

        /// <summary>
        /// Restart and main-menu buttons route to the boss-battle controller or the regular game
        /// controller by level type.
        /// </summary>
        public void OnBtnRestartClick()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                BossBattle.BossBattleFacade.Instance.Controller.OnBtnGameRestart();
            }
            else
            {
                GameFacade.Instance.Controller.OnBtnGameRestart();
            }
        }

        public void OnBtnMainMenuClick()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                BossBattle.BossBattleFacade.Instance.Controller.OnBtnBackToMainMenu();
            }
            else
            {
                GameFacade.Instance.Controller.OnBtnBackToMainMenu();
            }
        }

        public void OnBtnNextLevelClick()
        {
            // Boss battles count from the model passed to UpdateUI; other levels read the shared
            // CommonFacade model.
            int val = 0;
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                val = (int)this._model.QuestObjectsCollected;
            }
            else
            {
                val = (int) CommonFacade.Instance.Controller.Model.QuestObjectsCollected; 
            }
            // A count that differs from the needed one goes to BuyQuestObjects instead of
            // advancing.
            if (val != this._currentLevel.NeededQuestObjects)
            {
                this.BuyQuestObjects();
            }
            else
            {
                if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
                {
                    BossBattle.BossBattleFacade.Instance.Controller.OnBtnNextLevelClick();
            }
            else
                {
                    GameFacade.Instance.Controller.OnBtnNextLevelClick();
                }
            }
        }

        private void BuyQuestObjects()
        {
            var gs = GameStatisticNew.Instance;

            // The price is parsed back from the label that UpdateUI filled in; without enough
            // crystals the purchase only logs and returns.
            if ((int)gs.TotalCrystals < int.Parse(this._lblQuestObjectPrice.text))
            {
                MonoLog.Log(MonoLog.Channel.Store, "We have not enough crystals at all");
                return;
            }
			
			// Example: 1000 crystals and a label of 750 leave 250, and the needed count is then
			// recorded as the level's best.
			gs.TotalCrystals -= int.Parse(this._lblQuestObjectPrice.text);
			
            gs.CurrentLevel.BestQuestObjects = gs.CurrentLevel.NeededQuestObjects;

            // With the count now equal to the needed value, the nested UpdateUI from
            // CheckAdditionalAchievements takes the finishing branch if it hasn't run yet.
            this._model.QuestObjectsCollected = (ObscuredInt)this._currentLevel.NeededQuestObjects;
            this.CheckAdditionalAchievements();
            gs.UnlockNextLevel();
			// Reports the purchase, again using the price read from the label.
			MonoSingleton<GameAnalytics>.Instance.TrackGameplayBuyAmuletInEnd(Application.loadedLevelName, int.Parse(this._lblQuestObjectPrice.text));
        }

        /// <summary>
        /// Each of the three bonuses is paid at most once per level, because its flag is set when
        /// it is paid; level number 0 pays 50 crystals and every other level pays 100. Example: a
        /// level 3 run that meets all three targets for the first time adds 300.
        /// </summary>
        void CheckAdditionalAchievements()
        {
            Level currentLevel = GameStatisticNew.Instance.CurrentLevel;
            if (!currentLevel.IsCrystalAdditionalAchievement && (int)this._model.HonestlyCrystalsCollected >= currentLevel.NeededCrystals)
            {
                currentLevel.IsCrystalAdditionalAchievement = true;
                var gs = GameStatisticNew.Instance;
                gs.TotalCrystals += currentLevel.LevelNumber != 0 ? 100 : 50;
            }
            // Lower is better for time, so a run time at or under NeededTime qualifies.
            if (!currentLevel.IsTimeAdditionalAchievement && this._model.LevelTime <= currentLevel.NeededTime)
            {
                currentLevel.IsTimeAdditionalAchievement = true;
                var gs = GameStatisticNew.Instance;
                gs.TotalCrystals += currentLevel.LevelNumber != 0 ? 100 : 50;
            }
            if (!currentLevel.IsQuestObjectsAdditionalAchievement && (int)this._model.QuestObjectsCollected >= currentLevel.NeededQuestObjects)
            {
                currentLevel.IsQuestObjectsAdditionalAchievement = true;
                var gs = GameStatisticNew.Instance;
                gs.TotalCrystals += currentLevel.LevelNumber != 0 ? 100 : 50;
            }
            // Refreshes the panel for the new crystal total; see _isLevelPassed for how this
            // re-entry stops.
            this.UpdateUI(this._model);
        }
        
        /// <summary>
        /// The purchase buttons only forward to PurchasingBehaviour; this class doesn't handle the
        /// crystals a purchase adds.
        /// </summary>
        public void OnBtnBuy1500CrystallsClick()
        {
            MonoSingleton<PurchasingBehaviour>.Instance.Buy1500Crystalls();
        }
        
        public void OnBtnBuy4500CrystallsClick()
        {
            MonoSingleton<PurchasingBehaviour>.Instance.Buy4500Crystalls();
        }
        
        public void OnBtnBuy10000CrystallsClick()
        {
            MonoSingleton<PurchasingBehaviour>.Instance.Buy10000Crystalls();
        }
    }

    public class PanelHUDBehaviour : MonoBehaviour
    {
        [SerializeField] private GameObject _questIcon;
        [SerializeField] private UILabel _topPanelQuestObjectText;
        [SerializeField] private GameObject _topPanel;
        [SerializeField] private GameObject _topPanelQuestObject;
        [SerializeField] private UILabel _topPanelCrystalsText;
        [SerializeField] private UISprite _topPanelCrystalsSprite;
        [SerializeField] private GameObject _topPanelCrystals;
        [SerializeField] private GameObject _storePanel;
        [SerializeField] private UILabel _lblNeededCrystals;
        [SerializeField] private UILabel _lblNeededTime;
        [SerializeField] private UILabel _lblNeededQuestObjects;
        [SerializeField] private UILabel _chapterName;
        [SerializeField] private UILabel _levelNumber;
        [SerializeField] private UISprite _sprtQuestObject;
        [SerializeField] private GameObject _btnStartGame;
        [SerializeField] private GameObject _btnDoubleTapToFly;

        /// <summary>
        /// Set by ShowTopPanel and read by both popups, so ShowTopPanel must run first.
        /// </summary>
        private Level _currentLevel;
        /// <summary>
        /// Remembers which side of the crystal target the last popup showed, so the crystal popup
        /// appears only when the count crosses the target.
        /// </summary>
        private bool _isAchievedCrystalsTask;
        /// <summary>
        /// These flags tell each popup whether the other is on screen, so the two sit at x -150 and
        /// 150 instead of both at 0.
        /// </summary>
        private bool _isShowingCrystalsPopup;
        private bool _isShowingQuestObjectsPopup;
        private void OnEnable()
        {
            GameAnalytics.LogScreen("Game_" + Application.loadedLevelName);
        }
        
        /// <summary>
        /// Swaps the start button for the double-tap-to-fly hint and starts the game through the
        /// facade that matches the level type.
        /// </summary>
        public void OnBtnStartGameClick()
        {
            this._btnStartGame.SetActive(false);
            this._btnDoubleTapToFly.SetActive(true);
            if (LevelSettings.Instance.CurrentLevelType != LevelType.BossBattle)
            {
                GameFacade.Instance.Controller.OnGameStarted();
            }
            else
            {
                BossBattle.BossBattleFacade.Instance.Controller.OnGameStarted();
            }
        }
        
        public void ShowTopPanel()
        {
            this._currentLevel = GameStatisticNew.Instance.CurrentLevel;
            // Slides the top panel to y 240 and the store panel to y -510 over one second each;
            // HideTopPanel moves them back out to 804 and -910.
            var tweenParmsShowTopPanel = new TweenParms().Prop("localPosition", new Vector3(0, 240, 0)).Ease(EaseType.EaseOutBack);
            HOTween.To(this._topPanel.transform, 1f, tweenParmsShowTopPanel);
            this._lblNeededCrystals.text = this._currentLevel.NeededCrystals.ToString();
            // Seconds become m:ss, so 125 shows as 2:05.
            this._lblNeededTime.text = string.Format("{0}:{1:00}", this._currentLevel.NeededTime / 60, this._currentLevel.NeededTime % 60);
            this._lblNeededQuestObjects.text = this._currentLevel.NeededQuestObjects.ToString();
            // The chapter number is placed after a fixed prefix with a leading zero, so chapter 3
            // looks up Ch_03.
            this._chapterName.text = Localization.Instance.GetValueByKey(string.Format("Ch_0{0}", this._currentLevel.ChapterNumber));
            // Takes the single character at index 11 of the level name, so the name needs at least
            // 12 characters and only one character of the number is shown.
            this._levelNumber.text = this._currentLevel.LevelName.Substring(11,1);
            var tweenParmsShowStorePanel = new TweenParms().Prop("localPosition", new Vector3(0, -510, 0)).Ease(EaseType.EaseOutBack);
            HOTween.To(this._storePanel.transform, 1f, tweenParmsShowStorePanel);
        }
        
        public void HideTopPanel()
        {
            var tweenParmsShowTopPanel = new TweenParms().Prop("localPosition", new Vector3(0, 804, 0)).Ease(EaseType.EaseInBack);
            HOTween.To(this._topPanel.transform, 1f, tweenParmsShowTopPanel);
            var tweenParmsShowStorePanel = new TweenParms().Prop("localPosition", new Vector3(0, -910, 0)).Ease(EaseType.EaseInBack);
            HOTween.To(this._storePanel.transform, 1f, tweenParmsShowStorePanel);
        }
        
        public void ShowTopCrystals(int collectedCrystals)
        {
            // Example with a target of 50: 49 returns here, 50 shows the popup once and sets the
            // flag, 51 returns at the next check, and a later drop to 40 clears the flag and shows
            // the popup again.
            if (!_isAchievedCrystalsTask && collectedCrystals < _currentLevel.NeededCrystals)
            {
                return;
            }
            if (_isAchievedCrystalsTask && collectedCrystals >= _currentLevel.NeededCrystals)
            {
                return;
            }

            if (collectedCrystals >=  _currentLevel.NeededCrystals)
            {
                _isAchievedCrystalsTask = true;
            }
            else
            {
                _isAchievedCrystalsTask = false;
            }
            _isShowingCrystalsPopup = true;
            var tweenParmsShowTopPanel = new TweenParms().Prop("localPosition", new Vector3(!_isShowingQuestObjectsPopup ? 0 : -150, 340, 0)).Ease(EaseType.EaseOutBack);
            HOTween.To(this._topPanelCrystals.transform, 1f, tweenParmsShowTopPanel);
            // Colour tags wrap the count and the target; the count's tag is replaced just below
            // once the target is met.
            this._topPanelCrystalsText.text = string.Format("[FB1A50]{0}[-][B7838D]/{1}[-]", collectedCrystals, _currentLevel.NeededCrystals);

            if (collectedCrystals >= _currentLevel.NeededCrystals)
            {
               this._topPanelCrystalsText.text = string.Format("[56B509]{0}[-][B7838D]/{1}[-]", collectedCrystals, _currentLevel.NeededCrystals);
            }
            // The crystal icon is either empty or full, never partly filled, unlike the quest
            // icon.
            this._topPanelCrystalsSprite.fillAmount = collectedCrystals < _currentLevel.NeededCrystals ? 0 : 1;
            // After a 2-second delay the popup slides out to y 740; on completion its x is reset
            // to 0 and its flag cleared, so the other popup centres again.
            var tweenParmsHideTopPanel = new TweenParms().Prop("localPosition", new Vector3(!_isShowingQuestObjectsPopup ? 0 : -150, 740, 0)).Delay(2).OnComplete(() => {
                this._isShowingCrystalsPopup = false;
                this._topPanelCrystals.transform.localPosition = new Vector3(0, 740);
            });
            HOTween.To(this._topPanelCrystals.transform, 1f, tweenParmsHideTopPanel);
        }
        
        public void ShowQuestItem(int collectedQuestObjects)
        {
            // Unlike the crystal popup, this one shows on every call, not only when the target is
            // crossed.
            _isShowingQuestObjectsPopup = true;
            var tweenParmsShowTopPanel = new TweenParms().Prop("localPosition", new Vector3(!_isShowingCrystalsPopup ? 0 : 150, 340, 0)).Ease(EaseType.EaseOutBack);
            HOTween.To(this._topPanelQuestObject.transform, 1f, tweenParmsShowTopPanel);
            this._topPanelQuestObjectText.text = string.Format("[FB1A50]{0}[-][B7838D]/{1}[-]", collectedQuestObjects, _currentLevel.NeededQuestObjects);

            if (collectedQuestObjects == _currentLevel.NeededQuestObjects)
            {
                this._topPanelQuestObjectText.text = string.Format("[56B509]{0}[-][B7838D]/{1}[-]", collectedQuestObjects, _currentLevel.NeededQuestObjects);
            }
            // Partial fill: 2 of 4 gives 0.5; the float cast keeps integer division from turning
            // that into 0.
            this._sprtQuestObject.fillAmount = (float)collectedQuestObjects / _currentLevel.NeededQuestObjects;
            var tweenParmsHideTopPanel = new TweenParms().Prop("localPosition", new Vector3(!_isShowingCrystalsPopup ? 0 : 150, 740, 0)).Delay(2).OnComplete(() => {
                this._isShowingQuestObjectsPopup = false;
                this._topPanelQuestObject.transform.localPosition = new Vector3(0, 740);
            });
            HOTween.To(this._topPanelQuestObject.transform, 1f, tweenParmsHideTopPanel);
        }
    }

    public class PanelPauseBehaviour : MonoBehaviour
    {
        
        [SerializeField] private LevelTask _levelTask;
        [SerializeField] private GameObject _btnPlay;

        private void OnEnable()
        {
            GameAnalytics.LogScreen("Pause_" + Application.loadedLevelName);
        }
        
        public void UpdateUI(IGameModel model)
        {
            this._levelTask.UpdateUI(model);
            // Kills the old tween and resets the scale to one before restarting the pulse, so
            // repeated UpdateUI calls start from a clean size with a single tween.
            HOTween.Kill(this._btnPlay.transform);
            this._btnPlay.transform.localScale = Vector3.one;
            HOTweenUtility.TweenScale(this._btnPlay, -1, 1.2f, 0.5f);
        }

        public void OnBtnRestartClick()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                BossBattle.BossBattleFacade.Instance.Controller.OnBtnGameRestart();
            }
            else
            {
                GameFacade.Instance.Controller.OnBtnGameRestart();
            }
        }
        
        public void OnBtnMainMenuClick()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                BossBattle.BossBattleFacade.Instance.Controller.OnBtnBackToMainMenu();
            }
            else
            {
                GameFacade.Instance.Controller.OnBtnBackToMainMenu();
            }
        }
        
        /// <summary>
        /// Like restart and main menu, continue routes to the boss-battle or regular controller by
        /// level type.
        /// </summary>
        public void OnBtnGameContinueClick()
        {
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                BossBattle.BossBattleFacade.Instance.Controller.OnBtnGameContinue();
            }
            else
            {
                GameFacade.Instance.Controller.OnBtnGameContinueClick();
            }
        }
    }
    
    public class PanelTopRightBehaviour : MonoBehaviour
    {
        [SerializeField] private GameObject _btnPause;
        
        public void UpdateUI(IGameModel model)
        {
            // The pause button shows only between game start and game finish.
            if (model.IsGameStarted && !model.IsGameFinished)
            {
                this._btnPause.SetActive(true);
            }
            else
            {
                this._btnPause.SetActive(false);
            }
        }
    }
    
    public class PanelTopLeftBehaviour : MonoBehaviour 
    {
        
        [SerializeField] Transform _wings;
        [SerializeField] GameObject _particleEffect;
        [SerializeField] GameObject _flightBar;
        [SerializeField] BonusTimer _bonusBar;
        [SerializeField] private UILabel _lblCrystalCount;

        /// <summary>
        /// Exposes the serialized bonus bar so other code can drive its timer.
        /// </summary>
        public BonusTimer BonusTimer
        {
            get
            {
                return this._bonusBar;
            }
        }

        /// <summary>
        /// Subscribed only while enabled; OnDisable removes the handler, so the statistics event
        /// stops calling this panel once it is disabled.
        /// </summary>
        private void OnEnable()
        {
            GameStatisticNew.Instance.OnTotalCrystalsChanged += this.UpdateCrystalsLabel;
        }

        private void OnDisable()
        {
            GameStatisticNew.Instance.OnTotalCrystalsChanged -= this.UpdateCrystalsLabel;
        }

        private void Start()
        {
            // The flight bar belongs to Collect levels only; other level types hide it at start,
            // and DisableUI leaves it alone.
            if (LevelSettings.Instance.CurrentLevelType != LevelType.Collect && this._flightBar != null)
            {
                this._flightBar.SetActive(false);
            }
        }

        private void UpdateCrystalsLabel()
        {
            // Live total updates show only in boss battles; other level types refresh this label
            // through UpdateUI.
            if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            {
                this._lblCrystalCount.text = string.Format("[FFE8F4]{0}[-]", GameStatisticNew.Instance.TotalCrystals.ToString());
            }
        }

        public void UpdateUI(IGameModel model)
        {
            // After the finish the label shows the stored total alone; during play it adds the
            // run's collected crystals, so 300 stored plus 12 collected shows 312.
            if (model.IsGameFinished)
            {
                this._lblCrystalCount.text = string.Format("[FFE8F4]{0}[-]", GameStatisticNew.Instance.TotalCrystals.ToString());
            }
            else
            {
                this._lblCrystalCount.text = string.Format("[FFE8F4]{0}[-]", ((int)model.HonestlyCrystalsCollected + GameStatisticNew.Instance.TotalCrystals).ToString());
            }
        }

        public void AnimateCrystalsCollision()
        {
            HOTweenUtility.TweenScale(this._lblCrystalCount.gameObject, 4, 1.2f, 0.5f);
        }

        public void OnPause(bool pause)
        {
            this.DisableUI(pause);
        }
        
        /// <summary>
        /// A true argument hides the bars and false shows them again; the bonus bar is touched only
        /// while its timer is active, so an idle bar isn't shown on resume.
        /// </summary>
        public void DisableUI(bool isEnable)
        {
            if (this._flightBar != null && LevelSettings.Instance.CurrentLevelType == LevelType.Collect)
            {
                this._flightBar.SetActive(!isEnable);
            }
			if (this._bonusBar != null && this._bonusBar.IsActive)
			{
            	this._bonusBar.gameObject.SetActive(!isEnable);
			}
        }
        
        public void PlayWingsAnimation()
        {
            // Already flapping: return so repeated calls neither restart nor stack the tween.
            if (HOTween.IsTweening(this._wings))
            {
                return;
            }
            this._wings.localScale = Vector3.one;
            // Squashes the wings to half width and back with no end, 0.25 seconds each way after a
            // 0.1-second delay; the time-scale-independent update keeps the tween moving when
            // timeScale changes.
            TweenParms tweenParms = new TweenParms()
                .Prop("localScale", new Vector3 (0.5f, 1f, 1f))
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .Loops(-1, LoopType.Yoyo)
                .Delay(0.1f);
            HOTween.To(this._wings, 0.25f, tweenParms);
            
            if (this._particleEffect != null)
            {
                this._particleEffect.SetActive(true);
            }
        }

        public void OnBtnFlightClick()
        {
            GameFacade.Instance.Controller.OnBtnFlyClick();
        }
        
        /// <summary>
        /// Kills the loop and restores full scale so the wings don't stay frozen mid-squash.
        /// </summary>
        public void StopWingsAnimation()
        {
            HOTween.Kill(this._wings);
            this._wings.localScale = Vector3.one;
            
            if (this._particleEffect != null)
            {
                this._particleEffect.SetActive(false);
            }
        }
    }

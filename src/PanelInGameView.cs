/*
 * Draws the in-game HUD: the timer, crystal and quest object counters, the inventory icon, the
 * flight bar, the bonus timer, and a top banner that slides in to announce progress. OnApplyModel
 * accepts a game model, which refreshes the labels against the current level's configured targets,
 * or a player model, which refreshes the icon. Buttons raise events for PanelInGameController. The
 * crystal and quest banners share one panel and are guarded by flags, so a running banner is not
 * restarted, while HOTween moves the banner and loops the wings.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Configuration;
using BloomixQuest.App;
using BloomixQuest.Game;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PanelInGameView : UIView
{
	[SerializeField]
	private
	Transform _wings;
	[SerializeField]
	private
	GameObject _particleEffect;
	[SerializeField]
	private
	GameObject _flightBar;
	[SerializeField]
	private
	GameObject _flightBtn;
	[SerializeField]
	private
	BonusTimerController _bonusBar;
	[SerializeField]
	private
	TextMesh _lblCrystalCount;
	[SerializeField]
	private
	TextMesh _lblLevelTimer;
	[SerializeField]
	private
	TextMesh _lblQuestObjectsCount;
	[SerializeField]
	private
	TextMesh _singleQuestTopPanelText;
	[SerializeField]
	private
	tk2dSprite _singleQuestTopPanelSprite;
	[SerializeField]
	private
	GameObject _singleQuestTopPanel;
	[SerializeField]
	private 
	tk2dSprite _inventorySprite;

	/// <summary>
	/// Records which side of the crystal target was last announced, so ShowTopCrystals reacts only
	/// when the count crosses the target.
	/// </summary>
	private bool _isAchievedCrystalsTask = false;
	/// <summary>
	/// True from the start of a banner's tweens until its disappear tween completes.
	/// </summary>
	private bool _isShowingCrystalsPopup = false;
	private bool _isShowingQuestObjectsPopup = false;

	/// <summary>
	/// Targets are cached from the level properties on each game model update, and the banner
	/// methods compare against them. They stay zero until a game model has been applied.
	/// </summary>
	private int _crystalsNeeded;
	private	int _questObjectsNeeded;

	private void Start ()
	{
		// The flight bar is used only on Collect levels; on any other type it is hidden at start.
		if (AppController.Instance.GetCurrentGameLevel ().Type != LevelType.Collect && _flightBar != null) {
			_flightBar.SetActive (false);
		}    
		UpdateInventoryIcon ();
	}

	public event Action OnBtnPauseEvent;

	public event Action OnBtnFlightEvent;

	public event Action OnBtnBossAttackEvent;

	public GameObject FlightBar {
		get {
			return _flightBar;
		}
	}

	public GameObject FlightBtn {
		get {
			return _flightBtn;
		}
	}

	public BonusTimerController BonusTimer {
		get {
			return _bonusBar;
		}
	}

	public tk2dSprite InventorySprite {
		get {
			return _inventorySprite;
		}
		set {
			_inventorySprite = value;
		}
	}

	protected override void OnApplyModel (object model)
	{
		base.OnApplyModel (model);
		if (model is IGameModel) {
			IGameModel gameModel = model as IGameModel;
			LevelProperties levelProperties = GameConfiguration.Instance.LevelsConfigurationManager.GetLevelProperties (
				                                  AppController.Instance.GetCurrentGameLevel().Scene.Name);

			_questObjectsNeeded = levelProperties.questObjectsNeeded;
			_crystalsNeeded = levelProperties.crystalNeeded;
			// LevelTime is split into minutes and zero-padded seconds: 125 shows as 2:05.
			_lblLevelTimer.text = string.Format ("{0}:{1:00}", gameModel.LevelTime / 60, gameModel.LevelTime % 60);
			// The count is highlighted with a color tag only when it equals the target exactly.
			if (gameModel.QuestObjectsCollected == levelProperties.questObjectsNeeded) {
				_lblQuestObjectsCount.text = string.Format ("<color=#21E043FF>{0}</color>/{1}", gameModel.QuestObjectsCollected, 
					levelProperties.questObjectsNeeded);
			} else {
				_lblQuestObjectsCount.text = string.Format ("{0}/{1}", gameModel.QuestObjectsCollected, 
					levelProperties.questObjectsNeeded);
			}

			// While the game runs, the label shows gold plus the crystals collected this run, so
			// 40 gold and 7 crystals shows 47. Once the game is finished it shows gold alone.
			if (gameModel.IsGameFinished) {
				_lblCrystalCount.text = string.Format ("{0}", AppController.Instance.Model.Wallet.Gold.ToString ());
			} else {
				_lblCrystalCount.text = string.Format ("{0}", (gameModel.HonestlyCrystalsCollected + AppController.Instance.Model.Wallet.Gold).ToString ());
			}

		} else if (model is PlayerModel) {
			UpdateInventoryIcon ();
		}
	}

	public void UpdateInventoryIcon ()
	{
		PlayerBuilder playerBuilder = FindObjectOfType<PlayerBuilder>();
		MissionSetting missionSetting = AppController.Instance.Model.MissionSetting;
		// InFlight uses the transformation's icon, and InSuit and OnBike use the suit's icon, each
		// chosen for the selected character. Any other state leaves the sprite unchanged.
		switch (playerBuilder.PlayerState) {
		case PlayerBuilder.CurrentPlayerState.InFlight:
			// use transformation
			_inventorySprite.SetSprite (GameConfiguration.Instance.TransformsConfigManager.GetTransformConfiguration (
				missionSetting.Transformation.Type, missionSetting.Character.Type).properties.InventoryIconName);
			break;
		case PlayerBuilder.CurrentPlayerState.InSuit:
		case PlayerBuilder.CurrentPlayerState.OnBike:
			// use suit
			_inventorySprite.SetSprite (GameConfiguration.Instance.SuitsConfigManager.GetSuitConfiguration (
				missionSetting.Suit.Type, missionSetting.Character.Type).properties.InventoryIconName);
			break;
		default:
			break;
		}
	}

	public void AnimateCrystalsCollision ()
	{
		HOTweenUtility.TweenScale (_lblCrystalCount.gameObject, 4, 1.2f, 0.5f, 0, null);
	}

	/// <summary>
	/// On resume the icon is refreshed first; in both cases DisableUI then toggles the bars.
	/// </summary>
	public void OnPause (bool pause)
	{
		if (!pause) {
			UpdateInventoryIcon ();
		}
		DisableUI (pause);
	}

	/// <summary>
	/// Passing true hides the bars and false shows them. The flight bar is touched only on Collect
	/// levels, and the bonus bar only while its IsActive is set.
	/// </summary>
	public void DisableUI (bool isEnable)
	{		
		if (_flightBar != null && AppController.Instance.GetCurrentGameLevel ().Type == LevelType.Collect) {
			_flightBar.SetActive (!isEnable);
		}
		if (_bonusBar != null && _bonusBar.IsActive) {
			_bonusBar.gameObject.SetActive (!isEnable);
		}
	}

	public void PlayWingsAnimation ()
	{
		// Returns early if the wings are already tweening, so repeated calls don't stack loops.
		if (HOTween.IsTweening (_wings)) {
			return;
		}
		_wings.localScale = Vector3.one;
		TweenParms parms = new TweenParms ();
		parms.Prop ("localScale", new Vector3 (0.5f, 1, 1));
		parms.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		// A loop count of -1 repeats forever, yoyoing between full and half width. The time-scale
		// independent update keeps it moving while Time.timeScale is zero.
		parms.Loops (-1, LoopType.Yoyo);
		parms.Delay (0.10f);
		HOTween.To (_wings, 0.25f, parms);
		if (_particleEffect != null) {
			_particleEffect.SetActive (true);
		}
	}

	public void OnBtnFlightClick ()
	{
		if (OnBtnFlightEvent != null) {
			OnBtnFlightEvent ();
		}
	}

	public void StopWingsAnimation ()
	{
		// Kill ends the endless loop, and the scale is reset because the tween may stop at any
		// point.
		HOTween.Kill (_wings);
		_wings.localScale = Vector3.one;
		if (_particleEffect != null) {
			_particleEffect.SetActive (false);
		}		
	}

	public void OnBtnPauseGameClick ()
	{
		if (OnBtnPauseEvent != null) {
			OnBtnPauseEvent ();
		}
	}

	public void OnBossBattlePlayerAttackClick ()
	{
		if (OnBtnBossAttackEvent != null) {
			OnBtnBossAttackEvent ();
		}
	}

	public void ShowTopCrystals (int collectedCrystals)
	{		
		// The first two returns make the banner react only to a crossing. Below target while not
		// achieved, or at or above target while achieved, nothing happens. Example: with a target
		// of 10, going from 9 to 10 shows the banner and sets the flag, and 11 then does nothing.
		if (!_isAchievedCrystalsTask && collectedCrystals < _crystalsNeeded) {
			return;
		}
		if (_isAchievedCrystalsTask && collectedCrystals >= _crystalsNeeded) {
			return;	
		}

		// The flag is updated before the busy check, so a crossing during a running banner is
		// recorded but not shown.
		if (collectedCrystals >= _crystalsNeeded) {
			_isAchievedCrystalsTask = true;
		} else {
			_isAchievedCrystalsTask = false;
		}

		if (_isShowingCrystalsPopup) {
			return;
		}
		_isShowingCrystalsPopup = true;
		_singleQuestTopPanelSprite.SetSprite ("indicator-big_crystal");
		// Both tweens start together. The 2 second delay on the disappear tween holds the banner
		// in place after it slides in, before it slides back up.
		TweenParms appearParms = new TweenParms ();
		appearParms.Prop ("localPosition", new Vector3 (0, -5.46f, -5));
		appearParms.Ease (EaseType.EaseOutBack);
		HOTween.To (_singleQuestTopPanel.transform, 1.0f, appearParms);

		_singleQuestTopPanelText.text = string.Format ("{0}/{1}", collectedCrystals, _crystalsNeeded);
		if (collectedCrystals >= _crystalsNeeded) {
			_singleQuestTopPanelText.text = string.Format ("<color=#21E043FF>{0}</color>/{1}", collectedCrystals, _crystalsNeeded);
		}
		TweenParms disappearParms = new TweenParms ();
		disappearParms.Prop ("localPosition", new Vector3 (0, 5, -5));
		disappearParms.Delay (2.0f);
		// On completion the busy flag clears and the banner is set to its resting position.
		disappearParms.OnComplete (() => {
			_isShowingCrystalsPopup = false;
			_singleQuestTopPanel.transform.localPosition = new Vector3 (0, 5, -5);
		});
		HOTween.To (_singleQuestTopPanel.transform, 1.0f, disappearParms);
	}

	public void ShowQuestItem (int collectedQuestObjects)
	{		
		// Quest banners yield to any running banner, including a crystal one. Unlike crystals,
		// they appear on every call, not only on a crossing.
		if (_isShowingCrystalsPopup || _isShowingQuestObjectsPopup) {
			return;
		}

		_isShowingQuestObjectsPopup = true;
		
		_singleQuestTopPanelSprite.SetSprite ("indicator-big_object");
		TweenParms appearParms = new TweenParms ();
		appearParms.Prop ("localPosition", new Vector3 (0, -5.46f, -5));
		appearParms.Ease (EaseType.EaseOutBack);
		HOTween.To (_singleQuestTopPanel.transform, 1.0f, appearParms);
		
		_singleQuestTopPanelText.text = string.Format ("{0}/{1}", collectedQuestObjects, _questObjectsNeeded);
		// Only an exact match with the target is highlighted here, while the crystal banner
		// highlights any count at or above its target.
		if (collectedQuestObjects == _questObjectsNeeded) {
			_singleQuestTopPanelText.text = string.Format ("<color=#21E043FF>{0}</color>/{1}", collectedQuestObjects, _questObjectsNeeded);
		}
		TweenParms disappearParms = new TweenParms ();
		disappearParms.Prop ("localPosition", new Vector3 (0, 5, -5));
		disappearParms.Delay (2.0f);
		disappearParms.OnComplete (() => {
			_isShowingQuestObjectsPopup = false;
			_singleQuestTopPanel.transform.localPosition = new Vector3 (0, 5, -5);
		});
		HOTween.To (_singleQuestTopPanel.transform, 1.0f, disappearParms);
	}
}

/*
 * Runs one active power-up at a time during a run. Each pickup method first deactivates the
 * current bonus, then records the new BonusType and starts its player effect and HUD timer. Each
 * bonus ends through a coroutine, a shield charge counter or a direct DeactivateBonus call, and
 * DeactivateBonus always resets the state to None. Magnet and doubler state go out through static
 * events, while time warp changes global time and the camera's field of view. ActivateBonus holds
 * back a purchased power-up until play has started and the player is not colliding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using BloomixQuest.App;
using CytaVan;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Scene;

public class BonusController : MonoBehaviour, IObserver
{
    /// <summary>
    /// These sprite names are handed to the bonus timer so that it shows the matching icon.
    /// </summary>
    public const string bonusMagnetSpriteName = "icon_powerup_magnet";
    public const string bonusShieldSpriteName = "icon_powerup_shield";
    public const string bonusTimeWarpSpriteName = "icon_powerup_clock";
    public const string bonusCrystalEnhancementSpriteName = "icon_powerup_doubler";

    /// <summary>
    /// Each event is raised with true when its bonus starts and with false when DeactivateBonus
    /// ends it.
    /// </summary>
    public static event Action<bool> OnMagnetBonusOnOff;
    public static event Action<bool> OnX2BonusOnOff; 

    [SerializeField]
    private BonusTimerController _bonusTimer;
    /// <summary>
    /// Finds the HUD timer lazily on each access. Collect and Pursuit levels use the campaign
    /// in-game panel, Endless uses the endless panel, and other level types leave it null, so every
    /// caller checks for null. Once found, the reference is cached.
    /// </summary>
    private BonusTimerController _BonusController 
    {
        get 
        {
            LevelType type = AppController.Instance.GetCurrentGameLevel().Type;
            if(_bonusTimer == null)
            {
                if(type == LevelType.Collect|| type == LevelType.Pursuit)
                    _bonusTimer = _gameController.View.CampaignHUDController.View.PanelInGame.View.BonusTimer;
            }

            if(_bonusTimer == null && type == LevelType.Endless)
                _bonusTimer = _gameController.View.EndlessHUDController.View.EndlessPanelInGame.View.BonusTimer; 
            return _bonusTimer; 
        }
    }
    private BonusType _currentBonus;
    private PlayerBuilder _builder;
    /// <summary>
    /// For a shield, this counts the hits it can still absorb; no other bonus uses it.
    /// </summary>
    private int _shieldsLeft = 0;
    private GameController _gameController;
    /// <summary>
    /// Handles to the waiting coroutines for time warp and the doubler, kept so that a replacing
    /// bonus can stop them before they fire.
    /// </summary>
    private Coroutine _timeWarpWait;
    private Coroutine _crystalWait;

    void Start()
    {
        BloomixQuestSceneController sceneController = FindObjectOfType<BloomixQuestSceneController>();
        Type sceneType = sceneController.GetType();

        // In menu, map and equip scenes the component returns early: it looks up no game
        // controller and registers no observers.
        if(sceneType == typeof(MainSceneController) || sceneType == typeof (MapSceneController) || sceneType == typeof(EndlessEquipSceneController))
            return;
        
        _gameController = FindObjectOfType<GameController>();

        LevelType type = AppController.Instance.GetCurrentGameLevel().Type;

        // Registers for changes on the five shop power-up items; those changes arrive in
        // OnObjectChanged.
        AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).AddObserver(this);
        AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).AddObserver(this);
        AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TimeWarp).AddObserver(this);
        AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).AddObserver(this);
        AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.CrystalEnchancement).AddObserver(this);
    }

    void OnDestroy()
    {
        // Observers are removed only while the app controller still exists.
        if (AppController.IsAlive)
        {
            AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).RemoveObserver(this);
            AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).RemoveObserver(this);
            AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TimeWarp).RemoveObserver(this);
            AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).RemoveObserver(this);
            AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.CrystalEnchancement).RemoveObserver(this);
        }
    }

    public void SetBuilder(PlayerBuilder builder)
    {
        _builder = builder;
    }

    private void SetCurrentBonus(BonusType bonusType)
    {
        _currentBonus = bonusType;
    }

    public BonusType GetCurrentBonus()
    {
        return _currentBonus;
    }

    public void PauseBonusTimer(bool isPause)
    {
        // Only a visible timer is paused or resumed; a hidden one is left as it is.
        if (_BonusController != null && _BonusController.gameObject.activeSelf)
        {
            _BonusController.Pause(isPause);
        }
    }

    public void OnBonusMagnetCollected()
    {
        // This must come before the assignment, because DeactivateBonus ends by setting the
        // current bonus to None.
        if (_currentBonus != BonusType.None)
        {
            DeactivateBonus(_currentBonus);
        }
        	
        _currentBonus = BonusType.Magnet;

        SetupPlayerEffect(bonusMagnetSpriteName, GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Magnet, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level).durationTime);

        // Started by name so that DeactivateBonus can stop it with StopCoroutine("Magnetism").
        StartCoroutine("Magnetism");
    }

    public void OnBonusTimeWarpCollected()
    {
        if (_currentBonus != BonusType.None)
        {
            DeactivateBonus(_currentBonus);
        }
        
        _currentBonus = BonusType.TimeWarp;
        
        // Slows the whole game to 70% speed and widens the camera to 85 degrees over one second.
        Time.timeScale = 0.7f;
        HOTween.To(CommonFacade.Instance.View.CameraController.View.PlayerCamera.GetCamera(), 1,
                       new TweenParms().Prop("fieldOfView", 85));

        // Scaling the physics step with time keeps the physics rate steady in real time: 0.7 /
        // (0.04 × 0.7) = 25 steps per real second, the same as 1 / 0.04 at normal speed.
        Time.fixedDeltaTime = 0.04f * Time.timeScale;
        SetupPlayerEffect(bonusTimeWarpSpriteName,GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.TimeWarp, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TimeWarp).Level).durationTime);
        // This waiting coroutine is stopped by DeactivateBonus when another power-up replaces the
        // time warp; when it fires the time warp is still current, and deactivating it restores
        // time, the physics step and the camera.
        _timeWarpWait = StartCoroutine(GameUtils.Waiting(GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.TimeWarp, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TimeWarp).Level).durationTime,
            () =>
        {
            // Cleared first so that DeactivateBonus does not stop the very coroutine that is
            // calling it.
            _timeWarpWait = null;
            DeactivateBonus(_currentBonus);
        }));
    }

    /// <summary>
    /// Runs for any change on an observed power-up item. Only a Shield change while a shield is
    /// active does anything: it adds one charge and redraws the shield timer with the new count.
    /// </summary>
    private void OnPlayerSkillUpgradedEvent (PowerUpType type)
    {
        switch (type)
        {
            case PowerUpType.Shield:
                if (_currentBonus == BonusType.Shield)
                {
                    _shieldsLeft ++;
				
                    if (_BonusController != null)
                    {
                        _BonusController.DoStartShield(
                            (int)(GameConfiguration.Instance
                                .PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Shield,
                                    AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).Level).durationTime),
                            _shieldsLeft, bonusShieldSpriteName);
                    }
                }
                break;
        }
    }
    public void OnBonusShieldCollected()
    {
        if (_currentBonus != BonusType.None)
        {
            DeactivateBonus(_currentBonus);
        }
        	
        _currentBonus = BonusType.Shield;

        // The configured duration for the shield's current level is truncated to an int and used
        // as the charge count, so 3.0 gives three hits; a shield has no time limit.
        _shieldsLeft = (int)(GameConfiguration.Instance
            .PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Shield,
                AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).Level).durationTime); 

        // No duration is passed here; the Shield branch of SetupPlayerEffect sends the charge
        // count instead.
        SetupPlayerEffect(bonusShieldSpriteName);
    }

    public void LostShield()
    {
        // A spatial blend of 0 plays the sound in 2D, whatever the listener's position.
        var source = SoundManager.PlaySFX("take_powerup_00");
        if (source != null) {  source.spatialBlend = 0; };

        _shieldsLeft--;

        
        if(_BonusController != null)
            _BonusController.DeductPart();

        _builder.EShieldLost.Play();
        // The shield ends only when the count reaches exactly zero, so three charges end on the
        // third hit.
        if(_shieldsLeft == 0)
        {
            DeactivateBonus(BonusType.Shield);
        }
    }

    public void OnBonusCrystalEnhancementCollected()
    {
        MonoLog.Log(MonoLog.Channel.Bonuses,"OnBonusCrystalEnhancementCollected called");

        if (_currentBonus != BonusType.None)
        {
            DeactivateBonus(_currentBonus);
        }

        _currentBonus = BonusType.CrystalEnhancement;

        SetupPlayerEffect(bonusCrystalEnhancementSpriteName, GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.CrystalEnchancement, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.CrystalEnchancement).Level).durationTime);
        // Tells listeners that doubling is on; DeactivateBonus later sends false.
        if (OnX2BonusOnOff != null) OnX2BonusOnOff(true);

        _crystalWait = StartCoroutine(GameUtils.Waiting(GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.CrystalEnchancement, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.CrystalEnchancement).Level).durationTime,
            () =>
        {
            // Cleared before DeactivateBonus so that it does not stop the coroutine it is running
            // in.
            _crystalWait = null;
            DeactivateBonus(BonusType.CrystalEnhancement);
        }
        ));
    }

    /// <summary>
    /// Ends whatever bonus is current; with None it still hides and stops the timer.
    /// </summary>
    public void DeactivateActiveBonus()
    {
        DeactivateBonus(GetCurrentBonus());
    }

    private void SetupPlayerEffect(string spriteName, float effectDuration = 0f, GameObject effect = null)
    {
        // The timer becomes visible only once time is running, through TurnOnBonusTimerDelay.
        StartCoroutine(TurnOnBonusTimerDelay());

        // Shield shows its charge count, and Magnet reads its own configured duration and ignores
        // effectDuration. Time warp and the doubler fall to the default branch and use the
        // duration passed in.
        switch (_currentBonus)
        {
            case BonusType.Shield:
                if (_BonusController != null)
                {
                    _BonusController.DoStartShield(
                        (int)(GameConfiguration.Instance
                            .PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Shield,
                                AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).Level).durationTime),
                        _shieldsLeft, bonusShieldSpriteName);
                }
                // EShield and EMagnet come from the builder, so SetBuilder must have run before a
                // shield or magnet starts.
                _builder.EShield.Play();
            break;
            case BonusType.Magnet:
                if (_BonusController != null)
                {
                    _BonusController.DoStart(GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Magnet, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level).durationTime, spriteName);
                }
                _builder.EMagnet.Play();
            break;
            default:
                if (_BonusController != null)
                {
                    _BonusController.DoStart(effectDuration, spriteName);
                }
            break;
        }
    }

    private IEnumerator TurnOnBonusTimerDelay()
    {
        // A time scale of 0 is treated as paused, so the timer stays hidden until time moves
        // again.
        while (Time.timeScale == 0)
        {
            yield return null;
        }
        
        if (_BonusController != null)
        {
            _BonusController.gameObject.SetActive(true);
        }
    }

    private void DeactivateBonus(BonusType bonus)
    {
        if (_BonusController != null)
        {
            // The timer is hidden and stopped for every bonus type, None included.
            _BonusController.gameObject.SetActive(false);
            _BonusController.Stop();
        }

        
        switch (bonus)
        {
            case BonusType.Magnet:
                _builder.EMagnet.Stop();
                StopCoroutine("Magnetism");
                if (OnMagnetBonusOnOff != null) OnMagnetBonusOnOff(false);
                break;
            case BonusType.Shield:
                _builder.EShield.Stop();
                break;
            case BonusType.TimeWarp:
                // Restores time, the physics step and the camera field of view, and stops the
                // pending waiting callback from OnBonusTimeWarpCollected.
                if (_timeWarpWait != null) { StopCoroutine(_timeWarpWait); _timeWarpWait = null; }
                Time.timeScale = 1f;
                Time.fixedDeltaTime = 0.04f * Time.timeScale;
                HOTween.To(CommonFacade.Instance.View.CameraController.View.PlayerCamera.GetCamera(), 1,
                               new TweenParms().Prop("fieldOfView", 72));
                break;
            case BonusType.CrystalEnhancement:
                if (_crystalWait != null) { StopCoroutine(_crystalWait); _crystalWait = null; }
                if (OnX2BonusOnOff != null) OnX2BonusOnOff(false);
                break;
        }
        
        _currentBonus = BonusType.None;
    }

    /// <summary>
    /// Counts scaled frame time up to the Magnet duration, re-reading that duration every frame.
    /// While the time scale is 0 the count does not advance, so a pause also holds the magnet.
    /// </summary>
    private IEnumerator Magnetism()
    {
        if (OnMagnetBonusOnOff != null) OnMagnetBonusOnOff(true);
        float expired = 0f;
        while (expired < GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Magnet, AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level).durationTime)
        {
            expired += Time.deltaTime;
            yield return null;
        }
        
        DeactivateBonus(BonusType.Magnet);
    }

    public enum BonusType
    {
        None = 0,
        Magnet = 1,
        Shield = 2,
        TimeWarp = 3,
        CrystalEnhancement = 4
    }


    #region IObserver implementation

    /// <summary>
    /// Only PowerUpItem models are passed on; any other change is ignored.
    /// </summary>
    public void OnObjectChanged(object model)
    {
        if (model is PowerUpItem)
        {
            var item = model as PowerUpItem;
            OnPlayerSkillUpgradedEvent(item.Type);
        }
    }

    #endregion
    #region PreBattle Bonus Activation

    private Coroutine waitConditionCoroutine;

    /// <summary>
    /// Only the latest request survives: a new call replaces the stored type and restarts the wait,
    /// which drops any earlier pending type.
    /// </summary>
    public void ActivateBonus(PowerUpType skillType)
    {
        skillToActivate = skillType;
        if (waitConditionCoroutine != null)
            StopCoroutine(waitConditionCoroutine);

        waitConditionCoroutine = StartCoroutine(WaitCondition());
    }

    private PowerUpType skillToActivate;

    private void ActivateBonusWorker(PowerUpType skillType)
    {
        switch (skillType)
        {
            case PowerUpType.Magnet:
                // Magnet, shield, time warp and doubler start only in level types other than
                // BossBattle, Endless and Pursuit.
                if(AppController.Instance.GetCurrentGameLevel().Type!=LevelType.BossBattle && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Endless && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Pursuit)
                    OnBonusMagnetCollected();
                break;
            case PowerUpType.Shield:
                if(AppController.Instance.GetCurrentGameLevel().Type!=LevelType.BossBattle && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Endless && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Pursuit)
                    OnBonusShieldCollected();
                break;
            case PowerUpType.TimeWarp:
                // Time warp does not start here; it starts on the game's next unpause, through the
                // pause controller's unPauseGame event.
                if(AppController.Instance.GetCurrentGameLevel().Type!=LevelType.BossBattle && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Endless && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Pursuit)
                    CommonFacade.Instance.View.PauseController.unPauseGame += () => OnBonusTimeWarpCollected();
                break;

            case PowerUpType.CrystalEnchancement:
                if(AppController.Instance.GetCurrentGameLevel().Type!=LevelType.BossBattle && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Endless && AppController.Instance.GetCurrentGameLevel().Type!=LevelType.Pursuit)
                    OnBonusCrystalEnhancementCollected();
                break;

            case PowerUpType.TransformFlight:
                // Flight is granted only in Collect levels, by filling the HUD flight bar to 100
                // and allowing a forced flight.
                if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Collect)
                {
                    _gameController.View.CampaignHUDController.flightBarValue = 100f;
                    _gameController.View.CampaignHUDController.forceFlightAllowed = true;
                }
                break;
        }
    }

    private IEnumerator WaitCondition()
    {
        IGameModel _model = null;
        PlayerModel _playerModel = null;
        // If the facade or either model is missing, the request is dropped without activating
        // anything.
        if (CommonFacade.Instance != null)
        {
            _model = CommonFacade.Instance.Controller.Model;
            _playerModel = CommonFacade.Instance.View.PlayerController.Model;
        }

        if (_model == null || _playerModel == null)
            yield break;
        // Checks once per frame until the game has started and the player is not colliding.
        while (!_model.IsGameStarted || _playerModel.IsCollide)
        {
            yield return null;
        }
        
        // If the game finished during the wait, no bonus is given.
        if (_model.IsGameFinished)
            yield break;

        ActivateBonusWorker(skillToActivate);
    }

    #endregion

}

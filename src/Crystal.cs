/*
 * Makes a collectible crystal worth crystalPrice that is collected on player contact or pulled in
 * by the magnet bonus. Bonus changes arrive through static BonusController events subscribed in
 * Start and removed in OnDestroy, while OnEnable reads the current bonus so that reused pooled
 * crystals match it. With a magnet, CheckMagnetDistance polls each frame and hands off to
 * MoveToPlayer, which lerps the mesh to the player and then collects the crystal. Both coroutines
 * are started and stopped by name and guarded by launch-once flags that each stop path clears.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core.DailyMission;


public sealed class Crystal : SplineItem
{
    #region Constants

    /// <summary>
    /// Seconds of level-clear time the magnet pull takes to move the crystal from its start
    /// position to the player.
    /// </summary>
    const float _magnetDuration = 0.50f;

    #endregion

    #region Fields

	[SerializeField]
	int crystalPrice = 1;

    bool _isMagnetBonusEnable = false;

    static int _pickedCount = 0;

    bool _isPicked = false;

    PlayerView playerView;

  #endregion

    #region Events

    public static event System.Action<int> OnCrystalCollected;

    #endregion

    #region Properties

    #endregion

    #region Public methods
    #endregion

    #region Init

    void Start()
    {
        // Remembers the mesh offset so that OnDisable and an interrupted pull can put the mesh
        // back.
        _meshLocalPosition = _meshTransform.localPosition;

        BonusController.OnMagnetBonusOnOff += OnMagnetBonusOnOffHandler;
        BonusController.OnX2BonusOnOff += OnX2BonusOnOffHandler;
    }

    #endregion

    #region Handlers
    private void OnMagnetBonusOnOffHandler(bool state)
    {
        _isMagnetBonusEnable = state;

        // Stores the flag before the check; coroutines are started or stopped only on a live,
        // active crystal, since Unity cannot start coroutines on an inactive object.
        if (this == null || !gameObject.activeInHierarchy || !gameObject.activeSelf)
        {
            return;
        }

        if (_isMagnetBonusEnable)
        {
            StartCoroutine("CheckMagnetDistance");
        }
        else
        {
            StopCoroutine("CheckMagnetDistance");
            StopCoroutine("MoveToPlayer");
            launchOnceMarker_MoveToPlayer = false;
            launchOnceMarker_CheckMagnetDistance = false;
        }

    }

    public void OnX2BonusOnOffHandler(bool state)
    {
        if (_isDropped) return;

        if (state)
        {
            if (_yellowCrystal != null && _redCrystal != null)
            {
				_yellowCrystal.SetActive(true);
				_redCrystal.SetActive(false);
				crystalPrice = 5;
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.Bonuses, "Crystal::OnX2BonusOnOffHandler Error " + name + " : field red or yellow crystal not assigned.");
            }
        }
        else
        {
            if (_yellowCrystal != null && _redCrystal != null)
            {
				_yellowCrystal.SetActive(false);
				_redCrystal.SetActive(true);
				crystalPrice = 1;
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.Bonuses, "Crystal::OnX2BonusOnOffHandler Error " + name + " : field red or yellow crystal not assigned.");
            }
        }
    }
    #endregion

    #region Helpers
    #endregion

    #region PathologicalGames
    void OnSpawned()
    {
    }

    void OnDespawned()
    {
        StopCoroutine("CheckMagnetDistance");
        StopCoroutine("MoveToPlayer");
        launchOnceMarker_MoveToPlayer = false;
        launchOnceMarker_CheckMagnetDistance = false;
        _isDropped = false;
    }
    #endregion

    #region OnDisable, OnEnable

    void OnDisable()
    {
        StopCoroutine("CheckMagnetDistance");
        StopCoroutine("MoveToPlayer");
        launchOnceMarker_MoveToPlayer = false;
        launchOnceMarker_CheckMagnetDistance = false;

        _meshTransform.localPosition = _meshLocalPosition;

		_isDropped = false;	
		
		StopBaseTween ();
	}

    void OnEnable()
    {
		playerView = CommonFacade.Instance.View.PlayerController.View;
		ProceedOnPosition ();
		StartBaseTween ();

		if ( playerView.BonusController.GetCurrentBonus () == BonusController.BonusType.Magnet ) {
			_isMagnetBonusEnable = true;
			StartCoroutine ("CheckMagnetDistance");
		}
		// Matches a crystal enabled during an active x2 bonus to that bonus.
		if ( playerView.BonusController.GetCurrentBonus () == BonusController.BonusType.CrystalEnhancement ) {
			OnX2BonusOnOffHandler ( true );
		}
	}

    private IEnumerator CheckMagnetDistance()
    {
        if (launchOnceMarker_CheckMagnetDistance)
        {
            MonoLog.LogError(MonoLog.Channel.Bonuses, "Crystal::CheckMagnetDistance Error try to luanch second time but it not allowed!");
            yield break;
        }
        launchOnceMarker_CheckMagnetDistance = true;

        while (_isMagnetBonusEnable)
        {

            yield return null; // Next frame

            // Distance is measured to the player's crystal dropper, and crystals still in their
            // drop window are skipped.
            if (Vector3.Distance(transform.position, playerView.CrystalDropper.transform.position) < LevelSettings.Instance.bonusMagnetMagnetingDistance && !isDroppped)
            {
                _isMagnetBonusEnable = false;
                // Fixes bug after tutorial closed, show crystal on Level Clear screen
                float timeBorn = (float)GameTimeUtility.Instance.GetClearLevelTime();
                // The pull is timed by level-clear time rather than frame time, and it is started
                // by name so that the magnet-off handler and OnDisable can stop it.
                StartCoroutine("MoveToPlayer", (float)timeBorn);
                // Exits before the marker reset below, so the marker stays set until OnDisable, a
                // despawn or a magnet-off event clears it.
                yield break;
            }

        }

        launchOnceMarker_CheckMagnetDistance = false;
    }
	private bool launchOnceMarker_CheckMagnetDistance = false;

    [SerializeField]
    ParticleSystem effectOnCollide;
    [SerializeField]
    Transform effectTransform;

	[SerializeField]
	GameObject _yellowCrystal;

	[SerializeField]
	GameObject _redCrystal;

	Vector3 _meshLocalPosition;
	
	bool _isDropped = false;
	public bool isDropped { get { return _isDropped; } set { _isDropped = value; } }

    private IEnumerator MoveToPlayer(float time)
    {
        if (launchOnceMarker_MoveToPlayer)
        {
            MonoLog.LogError(MonoLog.Channel.Bonuses, "Crystal::MoveToPlayer Error try to luanch second time but it not allowed!");
            yield break;
        }
        launchOnceMarker_MoveToPlayer = true;
		StopBaseTween ();
        Vector3 startPosition = _meshTransform.position;

        bool isExpired = false;
        float expired = 0.0f;
		BonusController.BonusType curBonus = playerView.BonusController.GetCurrentBonus();
		// The pull continues only while the magnet is still the current bonus; losing it leaves
		// the loop with isExpired false.
		while (playerView.BonusController.GetCurrentBonus() == BonusController.BonusType.Magnet)
        {
            float curTime = (float)GameTimeUtility.Instance.GetClearLevelTime();
            if (time + _magnetDuration <= curTime)
            {
                isExpired = true;
                break;
            }

            // For a pull started at 10.0: at 10.25 the lerp factor is 0.25 / 0.5 = 0.5, which is
            // halfway, and at 10.5 the check above ends the pull and the crystal is collected.
            expired = curTime - time;

            Vector3 tmpTargetPosition = playerView.CrystalDropper.transform.position;

            _meshTransform.position = Vector3.Lerp(startPosition, tmpTargetPosition, expired / _magnetDuration);

            yield return null; // Next frame
        }

        if (isExpired)
        {
            getPicked();
        }
        else
        {
            // An interrupted pull leaves the crystal where the mesh ended up: the root moves to
            // the mesh's world position minus the stored offset, and the mesh returns to that
            // offset.
            Vector3 newPos = _meshTransform.position - _meshLocalPosition;
            _meshTransform.localPosition = _meshLocalPosition;
            transform.position = newPos;
        }

        launchOnceMarker_MoveToPlayer = false;
    }
    private bool launchOnceMarker_MoveToPlayer = false;

    void getPicked()
    {
        PlayEffectOnCollision();

        gameObject.SetActive(false);

		// Daily mission:
		MissionManager.Instance.CystalPickUp ();			

		if (OnCrystalCollected != null)
			OnCrystalCollected (crystalPrice);

    }

    protected override void OnTriggerEnter(Collider other)
    {
        // Only the player collects; drops still in their wait window and contacts while the player
        // is already colliding are ignored.
        if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
        {
            return;
        }
        if (isDroppped)
        {
            return;
        }
        if (CommonFacade.Instance.View.PlayerController.Model.IsCollide)
        {
            return;
        }


        getPicked();
    }

    /// <summary>
    /// Separate from _isDropped: this flag blocks trigger and magnet pickup, while _isDropped only
    /// gates the x2 color switch.
    /// </summary>
    bool isDroppped = false;
    /// <summary>
    /// CrystalDropper passes its 1.2 s tween time, so a crystal cannot be collected while it is
    /// still flying.
    /// </summary>
    public void WaitWhileDrop(float waitSeconds)
    {
        isDroppped = true;
        StartCoroutine(GameUtils.Waiting(waitSeconds, null,
            delegate
            {
                isDroppped = false;
            }));
    }

    void PlayEffectOnCollision()
    {
        if (effectOnCollide == null) return;

        Transform effect;
        // The effect spawns from the EffectsPool pool at effectTransform if one is assigned,
        // otherwise at the crystal itself.
        if (effectTransform != null)
            effect = effectTransform;
        else
            effect = transform;

        PathologicalGames.PoolManager.Pools["EffectsPool"].Spawn(effectOnCollide.transform,
                                                                   effect.position,
                                                                   effect.rotation);
    }

    void OnDestroy()
    {
        BonusController.OnMagnetBonusOnOff -= OnMagnetBonusOnOffHandler;
        BonusController.OnX2BonusOnOff -= OnX2BonusOnOffHandler;
    }


    #endregion
}

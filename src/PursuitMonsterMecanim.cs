/*
 * Drives a pursuit boss that runs ahead of the player along a chain of spline tracks and then
 * fights the player with taps, projectiles and crystal drops. Update moves it along
 * tracks[currentSplineNumber] and uses CorrectDistance to speed it up or slow it down so it keeps
 * about _distanceCurrent ahead of the player. StartRun starts the movement and the easy attack
 * loop. BeginBattle turns the monster round and shows the fireball and health bar. From then on a
 * tap on the monster leads to PlayerAttackBegin, then Attacked and AfterAttack. AfterAttack counts
 * hits toward a timed defend phase. AttackAnimationExecuter chooses the easy, middle or heavy
 * attack coroutine from the defend flag and the boss's health, and FinishPursuit stops all of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Holoville.HOTween;

using BloomixQuest.Pathes;

using CytaVan;
using CytaVan.Core;

using BloomixQuest.WeeklyMissions;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.App;

/// <summary>
/// Needs a child monster with an Animator, a PursuitView on the same object, a fireBall, at least
/// one track and a pool named ObjectsPool; Awake and Start fetch the scene objects it talks to.
/// </summary>
public class PursuitMonsterMecanim : MonoBehaviour
{
    /// <summary>
    /// Player hits needed before AfterAttack starts a defend phase; OnTap also uses it as the
    /// number of counted tutorial taps.
    /// </summary>
    public int hitForDefend = 3;
    /// <summary>
    /// Hits since the last defend phase; AfterAttack sets it back to 0 when a defend phase begins.
    /// </summary>
    private int _hitForDefendCurrent;
    /// <summary>
    /// Target gap between boss and player outside the defend phase; StartRun and BeginBattle set
    /// _distanceCurrent to it.
    /// </summary>
    public float distanceDefault = 8.0f;
    /// <summary>
    /// Wider target gap used around the defend phase; one of the delegates in AfterAttack sets it.
    /// </summary>
    public float distanceDefend = 18.0f;
    /// <summary>
    /// Seconds passed to GameUtils.Waiting when a defend phase starts, and the base of the
    /// defend-end delay.
    /// </summary>
    public float timeDefend = 10.0f;

	public PursuitAttackBall fireBall;

	/// <summary>
	/// Road sections in order; Update steps to the next index each time passedTime reaches 1 on a
	/// section that does not loop.
	/// </summary>
	public TrackDescription[] tracks;
	/// <summary>
	/// Index into tracks; once it reaches tracks.Length, Update stops moving the boss.
	/// </summary>
	int currentSplineNumber;

	[SerializeField]
	private bool isTrainTap = false;
	[SerializeField]
	private bool isTrainSwipe = false;

	[SerializeField]
	private GameObject				tutorialAnimationTap;
	[SerializeField]
	private string					tutorialText;

    /// <summary>
    /// Queue of recorded easy attacks (lane and the boss's passedTime); TrainSwipe always works on
    /// the front entry.
    /// </summary>
    private List<TrainingSwipePursuitInfo> trainingSwipeInfo = new List<TrainingSwipePursuitInfo>();
    private int trainCountSwipe;
    /// <summary>
    /// With 4, recording stops after the fourth easy attack, so at most four swipe prompts are
    /// queued.
    /// </summary>
    private int trainCountSwipeBorder = 4;

	private TextMesh				_lableTutorial;
    private GameObject              _tutorialHandPointer;
	private int						trainCountTap;

	/// <summary>
	/// Normalized progress on the current track; 1 means the end of a Once track.
	/// </summary>
	[SerializeField]
	private float					passedTime;
	
	/// <summary>
	/// Wrap mode of the current track, refreshed in Update; while it is Loop, passedTime never
	/// moves to the next track.
	/// </summary>
	private WrapMode				wrapMode					= WrapMode.Once;
	
	public string					BossLocalizeName,
									BossIconName;
	
	
	[HideInInspector]
	public bool						isAttackPlayer,
									isDefend;

	/// <summary>
	/// _isBattle is set once by BeginBattle; _isBattleEnd is set once by FinishPursuit and stops
	/// every later reaction.
	/// </summary>
	private bool					_isBattle,
									_isBattleEnd;

	/// <summary>
	/// Speed bonus for one frame, set by CorrectDistance and cleared after Update uses it.
	/// </summary>
	private float					speedRateTMP;
	/// <summary>
	/// Base speed in world units per second; Update divides it by the spline length to get a
	/// normalized rate.
	/// </summary>
	private float					speedOnSpline				= 9.0f;
	public float					speedRate					= 4.0f;
	/// <summary>
	/// Divisor that turns spline speed into animator speed: 9 / 10 gives a run clip at 0.9 speed.
	/// </summary>
	public float					speedFactorRun				= 10f;
    public float                    energyRestoreTimePlayer     = 10f;
	private float					posBoss,
									posPlayer;
	
	/// <summary>
	/// Starting health; AttackAnimationExecuter also uses it for the 60% easy/middle threshold.
	/// </summary>
	public float					initialHealth				= 100.0f;
	
	[HideInInspector]
	public Spline					spline;

	[HideInInspector]				//position on spline
	public float					positionOnSpline; 	
	
	/// <summary>
	/// attackPlayer is instantiated once per player shot; the three monster attacks are spawned
	/// from ObjectsPool by prefab name.
	/// </summary>
	public GameObject				attackPlayer,
									attackMonsterEasy,
									attackMonsterMiddle,
									attackMonsterHeavy;

	public GameObject				effectDropCrystal;
	public Transform				positionEffectDropCrystal;
	/// <summary>
	/// Crystal counts handed to DropCrystalRandom, chosen by the damage value of the hit.
	/// </summary>
	public int						priceAttackEasy				= 3,
									priceAttackMiddle			= 6, 
									priceAttackHeavy			= 9;
	/// <summary>
	/// Seconds between attacks in each coroutine; for heavy attacks this is the pause after each
	/// row of three lanes.
	/// </summary>
	public float					delayAttackEasy				= 2.5f,
									delayAttackMiddle			= 0.5f,
									delayAttackHeavy			= 0.5f;

	/// <summary>
	/// AttackHeavy picks index 0 or 1, so this array needs at least two entries.
	/// </summary>
	public AttackHeavyTemplate[]	attackHeavyTemplates;

    /// <summary>
    /// Only the clip names are used, matched against the current animator state to decide when to
    /// scale playback speed.
    /// </summary>
    public AnimationClip            runAnimation;
    public AnimationClip            runBackAnimation;

    /// <summary>
    /// Effect prefabs spawned from EffectsPool onto each listed bone by the PrepareEffect methods.
    /// </summary>
    public GameObject               effectPrepareAttackEasyPrf;
    public Transform[]              bonesEasy;
    public GameObject               effectPrepareAttackMiddlePrf;
    public Transform[]              bonesMiddle;
    public GameObject               effectPrepareAttackHeavyPrf;
    public Transform[]              bonesHeavy;

	public GameObject				monster;

	private Animator				monsterMecanim;
    public bool                     isFlyIdle;
    [SerializeField]
    private bool                    _isHidePlayerInCutScene = false;
    [SerializeField]
    private bool                    _isHideMonsterInCutScene = false;
    [SerializeField]
    private Camera                  _cameraForFade1;
    [SerializeField]
    private Camera                  _cameraForFade2;

	private AnimatorStateInfo		_currentState;
	
	// Use this for initialization
	void Awake()
	{
        // Registers this component as the HUD's PursuitMonster; AfterAttack later reaches
        // _distanceCurrent through that HUD reference. Health is tracked by a Meter added at
        // runtime. The fireball and boss health bar stay hidden until BeginBattle.
        _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
		_hudController.View.PursuitMonster = this;

        pursuitView = GetComponent<PursuitView>();
		
		healthMeterBoss							= gameObject.AddComponent<Meter>();
		healthMeterBoss.SetCurrentValue(initialHealth);

		AttackBallActivate(false);
		InterfaceActivate(false);

		// rotationForward is the monster's starting local rotation, but rotationBack is a fixed
		// 180° about Y rather than a turn relative to it.
		rotationForward = monster.transform.localRotation;
		rotationBack	= Quaternion.AngleAxis(180, Vector3.up);	
    }

	void Start()
	{
		// The tutorial label and hand are cached only when a tutorial flag is set; TrainTap and
		// OnTap check the label for null before using it.
		_player = CommonFacade.Instance.View.PlayerController;

        if (isTrainTap || isTrainSwipe)
        {
            if (_hudController.View.PanelGameTutorial.View.TipLabel != null)
            {
                _lableTutorial = _hudController.View.PanelGameTutorial.View.TipLabel;
            }

            if (_hudController.View.PanelGameTutorial.View.PointerHand != null)
            {
                _tutorialHandPointer = _hudController.View.PanelGameTutorial.View.PointerHand;
            }
        }

		speedOnSpline							= 9.0f;
		monsterMecanim								= monster.GetComponent<Animator>();
		// Lane offset taken from the first TrackDescription found; lanes 0, 1 and 2 sit at
		// -widthRoad, 0 and +widthRoad from the monster.
		widthRoad								= Mathf.Abs(FindObjectOfType<TrackDescription>().localPos[0].x);
		
		// Parenting the fireball to the player's right hand makes it follow the hand until
		// PerformAttack hides it.
		fireBall.transform.parent				= _player.View.RightHand;
		fireBall.transform.localPosition		= Vector3.zero;

		_distanceCurrent						= distanceDefault;
	
		currentOrientation						= MonsterOrientation.FORWARD;
        ((Component)_hudController.View.FlightBar.transform.parent).gameObject.SetActive(false);
		// The pool named ObjectsPool must already exist; indexing Pools by name fails otherwise.
		spawnPool								= PoolManager.Pools["ObjectsPool"];
		spawnPrefabCrystal						= pursuitView.CrystalPrefab.transform;

        // With an opening cut scene, the in-game panel is hidden and a listener waits for input.
        // Without one, the HUD starts waiting for a tap at once.
        if( pursuitView.CutSceneBegin != null)
        {
            if (pursuitView.CutSceneBegin != null)
            {
                pursuitView.CutSceneBegin.SetActive(true);
            }

            // Started by name so StopCutScene can stop it with StopCoroutine(string).
            StartCoroutine("SkipCutSceneBeginListener");

            ((Component)_hudController.View.PanelInGame).gameObject.SetActive(false);

            _hudController.View.PanelCutScene.SetActive(true);

            if (_isHidePlayerInCutScene)
            {
                _player.gameObject.SetActive(false);
            }

            if (_isHideMonsterInCutScene)
            {
                _hudController.View.PursuitMonster.monster.SetActive(false);
            }
        }
        else
        {
            _hudController.StartWaitForTap();
        }
	}
	
    /// <summary>
    /// Restores the in-game and start panels that Start hid for the cut scene and hides the
    /// cut-scene panel.
    /// </summary>
    public void SetUIActive()
    {
        ((Component)_hudController.View.PanelInGame).gameObject.SetActive(true);
        ((Component)_hudController.View.PanelStart).gameObject.SetActive(true);

        _hudController.View.PanelCutScene.SetActive(false);
    }

    /// <summary>
    /// Checks every frame until mouse button 0 is held or any touch is present. It only hides the
    /// cut-scene panel; StopCutScene brings back the hidden player or monster.
    /// </summary>
    IEnumerator SkipCutSceneBeginListener()
    {
        bool isSkipped = false;

        while (!isSkipped)
        {
            if (Input.GetMouseButton(0))
            {
                isSkipped = true;
            }

            if (Input.touchCount > 0)
            {
                isSkipped = true;
            }

            yield return null;
        }

        _hudController.View.PanelCutScene.SetActive(false);
    }

    /// <summary>
    /// Ends the opening cut scene. It stops the skip listener, shows anything hidden for the scene
    /// and sets animator speed back to 1.
    /// </summary>
    private void StopCutScene()
    {
        StopCoroutine("SkipCutSceneBeginListener");

        if (_isHidePlayerInCutScene)
        {
            _player.gameObject.SetActive(true);
        }

        if (_isHideMonsterInCutScene)
        {
            _hudController.View.PursuitMonster.monster.SetActive(true);

            monsterMecanim.SetTrigger("idle");
        }
        
        ResetSpeedMecanim();
    }

    /// <summary>
    /// Switches between the two fade cameras through GameUtils.SwitchCamera, using the HUD fade
    /// texture and the serialized enter and exit times.
    /// </summary>
    private void ChangeCameraInFade()
    {
        GameUtils.SwitchCamera(_cameraForFade1, _cameraForFade2, _hudController.View.fadeTexture, _timeEnterFade, _timeExitFade);
    }

    /// <summary>
    /// Update changes animator speed only while a run state is playing, so each new trigger sets it
    /// back to 1. Otherwise an attack or jump would play at the run speed.
    /// </summary>
    void ResetSpeedMecanim()
    {
        monsterMecanim.speed = 1;
    }

	// Update is called once per frame
	void Update ()
	{
		// Nothing moves until StartRun sets _isPursuitStart; FinishPursuit clears it again.
		if (!_isPursuitStart)
		{
			return;
		}

        //passage to another part of the road
        if( passedTime >= 1.0f && wrapMode!= WrapMode.Loop)
        {
            // This check uses the wrap mode from the previous frame, because wrapMode is updated
            // for the new track just below.
            currentSplineNumber += 1;
            passedTime = 0.0f;
        }

        //if end of route Exit
        if ( currentSplineNumber >= tracks.Length)
            return;

        //correct for differential distance and player speed
		spline     = tracks[currentSplineNumber].resultSpline;
        // A Loop track wraps positionOnSpline and keeps wrapMode Loop, so the boss stays on that
        // track.
        wrapMode   = tracks[currentSplineNumber].trackType == TrackType.Loop ? WrapMode.Loop : WrapMode.Once;

		// Sets speedRateTMP for this frame from the gap to the player, using positionOnSpline from
		// the previous frame.
		CorrectDistance();

        // Movement only happens in Pursuit levels; in other levels passedTime and the position
        // stay fixed.
        if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit)
        {
            // Normalized step per frame. With speed 9, bonus 4 and a 130-unit spline, the rate is
            // 13 / 130 = 0.1 per second, so one pass takes 10 s. With the -2 battle penalty it is
            // 7 / 130.
            passedTime += Time.deltaTime * (speedOnSpline + speedRateTMP) / spline.Length;
            // positionOnSpline is passedTime run through GameUtils.WrapValue with the track's wrap
            // mode, and CorrectDistance reads it on the next frame.
            positionOnSpline = GameUtils.WrapValue(passedTime, 0.0f, 1.0f, wrapMode);

            // Position is eased toward the spline point at a factor of 10 × deltaTime, while
            // rotation snaps to the spline's orientation.
            transform.position = Vector3.Slerp(transform.position, spline.GetPositionOnSpline(positionOnSpline), 10.0f * Time.deltaTime);
            transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);

            // The bonus lasts one frame, so CorrectDistance has to set it again on every frame.
            speedRateTMP = 0;
        }

		//update animator speed
		_currentState = monsterMecanim.GetCurrentAnimatorStateInfo(0);

		// Only run and runBack are scaled: 9 / 10 = 0.9 playback. Other states keep the 1 set by
		// ResetSpeedMecanim.
		if (_currentState.IsName(runAnimation.name) || _currentState.IsName(runBackAnimation.name))
		{
            monsterMecanim.speed = 1.0f * speedOnSpline / speedFactorRun;
		}

        // While the tap hint is visible it is turned toward the player camera every frame.
        if (isTrainTap)
        {
            if (tutorialAnimationTap != null)
            {
                if (tutorialAnimationTap.activeSelf)
                {
                    tutorialAnimationTap.transform.LookAt(CommonFacade.Instance.View.CameraController.View.PlayerCamera.transform);
                }
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "PursuitMonsterMecanim : Animation for tutorial not assigned.");
            }
        }
	}

    private void ShowTutorialAction(string actionName)
    {
        // The hand pointer is the same object as PointerHand cached in Start, so the clip is
        // looked up on the same Animation it plays on.
        _tutorialHandPointer.transform.localPosition = Vector2.zero;
        _tutorialHandPointer.SetActive(true);

        _tutorialHandPointer.GetComponent<Animation>().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>()[actionName].clip;
        _tutorialHandPointer.GetComponent<Animation>().playAutomatically = true;
        // Divides by timeScale so the hand moves at real-time speed when the game is slowed: at
        // 0.5 the clip plays at double speed. HideTutorialAction puts every state back to speed 1.
        _tutorialHandPointer.GetComponent<Animation>()[actionName].speed /= Time.timeScale;
        _tutorialHandPointer.GetComponent<Animation>().Play(actionName);
    }

    private void HideTutorialAction()
    {
        // Resets every clip speed changed by ShowTutorialAction before stopping and hiding the
        // hand.
        foreach (AnimationState state in _tutorialHandPointer.GetComponent<Animation>())
        {
            state.speed = 1;
        }

        _tutorialHandPointer.GetComponent<Animation>().playAutomatically = false;
        _tutorialHandPointer.GetComponent<Animation>().Stop();
        _tutorialHandPointer.SetActive(false);
    }
	
	public void StartRun()
	{
		// Starts the chase: target gap back to default, swiping enabled and run animation on.
		_distanceCurrent								= distanceDefault;
		CommonFacade.Instance.View.InputController.SwipeBlocked	= false;
		// Starts from the boss's current position on the first track, not from 0, so it does not
		// jump when movement begins.
		passedTime										= ComputePasseTime();
		monsterMecanim.SetTrigger("run");
        ResetSpeedMecanim();
		_isPursuitStart 								= true;
        

        // Started by name so AttackAnimationExecuter and TrainTap can stop it with
        // StopCoroutine(string).
        StartCoroutine("AttackEasy");
		StartCoroutine(ShowLableChase());

        if (isTrainSwipe)
        {
            // Started by name so TrainSwipe can stop it once the queue is empty and recording has
            // ended.
            StartCoroutine("CheckTutorialSwipeInfo");
        }
	}

	void CorrectDistance()
	{
		// Both positions are converted to distances along the current spline; the player's comes
		// from its own spline animator.
		posBoss = spline.ConvertNormalizedParameterToDistance(positionOnSpline);
		posPlayer = spline.ConvertNormalizedParameterToDistance(CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.PosOnSpline);

		// If the boss is numerically behind, one spline length is added so the gap is measured
		// ahead of the player. With length 100, boss at 5 and player at 95, posBoss becomes 105
		// and the gap is 10.
		if (posBoss < posPlayer)
		{
			posBoss = posBoss + spline.Length;
		}

        // The gap is smaller than the target: speed up by speedRate. With a target of 8 and a gap
        // of 6, the bonus is +4.
        if (Mathf.Abs(posPlayer - posBoss) < _distanceCurrent)
        {
            speedRateTMP = speedRate;
        }

        // The gap is larger than the target, but only in battle: slow down by half of speedRate
        // (-2 with the default 4). Outside battle, and at exactly the target, speedRateTMP keeps
        // the 0 that Update set.
        if (Mathf.Abs(posPlayer - posBoss) > _distanceCurrent && _isBattle)
        {
            speedRateTMP = -speedRate / 2f;
        }
	}

	/// <summary>
	/// Normalized parameter of the point on the first track's spline closest to the boss; StartRun
	/// uses it as the starting passedTime.
	/// </summary>
	public float ComputePasseTime()
    {
		float resultTime = tracks[0].resultSpline.GetClosestPointParam(transform.position, 5, 0.0f, 1.0f, 0.01f);
        return resultTime;
    }

	void OnTap(TapGesture tap)
	{
        // Taps are ignored outside battle, during defend, while a shot is in flight and after the
        // end.
        if (!_isBattle || isDefend || isAttackPlayer || _isBattleEnd)
		{
			return;
		}

		// Tutorial counting runs on any accepted tap, not only taps on the monster. With
		// hitForDefend 3, taps 1–3 raise the count to 3 and the fourth tap clears isTrainTap.
		if(isTrainTap)
		{
            if (_lableTutorial != null && tutorialAnimationTap != null)
            {
                if (trainCountTap >= hitForDefend)
                {
                    isTrainTap = false;
                }
                else
                {
                    trainCountTap++;
                }

                // Restarts the monster's attack pattern, which TrainTap had stopped for the
                // lesson.
                AttackAnimationExecuter();

                // Stops the looping scale tween TrainTap started and restores scale 1 before the
                // label is hidden.
                HOTween.Kill(_hudController.View.PanelGameTutorial.View.TipLabel.transform);
                _hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = Vector3.one;

                _lableTutorial.gameObject.SetActive(false);
                tutorialAnimationTap.SetActive(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "PursuitMonsterMecanim : Lable or animation for tutorial not assigned.");
            }
		}

		// Only a tap that selects this object starts a player attack; the tap is kept so
		// PlayerAttackBegin can build its ray.
		if (tap.Selection != null && tap.Selection == gameObject)
		{
            isAttackPlayer = true;
            _tapCurrent       = tap;
			_player.Attack();
		}
	}
	
	public void PlayerAttackBegin()
	{
        // Needs _tapCurrent from OnTap; a new projectile is created before the shot is set up.
        PrepareNextAttack();
		Ray ray        = Camera.main.ScreenPointToRay(_tapCurrent.Position);

        Debug.DrawRay(ray.origin, ray.direction, Color.green, 10.0f);

        // PerformAttack aims with its own ray from the boss toward the world origin, not with this
        // one.
        PerformAttack(ray);
	}

    private void PrepareNextAttack()
    {
        // A new projectile is instantiated for each shot and kept inactive until PerformAttack has
        // set its fields.
        GameObject tempAttack = Instantiate(attackPlayer) as GameObject;
        nextAttack = tempAttack.GetComponent<PursuitPlayerAttack>();
        nextAttack.gameObject.SetActive(false);
    }

    private void PerformAttack(Ray ray)
    {
        PlaySoundPlayerAttack();

        float damage         = 0;

        Ray rayForAttackTemp = new Ray(transform.position, (Vector3.zero - transform.position).normalized);

        Debug.DrawRay(rayForAttackTemp.origin, rayForAttackTemp.direction * 10, Color.red, 10f);

        // Damage is read from fireBall before ResetEnergy is called further down.
        damage = fireBall.CheckDamage();

        nextAttack.gameObject.SetActive(true);
        
        nextAttack.target = this;	
        nextAttack.attackRay = rayForAttackTemp;
        nextAttack.transform.position = _player.View.RightHand.position;
        nextAttack.healthDamage = damage;
        nextAttack.success = true;
        nextAttack.observeTargetPosition = true;
        // The projectile starts at the player's right hand and is given this boss as target, so it
        // can call back into Attacked.
        nextAttack.Execute();

        fireBall.ResetEnergy();

        // The ball is hidden through GameUtils.Waiting with no delay. After 0.5 s taps are allowed
        // again, and the ball comes back only if the battle is on and no defend phase has started.
        StartCoroutine(GameUtils.Waiting(0, delegate
        {
            AttackBallActivate(false);
        })
        );

        StartCoroutine(GameUtils.Waiting(0.5f, delegate
        {
            isAttackPlayer = false;

            if (isBattle && !isDefend) AttackBallActivate(true);
        })
        );
    }

	public void BeforeAttack()
	{
		if (isDefend)
		{
			return;
		}
	}
	
	/// <summary>
	/// Health is reduced before the defend and end checks, so hits during defend still count. Only
	/// the reaction (sound, animation, crystals, finish check and quest drop) is skipped.
	/// </summary>
	public void Attacked(Ray ray, float healthDamage)
	{
        if (healthMeterBoss != null)
            healthMeterBoss.SetCurrentValue(healthMeterBoss.CurrentValue - healthDamage);

        MonoLog.LogWarning(MonoLog.Channel.Pursuit, "PursuitMonsterMecanim:: isDefend " + isDefend + " _isBattleEnd " + _isBattleEnd); 
		if (isDefend)
		{
			return;
		}

        if (_isBattleEnd) return;


		PlaySoundGetDamage();

		monsterMecanim.SetTrigger("getDamage");
        ResetSpeedMecanim();
		
		// After getDamage, the trigger for the current orientation is set at once so the animator
		// goes back to running the right way.
		if (currentOrientation == MonsterOrientation.FORWARD)
		{
			monsterMecanim.SetTrigger("run");
            ResetSpeedMecanim();
		}
		
		if (currentOrientation == MonsterOrientation.BACK)
		{
			monsterMecanim.SetTrigger("runBack");
            ResetSpeedMecanim();
		}
		
		// The bar is scaled by health / 100 clamped to 0..1, so 45 health gives 0.45 whatever
		// initialHealth is.
		_hudController.View.BossHPFill.scale = new Vector3(Mathf.Clamp(healthMeterBoss.CurrentValue / 100.0f, 0, 1), 1, 1);

		// Crystals depend on an exact match with fireBall.damage[0..3], so damage needs at least
		// four entries. Entries 0 and 1 both drop priceAttackEasy, equal entries drop more than
		// once, and damage matching none drops nothing.
		if(healthDamage == fireBall.damage[0])
		{
			DropCrystalRandom(priceAttackEasy);
		}
		
		if(healthDamage == fireBall.damage[1])
		{
			DropCrystalRandom(priceAttackEasy);
		}
		
		if(healthDamage == fireBall.damage[2])
		{
			DropCrystalRandom(priceAttackMiddle);
		}

		if(healthDamage == fireBall.damage[3])
		{
			DropCrystalRandom(priceAttackHeavy);
		}

		// Reaching 0 or below ends the pursuit, and DropQuestItem still runs after it.
		if(healthMeterBoss.CurrentValue <= 0)
		{
			FinishPursuit();
		}

		DropQuestItem();
	}
	
	public void AfterAttack()
	{
		if (isDefend)
		{
			return;
		}

        if (_isBattleEnd) return;


        // Counts hits outside defend; the count is not used elsewhere.
        _hitForDefendCurrent++;
		
		// The player's animator is captured now because the delayed delegate below uses it, which
		// is why that delegate checks it for null.
		Animator mecanimPlayer = _player.View.Animator.TempAnimator;
		
		if(_hitForDefendCurrent >= hitForDefend)	//after hitForDefend hits the monster turns to the defend state for timeDefend seconds
		{
			// Enters defend: the player switches to chase and runs, taps stop, and the ball and
			// health bar hide. A heavy attack follows after 0.5 s, chosen because isDefend is
			// already true.
			isDefend = true;
			mecanimPlayer.SetBool("isChase", true);
            
            PlaySoundMonsterDefend();

			StartCoroutine(ShowLableChase());

			isAttackPlayer = false;
			
			_player.Run();

			StartCoroutine(GameUtils.Waiting(0, delegate
			{
				AttackBallActivate(false);
				InterfaceActivate(false);
			})
			);

			// Invoked by name after 0.5 s; AttackAnimationExecuter reads isDefend at that moment.
			Invoke("AttackAnimationExecuter", 0.5f);
		
			_hitForDefendCurrent = 0;

			// GameUtils.Waiting receives two delegates. One widens the gap to distanceDefend and
			// turns the monster forward; the other restores distanceDefault and turns it back.
			// When each runs is decided by GameUtils.Waiting.
			StartCoroutine(GameUtils.Waiting(timeDefend, delegate
			{
				_hudController.View.PursuitMonster._distanceCurrent = distanceDefend;
				StartCoroutine(TurnMonster(MonsterOrientation.FORWARD));
			},
			delegate
			{
				_hudController.View.PursuitMonster._distanceCurrent = distanceDefault;
				StartCoroutine(TurnMonster(MonsterOrientation.BACK));
			})
			);

            // The end of defence allows for catching up at speedRate, using _distanceCurrent as it
            // is now: the wait above has already set it to distanceDefend, so with 18 and 8 the
            // defence ends 10 + 10 / 4 = 12.5 seconds after it began.
            StartCoroutine(GameUtils.Waiting(timeDefend + (_distanceCurrent - distanceDefault) / speedRate, delegate
			{
				
				// Ends defend by undoing the changes made on entry. If the tap tutorial is still
				// active, TrainTap runs instead of restarting the attacks, and TrainTap stops the
				// easy loop.
				isDefend = false;

				if(mecanimPlayer != null)
					mecanimPlayer.SetBool("isChase", false);
				else
				{
					MonoLog.LogError(MonoLog.Channel.Animations ,"PursuitMonsterMecanim::AfterAttack mecanimPlayer is NULL");
				}

                StartCoroutine(ShowLableAttack());

				AttackBallActivate(true);

				InterfaceActivate(true);

				_player.Run();

                if (isTrainTap)
                {
                    TrainTap();
                }
                else
                {
				    AttackAnimationExecuter();
                }
			})
			);
		}
	}
	
	/// <summary>
	/// Only resets the fireball's energy.
	/// </summary>
	public void AttackPlayer()
	{
		fireBall.ResetEnergy();
	}

    private enum PursuitAttackMode
    {
        EASY, MIDDLE, HEAVY = 3
    }

    /// <summary>
    /// Set by AttackAnimationExecuter and read by AttackExecuterEventAnimation to decide which
    /// projectile an animation event spawns.
    /// </summary>
    PursuitAttackMode currentAttackMode;

    /// <summary>
    /// Stops the three attack coroutines by name, which only works because they were started by
    /// name, and starts one. In battle: defend gives heavy, health above 60% of initialHealth gives
    /// easy, anything else gives middle. With initialHealth 100, 61 gives easy and 60 gives middle.
    /// Outside battle it is always easy.
    /// </summary>
    void AttackAnimationExecuter()
    {
        StopCoroutine("AttackEasy");
        StopCoroutine("AttackMiddle");
        StopCoroutine("AttackHeavy");

        if (isBattle)
        {
            if (isDefend)
            {
                currentAttackMode = PursuitAttackMode.HEAVY;
                StartCoroutine("AttackHeavy");
            }
            else if (healthMeterBoss.CurrentValue > initialHealth * 0.6f)
            {
                currentAttackMode = PursuitAttackMode.EASY;
                StartCoroutine("AttackEasy");
            }
            else
            {
                currentAttackMode = PursuitAttackMode.MIDDLE;
                StartCoroutine("AttackMiddle");
            }
        }
        else
        {
            currentAttackMode = PursuitAttackMode.EASY;
            StartCoroutine("AttackEasy");
        }
    }

    /// <summary>
    /// Spawns the projectile for the current mode. Heavy spawns nothing here because AttackHeavy
    /// spawns its own. Ignored before StartRun and after FinishPursuit.
    /// </summary>
    public void AttackExecuterEventAnimation()
    {
        if (!_isPursuitStart) return;

        if (currentAttackMode == PursuitAttackMode.EASY) ExecuterEasyAttack();
        if (currentAttackMode == PursuitAttackMode.MIDDLE) ExecuterMiddleAttack();
    }

    /// <summary>
    /// An easy attack lands in the player's current lane. During swipe training each one is stored
    /// with the boss's passedTime so TrainSwipe can prompt a lane change before the player reaches
    /// that spot.
    /// </summary>
    private void ExecuterEasyAttack()
    {
        PlaySoundMonsterAttack();
        AttackMonsterBasic(CommonFacade.Instance.View.PlayerController.Model.CurrentPlayerTrackOnRoadPart, attackMonsterEasy);

        if (isTrainSwipe)
        {
            TrainingSwipePursuitInfo data = new TrainingSwipePursuitInfo();
            data.track = CommonFacade.Instance.View.PlayerController.Model.CurrentPlayerTrackOnRoadPart;
            data.passedTime = passedTime;
            trainingSwipeInfo.Add(data);
            trainCountSwipe++;
            if (trainCountSwipe >= trainCountSwipeBorder)
            {
                isTrainSwipe = false;
            }
        }
    }

    private void ExecuterMiddleAttack()
    {
        PlaySoundMonsterAttackMiddle();
        // Spawned in the centre lane, then the child attack is moved to the player's lane: 0, 1
        // and 2 map to -widthRoad, 0 and +widthRoad. Any other value leaves it centred.
        GameObject attack = AttackMonsterBasic(1, attackMonsterMiddle);
        CytaVan.PursuitMonsterAttack t = attack.GetComponentInChildren<CytaVan.PursuitMonsterAttack>();
        switch (_player.Model.CurrentPlayerTrackOnRoadPart)
        {
            case 0:
                t.transform.localPosition = new Vector3((-widthRoad), 0, 0);
                break;
            case 1:
                t.transform.localPosition = Vector3.zero;
                break;
            case 2:
                t.transform.localPosition = new Vector3(widthRoad, 0, 0);
                break;
        }

        // The projectile then follows the current spline from the boss's passedTime at
        // speedFlyAttackMiddle.
        SplineAnimatorSimple animMiddle = attack.GetComponent<SplineAnimatorSimple>();
        animMiddle.spline = spline;
        animMiddle.passedTime = passedTime;
        animMiddle.speed = speedFlyAttackMiddle;
    }

    /// <summary>
    /// Speed given to the middle projectile's SplineAnimatorSimple.
    /// </summary>
    [SerializeField]
    float speedFlyAttackMiddle = 0.05f;

	/// <summary>
	/// Waits first and then attacks, so the first easy attack comes delayAttackEasy after the
	/// start. It loops until stopped, and the projectile comes from the animation event.
	/// </summary>
	IEnumerator AttackEasy()
	{
        while (true)
        {
            yield return new WaitForSeconds(delayAttackEasy);

            monsterMecanim.SetTrigger("attack");
            ResetSpeedMecanim();

            SetRunAnimationTrigger();
        }
	}

    /// <summary>
    /// Attacks first and then waits, so the middle pattern fires at once and then every
    /// delayAttackMiddle seconds.
    /// </summary>
    public IEnumerator AttackMiddle()
    {
        while (true)
        {
            monsterMecanim.SetTrigger("attack2");
            ResetSpeedMecanim();

            SetRunAnimationTrigger();

            yield return new WaitForSeconds(delayAttackMiddle);
        }
    }

    /// <summary>
    /// Runs once. Range(0, 100) returns 50 even and 50 odd values, so templates 1 and 0 are equally
    /// likely.
    /// </summary>
    public IEnumerator AttackHeavy()
    {
        monsterMecanim.SetTrigger("attack");
        ResetSpeedMecanim();

        int indexTemplate = UnityEngine.Random.Range(0, 100) % 2 == 0 ? 1 : 0;

        AttackHeavyTemplate attackTemplate = attackHeavyTemplates[indexTemplate];

        // Template entries are read in rows of three lanes: entry index % 3 is the lane. The sound
        // plays at the start of each row and a delay follows each full row. A template of 6 gives
        // two rows and two waits.
        int trackBusy   = 0;
        for (int index = 0; index < attackTemplate.template.Length; index++)
		{
			if(trackBusy == 0)
			{
                PlaySoundMonsterAttack();
			}

            if(attackTemplate.template[index])
			{	
				AttackMonsterBasic(trackBusy, attackMonsterHeavy);	
			}

			trackBusy++;
			
			if(trackBusy >= 3)
			{
				trackBusy = 0;
				yield return new WaitForSeconds(delayAttackHeavy);
			}
		}
    }

	/// <summary>
	/// Takes an object from ObjectsPool by prefab name and schedules it to return after 5 s. It is
	/// positioned while inactive, in the boss's frame, offset by lane from the monster. A lane
	/// outside 0..2 leaves it at the world origin.
	/// </summary>
	public GameObject AttackMonsterBasic(int track, GameObject attackMonster)
	{
		Transform goTmp					= GameUtils.SpawnItem(attackMonster.name, "ObjectsPool", Vector3.zero, Quaternion.identity);
		GameUtils.DeSpawnItem(attackMonster.name, "ObjectsPool", goTmp, 5.0f);

		goTmp.gameObject.SetActive(false);
		goTmp.rotation					= transform.rotation;

        if (track == 0)
        {
            goTmp.position = transform.TransformPoint(monster.transform.localPosition - new Vector3(widthRoad, 0, 0));
        }
        
        if (track == 1)
        {
            goTmp.position = transform.TransformPoint(monster.transform.localPosition);
        }

		if(track == 2)
		{
			goTmp.position = transform.TransformPoint(monster.transform.localPosition + new Vector3(widthRoad, 0, 0));
		}
		
		goTmp.gameObject.SetActive(true);
		return goTmp.gameObject;
	}

    /// <summary>
    /// Plays the prepare effect on each easy bone, parented to the bone, and returns it to
    /// EffectsPool after 10 s. It does nothing if the prefab or bones are missing. The middle and
    /// heavy versions below work the same way.
    /// </summary>
    public void PrepareEffectEasyEventAnimation()
    {
        if (effectPrepareAttackEasyPrf != null && bonesEasy != null && bonesEasy.Length != 0)
        {
            for (int index = 0; index < bonesEasy.Length; index++)
            {
                Transform goTmp	= GameUtils.SpawnItem(effectPrepareAttackEasyPrf.name, "EffectsPool", Vector3.zero, Quaternion.identity, bonesEasy[index].transform);
                goTmp.localPosition 			= Vector3.zero;

                goTmp.GetComponent<ParticleSystem>().Play();
                GameUtils.DeSpawnItem(effectPrepareAttackEasyPrf.name, "EffectsPool", goTmp, 10.0f);
            }
        }
    }

    public void PrepareEffectMiddleEventAnimation()
    {
        if (effectPrepareAttackMiddlePrf != null && bonesMiddle != null && bonesMiddle.Length != 0)
        {
            for (int index = 0; index < bonesMiddle.Length; index++)
            {
                Transform goTmp	= GameUtils.SpawnItem(effectPrepareAttackMiddlePrf.name, "EffectsPool", Vector3.zero, Quaternion.identity, bonesMiddle[index].transform);
                goTmp.localPosition 			= Vector3.zero;

                goTmp.GetComponent<ParticleSystem>().Play();
                GameUtils.DeSpawnItem(effectPrepareAttackMiddlePrf.name, "EffectsPool", goTmp, 10.0f);
            }
        }
    }

    public void PrepareEffectHeavyEventAnimation()
    {
        if (effectPrepareAttackHeavyPrf != null && bonesHeavy != null && bonesHeavy.Length != 0)
        {
            for (int index = 0; index < bonesHeavy.Length; index++)
            {
                Transform goTmp	= GameUtils.SpawnItem(effectPrepareAttackHeavyPrf.name, "EffectsPool", Vector3.zero, Quaternion.identity, bonesHeavy[index].transform);
                goTmp.localPosition 			= Vector3.zero;

                goTmp.GetComponent<ParticleSystem>().Play();
                GameUtils.DeSpawnItem(effectPrepareAttackHeavyPrf.name, "EffectsPool", goTmp, 10.0f);
            }
        }
    }

	/// <summary>
	/// Captured in Awake; TurnMonster rotates the monster between them.
	/// </summary>
	private Quaternion rotationForward, rotationBack;

	/// <summary>
	/// Triggers jump and records the new orientation at once. With _isJump, it rotates about 5 ×
	/// deltaTime of the remaining angle each frame (about 8% at 60 fps) until within 5°, then snaps
	/// and triggers run. Without _isJump, it only triggers run after 0.2 s.
	/// </summary>
	IEnumerator TurnMonster(MonsterOrientation orientation)
	{
		monsterMecanim.SetTrigger("jump");
        ResetSpeedMecanim();

        if (orientation == MonsterOrientation.FORWARD)
        {   
            currentOrientation = MonsterOrientation.FORWARD;

            if(_isJump)
            {
                while (Quaternion.Angle(monster.transform.localRotation, rotationForward) >= 5)
                {
                    monster.transform.localRotation = Quaternion.Lerp(monster.transform.localRotation, rotationForward, Time.deltaTime * 5);
                    yield return null;
                }

                monster.transform.localRotation = rotationForward;

                monsterMecanim.SetTrigger("run");
                ResetSpeedMecanim();
            }
            else
            {
                StartCoroutine(GameUtils.Waiting(0.2f, delegate
                {
                    monsterMecanim.SetTrigger("run");
                    ResetSpeedMecanim();
                }));
            }
        }
        else
        {
            currentOrientation = MonsterOrientation.BACK;

            if(_isJump)
            {
                while (Quaternion.Angle(monster.transform.localRotation, rotationBack) >= 5)
                {
                    monster.transform.localRotation = Quaternion.Lerp(monster.transform.localRotation, rotationBack, Time.deltaTime * 5);
                    yield return null;
                }

                monster.transform.localRotation = rotationBack;

                monsterMecanim.SetTrigger("runBack");
                ResetSpeedMecanim();
            }
            else
            {
                StartCoroutine(GameUtils.Waiting(0.2f, delegate
                {
                    monsterMecanim.SetTrigger("runBack");
                    ResetSpeedMecanim();
                }));
            }
        }
	}

    /// <summary>
    /// Splits count evenly over the three lanes with integer division, so any remainder is not
    /// dropped: 10 gives 3 per lane, 9 in all.
    /// </summary>
    public void DropCrystal(int count)
    {
        if(effectDropCrystal != null)
        {
            GameObject ed       = Instantiate (effectDropCrystal) as GameObject;
            ed.SetActive (false);
            ed.transform.parent = transform;
            ed.transform.position = positionEffectDropCrystal.position;
            ed.SetActive (true);
            Destroy (ed, 3);
        }

        for(int index = 0 ; index < 3 ; index++)
        {
            StartCoroutine(DropCrystalsOnRoad(index, count / 3));
        }
    }
    /// <summary>
    /// Lane counts are count / 3 × 0, 1 and 2, then shuffled. For 9 that is 0, 3 and 6, so one
    /// random lane gets nothing and the total is 3 × (count / 3).
    /// </summary>
    public void DropCrystalRandom(int count)
    {
        const int partCount = 3;

        if(effectDropCrystal != null)
        {
            GameObject ed       = Instantiate (effectDropCrystal) as GameObject;
            ed.SetActive (false);
            ed.transform.parent = transform;
            ed.transform.position = positionEffectDropCrystal.position;
            ed.SetActive (true);
            Destroy (ed, 3);
        }
        
        int[] countList = new int[partCount];
        for(int i = 0 ; i < countList.Length ; i++)
        {
            countList[i] = count / countList.Length * i;
        }

        GameUtils.ArrayShuffle(countList);
        for(int i = 0 ; i < countList.Length ; i++)
        {
            StartCoroutine(DropCrystalsOnRoad(i, countList[i]));
        }
    }

	/// <summary>
	/// Each crystal starts at the monster, rises 5 units in 0.5 s, falls to its lane in 0.5 s,
	/// spins forever after a random delay and returns to the pool after 3 s. Crystals appear 0.05 s
	/// apart. A lane outside 0..2 leaves both path points at zero.
	/// </summary>
	IEnumerator DropCrystalsOnRoad(int track, int count)
	{
		var currentPosition = monster.transform.localPosition;
		
		for(int index = 0 ; index < count ; index++)
		{
			Transform crystal = spawnPool.Spawn(spawnPrefabCrystal, transform.TransformPoint(currentPosition), Quaternion.identity);

			Vector3[] path = new Vector3[2];
			switch (track + 1) 
			{
			case 1:
				path [0] = transform.TransformPoint(monster.transform.localPosition + Vector3.right * -0.5f + Vector3.up * 5);
				path [1] = transform.TransformPoint(monster.transform.localPosition + Vector3.right * -widthRoad);
				break;
			case 2:
				path [0] = transform.TransformPoint(monster.transform.localPosition + Vector3.up * 5);
				path [1] = transform.TransformPoint(monster.transform.localPosition);
				break;
			case 3:
				path [0] = transform.TransformPoint(monster.transform.localPosition + Vector3.right * 0.5f + Vector3.up * 5);
				path [1] = transform.TransformPoint (monster.transform.localPosition + Vector3.right * widthRoad);
				break;
			}

			Sequence pathCrystal = new Sequence();
			pathCrystal.Append(HOTween.To(crystal.transform, 0.5f,
			                              new TweenParms().Prop("position", path[0]).Ease(EaseType.EaseInCubic))
			                   );

			pathCrystal.Append(HOTween.To(crystal.transform, 0.5f,
			                              new TweenParms().Prop("position", path[1]).Ease(EaseType.EaseInCubic))
			                   );
			pathCrystal.Play();

			HOTween.To(crystal.transform, 2f,
			           new TweenParms().Loops(-1).Prop("rotation", new Vector3(0, 360, 0), true).Ease(EaseType.Linear).Delay(UnityEngine.Random.Range(0, 1.0f))
			           );

			GameUtils.DeSpawnItem(spawnPrefabCrystal.name, "ObjectsPool", crystal, 3.0f);

			yield return new WaitForSeconds(0.05f);
		}
	}

	void DropQuestItem()
	{
		// Drops at most one item per call: the first remaining item whose border is at or above
		// current health. With borders 70 and 30, one hit from 75 to 25 drops only item 0, and
		// item 1 comes on the next hit.
		for(int index = 0; index < questItemDropper.questItems.Length; index++)
		{
			if(questItemDropper.questItems[index] != null && healthMeterBoss.CurrentValue <= questItemDropper.damageBorders[index])
			{
				var basePosition = monster.transform.localPosition;
				
				GameObject questItem = Instantiate(questItemDropper.questItems[index]) as GameObject;
				questItem.transform.position = transform.TransformPoint(basePosition);

				// Timed destruction applies only to items that do not follow the player.
				if(questItemDropper.isDestroy && !questItemDropper.isFollow[index])
				{
					Destroy(questItem, questItemDropper.timeBeforeDestroy);
				}

				TweenParms parms = new TweenParms();
				parms.Prop("position", transform.TransformPoint(basePosition + Vector3.up * 6));
				parms.Ease(EaseType.EaseOutQuad);
				float time = 0.5f;
				HOTween.To(questItem.transform, time, parms);
				// After the 0.5 s rise, a following item chases the player. Any other item falls
				// to a lane chosen by CalculateTrackForQuestItem, 1.5 units above the road.
				StartCoroutine(GameUtils.Waiting(time, delegate
				{
					if(questItemDropper.isFollow[index])
					{
						StartCoroutine(MoveQuestItem(questItem));
					}
					else
					{
						int track = CalculateTrackForQuestItem();
						
						switch (track) 
						{
						case 0:
							basePosition = transform.TransformPoint(basePosition + Vector3.right * -widthRoad + Vector3.up * 1.5f);
							break;
						case 1:
							basePosition = transform.TransformPoint(basePosition + Vector3.up * 1.5f);
							break;
						case 2:
							basePosition = transform.TransformPoint(basePosition + Vector3.right * widthRoad + Vector3.up * 1.5f);
							break;
						}

						parms.Prop("position", basePosition);
						parms.Ease(EaseType.EaseInCubic);
						HOTween.To(questItem.transform, time, parms);
					}
				})
				);

				// Clearing the entry stops the same item from dropping again.
				questItemDropper.questItems[index] = null;
				return;
			}
		}
		
		return;
	}

    /// <summary>
    /// Range(0, 2) returns only 0 or 1. The loop retries until the lane differs from the player's,
    /// and returns on the first try when the player is in lane 2.
    /// </summary>
    int CalculateTrackForQuestItem()
    {
        int track = 0;

        while (true)
        {
            track = UnityEngine.Random.Range(0, 2);

            if (track != _player.Model.CurrentPlayerTrackOnRoadPart)
            {
                return track;
            }
        }
    }
	
	/// <summary>
	/// Moves the item at 12 units per second toward a point one unit above the player's horizontal
	/// pivot. The loop never ends on its own, and keeps running after the item is destroyed until
	/// StopAllCoroutines.
	/// </summary>
	public IEnumerator MoveQuestItem(GameObject questItem)
	{
		while(true)
		{
			if(questItem != null)
			{
				Vector3 direction 	= (_player.View.PivotHorizontal.position + Vector3.up - questItem.transform.position).normalized;
				questItem.transform.position += direction * Time.deltaTime * 12;
			}

			yield return new WaitForSeconds(0);
		}
	}

    /// <summary>
    /// Sets run or runBack to match the current orientation.
    /// </summary>
    void SetRunAnimationTrigger()
    {
        if (currentOrientation == MonsterOrientation.FORWARD)
        {
            monsterMecanim.SetTrigger("run");
            ResetSpeedMecanim();
        }

        if (currentOrientation == MonsterOrientation.BACK)
        {
            monsterMecanim.SetTrigger("runBack");
            ResetSpeedMecanim();
        }
    }

	#region battle process
	/// <summary>
	/// Switches from chase to battle: default gap, turn to face back, player out of chase and
	/// running, and ball and health bar visible. After _isBattle is set, OnTap accepts taps and
	/// CorrectDistance can slow the boss.
	/// </summary>
	public void BeginBattle()
	{
		_distanceCurrent						= distanceDefault;

		StartCoroutine(GameUtils.Waiting(0, delegate
		{
			StartCoroutine(TurnMonster(MonsterOrientation.BACK));
		}));     
		
		_player.View.Animator.TempAnimator.SetBool("isChase", false);
		
		_player.Run();

		AttackBallActivate(true);
		InterfaceActivate(true);

		_isBattle								= true;

		if(isTrainTap)
		{
			TrainTap();
		}
		else
		{
			StartCoroutine(ShowLableAttack());
		}
	}
	
	void AttackBallActivate(bool state)
	{	
		// ResetEnergy runs on both showing and hiding, so the ball always reappears empty.
		fireBall.gameObject.SetActive(state);
		fireBall.ResetEnergy();
	}
	
	void InterfaceActivate(bool state)
	{
		((Component)_hudController.View.BossHPFill.transform.parent.parent).gameObject.SetActive(state);
	}
	
	/// <summary>
	/// Stops the boss for good: movement and taps stop, the defeat is reported with the scene name
	/// and the HUD finishes the level.
	/// </summary>
	public void FinishPursuit()
	{
		_isBattleEnd			= true;
		_isPursuitStart 		= false;

        DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.BeatMonster(AppController.Instance.GetCurrentGameLevel().Scene.Name);
		_hudController.OnFinishLevel();
		// This also cancels pending GameUtils.Waiting delegates started here, such as the
		// defend-end one, so flags they would reset keep their current values.
		StopAllCoroutines();
		DeletedAllAttacks();

        if (pursuitView.CutSceneEnd != null)
        {
            pursuitView.CutSceneEnd.SetActive(true);
        }
        else
        {
            // With an end cut scene the death trigger is not set here.
            monsterMecanim.SetTrigger("death");
        }

        ResetSpeedMecanim();
        
        ((Component)_hudController.View.PanelInGame).gameObject.SetActive(false);
		((Component)_hudController.View.PanelGameTutorial.View.TipLabel).gameObject.SetActive(false);
        ((Component)_hudController.View.PanelGameTutorial.View.TipLabel).gameObject.SetActive(false);
	}

	void DeletedAllAttacks()
	{
		// Hides, but does not destroy, every active object tagged AttackItem, including pooled
		// ones still in flight.
		GameObject[] attackItems = GameObject.FindGameObjectsWithTag("AttackItem");

		for(int index = 0; index < attackItems.Length; index++)
		{
			if(attackItems[index] != null)
				attackItems[index].SetActive(false);
		}
	}

    IEnumerator ShowLableAttack()
    {
        // Shows the tip label with whatever text it already holds, pulses its scale between 0.1
        // and 1.4, then hides it after 1.5 s and stops the tween. ShowLableChase below does the
        // same.
        _hudController.View.PanelGameTutorial.View.TipLabel.gameObject.SetActive(true);
		
        _hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = Vector3.one * 0.1f;

		TweenParms parms										= new TweenParms();
		parms.Prop("localScale", Vector3.one * 1.4f);
		parms.Loops(-1, LoopType.Yoyo);
		parms.Ease(EaseType.EaseInOutQuad);
        HOTween.To(_hudController.View.PanelGameTutorial.View.TipLabel.transform, 1.0f, parms);

		yield return new WaitForSeconds(1.5f);

        _hudController.View.PanelGameTutorial.View.TipLabel.gameObject.SetActive(false);

        HOTween.Kill(_hudController.View.PanelGameTutorial.View.TipLabel.transform);
    }

    IEnumerator ShowLableChase()
    {
        _hudController.View.PanelGameTutorial.View.TipLabel.gameObject.SetActive(true);
        
        _hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = Vector3.one * 0.1f;

		TweenParms parms										= new TweenParms();
		parms.Prop("localScale", Vector3.one * 1.4f);
		parms.Loops(-1, LoopType.Yoyo);
		parms.Ease(EaseType.EaseInOutQuad);
        HOTween.To(_hudController.View.PanelGameTutorial.View.TipLabel.transform, 1.0f, parms);

		yield return new WaitForSeconds(1.5f);

        _hudController.View.PanelGameTutorial.View.TipLabel.gameObject.SetActive(false);

        HOTween.Kill(_hudController.View.PanelGameTutorial.View.TipLabel.transform);
    }
	
	private void TrainTap()
	{
		if(_lableTutorial != null && tutorialAnimationTap != null)
		{
            // Stops the easy loop so the monster does not attack while the player is learning to
            // tap.
            StopCoroutine("AttackEasy");

			// Text and the pulsing label appear only for the first two counted taps; the hand hint
			// appears every time.
			if(trainCountTap < 2)
			{
				_lableTutorial.text	= DonDestroyMonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey(tutorialText);
				_lableTutorial.gameObject.SetActive(true);
				
				TweenParms parms	= new TweenParms();
				parms.Prop("localScale", Vector3.one * 1.2f);
				parms.Loops(-1, LoopType.Yoyo);
				parms.Ease(EaseType.EaseInOutQuad);
                HOTween.To(_hudController.View.PanelGameTutorial.View.TipLabel.transform, 1.0f, parms);
			}

			tutorialAnimationTap.SetActive(true);
		}
	}

	private void TrainSwipe()
	{
		if(trainingSwipeInfo.Count <= 0)
		{
			return;
		}

        // Looks at the oldest recorded attack. While the player's passedTime is still below the
        // recorded value, a player in that lane is shown a slide: right for lanes 0 and 1, left
        // for lane 2.
        if (trainingSwipeInfo[0].passedTime > CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.passedTime)
		{
			if(trainingSwipeInfo[0].track == CommonFacade.Instance.View.PlayerController.Model.CurrentPlayerTrackOnRoadPart)
			{
				if(trainingSwipeInfo[0].track == 0 || trainingSwipeInfo[0].track == 1)
				{
					ShowTutorialAction("SlideRight");
				}
				else
				{
					ShowTutorialAction("SlideLeft");
				}
			}
			else
			{
                HideTutorialAction();
			}
		}
		else
		{
            // Once the player is past the recorded point, the prompt is hidden and the entry is
            // dropped. Polling stops when the queue is empty and recording has ended.
            HideTutorialAction();
			trainingSwipeInfo.RemoveAt(0);

            if (trainingSwipeInfo.Count == 0 && !isTrainSwipe)
            {
                StopCoroutine("CheckTutorialSwipeInfo");
            }
		}
	}

    private IEnumerator CheckTutorialSwipeInfo()
    {
        // Checks the queue every 0.3 s.
        while (true)
        {
            if (trainingSwipeInfo.Count > 0)
            {
                TrainSwipe();
            }

            yield return new WaitForSeconds(0.3f);
        }
    }
	#endregion

    private void PlaySoundGetDamage()
    {
        pursuitView.PursuitSoundBank.PlayDamagedSound();
    }

    private void PlaySoundMonsterAttack()
    {
        pursuitView.PursuitSoundBank.PlayAttackSoundSimple();
    }

    private void PlaySoundMonsterAttackMiddle()
    {
        pursuitView.PursuitSoundBank.PlayAttackSoundHard();
    }

    private void PlaySoundMonsterDefend()
    {
        pursuitView.PursuitSoundBank.PlayDefendSound();
    }

    private void PlaySoundPlayerAttack()
    {
        AudioSource audioSource = SoundManager.PlaySFX("Magic_shot", false);

        if(audioSource != null)
        {
            // A spatialBlend of 0 plays the shot as 2D sound, so it does not depend on where it
            // plays.
            audioSource.spatialBlend = 0;
        }
    }

    #region Variables
    /// <summary>
    /// Target gap that CorrectDistance compares the real gap against.
    /// </summary>
    public float CurrentDistance
    {
        get { return _distanceCurrent; }
        set { _distanceCurrent = value; }
    }

    public bool isBattle
    {
        get
        {
            return _isBattle;
        }
    }

    public bool isBattleEnd
    {
        get
        {
            return _isBattleEnd;
        }
    }

    //distance behind or at the player, default
    private float _distanceCurrent      = 7.0f;
	/// <summary>
	/// Set in Start from the first TrackDescription; the lateral offset for lanes 0 and 2.
	/// </summary>
	private float widthRoad;

	[SerializeField]
	private bool _isJump                = true;
   
	[SerializeField]
    private float _timeEnterFade        = 1;
	[SerializeField]
    private float _timeExitFade         = 1;

	private AttackHeavyTemplate _attackTemplate;

	private TapGesture _tapCurrent;

	/// <summary>
	/// Its arrays questItems, damageBorders and isFollow are read at the same index; dropped
	/// entries are set to null.
	/// </summary>
	public QuestItemDropper questItemDropper = new QuestItemDropper();

	private bool isQuestItemEmpty;
    #endregion


    private PursuitView             pursuitView;

    /// <summary>
    /// Added in Awake; Attacked lowers it and AttackAnimationExecuter reads it.
    /// </summary>
    private Meter                   healthMeterBoss;
    /// <summary>
    /// Projectile created by PrepareNextAttack and configured by PerformAttack.
    /// </summary>
    private PursuitPlayerAttack     nextAttack;
    /// <summary>
    /// Set to FORWARD in Start and changed only by TurnMonster; it chooses between the run and
    /// runBack triggers.
    /// </summary>
    private MonsterOrientation		currentOrientation;
	
    private bool                    _isPursuitStart;
	
	/// <summary>
	/// ObjectsPool, used to spawn crystals.
	/// </summary>
	private SpawnPool				spawnPool;
	private Transform				spawnPrefabCrystal;

	private BloomixQuest.UI.Game.CampaignHUDController _hudController;

    private BloomixQuest.Game.PlayerController _player;
}

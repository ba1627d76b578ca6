/*
 * A collectible crystal on the track, picked up by touching the player or pulled in by the magnet
 * bonus, then reported to weekly missions and to OnCrystalCollected with its price. It listens to
 * two static BonusController events. The magnet toggle starts or stops a per-frame distance check,
 * and the x2 toggle swaps the yellow and red models and sets the price to 5 or 1. When the
 * player's CrystalDropper comes within 10 units, MoveToPlayer lerps the mesh to it over
 * _magnetDuration of level time. Enable, disable and despawn reset the coroutines, their
 * launch-once markers and the dropped flag, so a pooled crystal starts fresh.
 */
using System;
using UnityEngine;
using System.Collections;
using PathologicalGames;
using CytaVan;
using CytaVan.Core;
using BloomixQuest.WeeklyMissions;

namespace BloomixQuest.Game
{
    public sealed class Crystal : SplineItem
    {
		/// <summary>
		/// Length of the magnet pull in level-clock seconds; MoveToPlayer shows a worked case.
		/// </summary>
		private const float _magnetDuration = 0.5f;
		private static int _pickedCount = 0;

		private bool _isMagnetBonusEnable;
		private bool _isPicked;
		/// <summary>
		/// Set for the wait given to WaitWhileDrop; while it is true the crystal can be neither
		/// touched nor pulled in.
		/// </summary>
		private bool isDroppped;

		/// <summary>
		/// Value reported through OnCrystalCollected; the x2 handler switches it between 1 and 5.
		/// </summary>
		[SerializeField] private int crystalPrice = 1;

		public static event Action<int> OnCrystalCollected;

		[SerializeField]
		private ParticleSystem effectOnCollide;

		[SerializeField]
		private ParticleSystem effectOnSpawn;

		[SerializeField]
		private Transform effectTransform;

        [SerializeField]
        private GameObject _yellowCrystal;
        [SerializeField]
        private GameObject _redCrystal;

        /// <summary>
        /// Resting local offset of the mesh, captured in Start so OnDisable and an interrupted pull
        /// can put the mesh back.
        /// </summary>
        private Vector3 _meshLocalPosition;

		/// <summary>
		/// Gates only the x2 handler and is cleared on disable and despawn; the pickup and magnet
		/// checks read isDroppped instead.
		/// </summary>
		private bool _isDropped = false;
        public bool isDropped 
        {
            get { return _isDropped; }
            set { _isDropped = value; }
        }

        private PlayerView playerView;
		private void Start()
		{
			_meshLocalPosition = _meshTransform.localPosition;
			// The static events hold a reference to this instance, so OnDestroy must remove both
			// handlers.
			BonusController.OnMagnetBonusOnOff += OnMagnetBonusOnOffHandler;
            BonusController.OnX2BonusOnOff += OnX2BonusOnOffHandler;
		}

		private void OnMagnetBonusOnOffHandler (bool state)
		{
			_isMagnetBonusEnable = state;
			// The flag is stored even while inactive, because coroutines cannot start on an
			// inactive object; OnEnable restarts the distance check from the current bonus.
			if(this == null || gameObject.activeInHierarchy == false || gameObject.activeSelf == false) return;
			if(_isMagnetBonusEnable)
			{
				// Coroutines are started and stopped by name so the string form of StopCoroutine
				// can find them; renaming either method breaks this.
				StartCoroutine("CheckMagnetDistance");
			}
			else
			{
				StopCoroutine("CheckMagnetDistance");
				StopCoroutine("MoveToPlayer");
				// Clearing both markers lets the coroutines run again the next time the bonus
				// turns on.
				launchOnceMarker_MoveToPlayer = false;
				launchOnceMarker_CheckMagnetDistance = false;
			}
		}
        public void OnX2BonusOnOffHandler(bool state)
        {
            // A dropped crystal keeps its current model and price.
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
                    MonoLog.LogError(MonoLog.Channel.Bonuses,
                        "Crystal::OnX2BonusOnOffHandler Error " + this.name + " : field red or yellow crystal not assigned.");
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
                    MonoLog.LogError(MonoLog.Channel.Bonuses,
                        "Crystal::OnX2BonusOnOffHandler Error " + this.name + " : field red or yellow crystal not assigned.");
                }
            }
        }

        private void OnSpawned()
        {
        }

        private void OnDespawned()
        {
            StopCoroutine("CheckMagnetDistance");
            StopCoroutine("MoveToPlayer");
            launchOnceMarker_MoveToPlayer = false;
            launchOnceMarker_CheckMagnetDistance = false;
            _isDropped = false;
        }

        private void OnDisable()
        {
            StopCoroutine("CheckMagnetDistance");
            StopCoroutine("MoveToPlayer");
            launchOnceMarker_MoveToPlayer = false;
            launchOnceMarker_CheckMagnetDistance = false;

			_meshTransform.localPosition = _meshLocalPosition;
            _isDropped = false;

            StopBaseTween();
        }

        private void OnEnable()
        {
            // Cached here and read by the magnet coroutines for the bonus state and the
            // CrystalDropper position.
            playerView = CommonFacade.Instance.View.PlayerController.View;
            ProceedOnPosition();
            StartBaseTween();

			// Catches up with a bonus that is already running, since its toggle event may have
			// fired while this crystal was inactive.
			if (playerView.BonusController.GetCurrentBonus() == BonusController.BonusType.Magnet)
			{
				_isMagnetBonusEnable = true;
				StartCoroutine("CheckMagnetDistance");
			}
			if (playerView.BonusController.GetCurrentBonus() == BonusController.BonusType.CrystalEnhancement)
			{
                OnX2BonusOnOffHandler(true);
            }
        }

		private bool launchOnceMarker_CheckMagnetDistance = false;
		private IEnumerator CheckMagnetDistance()
		{
			// Blocks a second concurrent run; the marker is cleared by the disable, despawn and
			// bonus-off paths.
			if (launchOnceMarker_CheckMagnetDistance)
			{
				MonoLog.LogError(MonoLog.Channel.Bonuses,"Crystal::CheckMagnetDistance Error try to luanch second time but it not allowed!");
				yield break;
			}
			else
			{
				launchOnceMarker_CheckMagnetDistance = true;
			}
			
			while(_isMagnetBonusEnable)
			{
				// Yielding first means the distance is checked from the next frame on.
				yield return null;
                if (Vector3.Distance(transform.position, playerView.CrystalDropper.transform.position) < 10f &&
                    !isDroppped)
                {
                    // Clearing the flag ends this loop and stops this crystal from starting
                    // another pull.
                    _isMagnetBonusEnable = false;

					// Start of the pull on the level clock, passed to MoveToPlayer as its time
					// argument.
					float minTime = (float)GameTimeUtility.Instance.GetClearLevelTime();
					StartCoroutine("MoveToPlayer", minTime);
					yield break;
				}
			}
			launchOnceMarker_CheckMagnetDistance = false;
		}

		private bool launchOnceMarker_MoveToPlayer = false;
		private IEnumerator MoveToPlayer(float time)
		{
            if (launchOnceMarker_MoveToPlayer)
            {
                MonoLog.LogError(MonoLog.Channel.Bonuses,
                    "Crystal::MoveToPlayer Error try to luanch second time but it not allowed!");
                yield break;
            }
            else
            {
                launchOnceMarker_MoveToPlayer = true;
            }
            
            StopBaseTween();
			Vector3 startPosition = _meshTransform.position;

            bool isExpired = false;
            float expired = 0f;
            BonusController.BonusType curBonus = playerView.BonusController.GetCurrentBonus();
			// The pull runs only while the magnet is still the current bonus; if the bonus ends
			// first, the loop exits with isExpired still false.
			while(playerView.BonusController.GetCurrentBonus() == BonusController.BonusType.Magnet)
			{
				float curTime = (float)GameTimeUtility.Instance.GetClearLevelTime();
				// Example: for a pull started at 10.0, at 10.25 expired is 0.25 and the mesh sits
				// halfway (0.25 / 0.5); at 10.5 or later the pull counts as done.
				if(time + _magnetDuration <= curTime)
				{
                    isExpired = true;
                    break;
				}

                expired = curTime - time;
				// The target is read every frame so the mesh follows the moving dropper.
				Vector3 tmpTargetPosition = playerView.CrystalDropper.transform.position;
				_meshTransform.position = Vector3.Lerp(startPosition, tmpTargetPosition, expired / _magnetDuration);

				yield return null;
			}

            // A finished pull counts as a pickup; an interrupted one leaves the crystal where the
            // mesh stopped.
            if (isExpired)
            {
                getPicked();
            }
            else
            {
				
                // Moves the root to the mesh's world position less its resting local offset, after
                // snapping the mesh back to that offset.
                Vector3 newPos = _meshTransform.position - _meshLocalPosition;
                _meshTransform.localPosition = _meshLocalPosition;
                transform.position = newPos;
            }
			launchOnceMarker_MoveToPlayer = false;
        }

        private void getPicked()
        {
            PlayEffectOnCollision();

            // Deactivating runs OnDisable, which stops the coroutines and the rotation tween.
            gameObject.SetActive(false);
            DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.CystalPickUp();
            if (OnCrystalCollected != null) OnCrystalCollected(crystalPrice);
        }

        protected override void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag.CompareTo(Constants.GameConstants.playerTag) != 0)
                return;
            if (isDroppped)
                return;
            // No pickup while the player is in a collision state.
            if (CommonFacade.Instance.View.PlayerController.Model.IsCollide)
                return;
            getPicked();


        }

        /// <summary>
        /// Marks the crystal as freshly dropped for waitSeconds, then clears the flag in the
        /// GameUtils.Waiting callback.
        /// </summary>
        public void WaitWhileDrop(float waitSeconds)
        {
            isDroppped = true;
            StartCoroutine(GameUtils.Waiting(waitSeconds, null, () =>
            {
                isDroppped = false;
            }));
        }


		public void PlayEffectOnCollision()
		{
			if (effectOnCollide != null) 
			{
				// Effects come from the "EffectsPool" pool and spawn at effectTransform when it is
				// set, otherwise at the crystal.
				var pool = PoolManager.Pools["EffectsPool"];

				var transformForEffect = transform;
				if (effectTransform != null)
					transformForEffect = effectTransform;

				pool.Spawn(effectOnCollide.transform, transformForEffect.position, transformForEffect.rotation);
			}
		}
		public void PlayEffectOnSpawn()
		{
			if (effectOnSpawn != null) 
			{
				var pool = PoolManager.Pools["EffectsPool"];

				var transformForEffect = transform;
				if (effectTransform != null)
					transformForEffect = effectTransform;

				pool.Spawn(effectOnSpawn.transform, transformForEffect.position, transformForEffect.rotation);
			}
        }

		private void OnDestroy()
		{
			BonusController.OnMagnetBonusOnOff -= OnMagnetBonusOnOffHandler;
		    BonusController.OnX2BonusOnOff -= OnX2BonusOnOffHandler;
        }
    }
}

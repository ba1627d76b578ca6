/*
 * A wall the player must break with a fireball. A hit from an object tagged "PuzzleFireBall" runs
 * DestroySuccess, which reports the solved puzzle to the HUD, plays the wall animation and lets
 * the player carry on at speed. A hit from the player runs DestroyFailed, which counts as a
 * collision, drops and deducts crystals and ends flight. In the tutorial, a failure keeps the wall
 * usable: the collider stays on, the animation is reset to its first frame, and the cleanup that
 * ends the puzzle is skipped.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.Constants;

namespace BloomixQuest.Game
{
    public class PuzzleWall : MonoBehaviour
    {
        [SerializeField]
        private bool _isDestroyAfterCollide = true;
        [SerializeField]
        private float _timeBeforeDestroy = 5.0f;

        public int numberDropCrystal = 1;
        private PlayerController _player;

		public Transform particleSpawnPoint;
		public Transform particleDestroySuccess;
		public Transform particleDestroyFailed;

		public GameObject wallModel;

        /// <summary>
        /// Looked up only once, the first time the wall is enabled, with FindObjectOfType.
        /// </summary>
        private GameController _gameController;
        public System.Action actionForTutorial;

        private void OnEnable()
        {
            if (_gameController == null)
                _gameController = FindObjectOfType<GameController>();

            //I do not know why but need get instance in OnEnable. (Do not work in Start())
			_player = CommonFacade.Instance.View.PlayerController;
        }

        private void OnTriggerEnter(Collider other) {

            if (other.gameObject.tag.CompareTo(Constants.GameConstants.playerTag) == 0)
			{
                DestroyFailed();
                return;
            }
            if (other.gameObject.tag.CompareTo("PuzzleFireBall") == 0)
			{
                DestroySuccess();
                // Asks the fireball to remove itself by message, so the receiver needs a
                // DestroySelf method.
                other.gameObject.SendMessage("DestroySelf");
                return;
            }
        }

        private void DestroySuccess()
        {
            // Disabling the collider stops further triggers from this wall.
            GetComponent<Collider>().enabled = false;
            var crystalSound = SoundManager.PlaySFX("Crystal_burst_04");
            // A spatialBlend of 0 plays the sound as 2D, not positioned in the world.
            if (crystalSound != null)
                crystalSound.spatialBlend = 0;

            _gameController.View.CampaignHUDController.FlightBarPause(false);
            _gameController.View.CampaignHUDController.OnPuzzleCallBack(true);
            var destroyEffect = Instantiate<Transform>(particleDestroySuccess);
            destroyEffect.position = particleSpawnPoint.position;

            wallModel.GetComponent<Animation>().Play("Default Take");
            // Destruction waits for the animation's length plus _timeBeforeDestroy; with the
            // default 5 and a 2-second clip, the wall goes 7 seconds after the hit.
            if (_isDestroyAfterCollide == true)
                StartCoroutine(GameUtils.Waiting(wallModel.GetComponent<Animation>()["Default Take"].length, () => DestroyDelay(_timeBeforeDestroy)));

            // Swiping is unblocked one second after the success.
            StartCoroutine(GameUtils.Waiting(1f, () => {
                CommonFacade.Instance.View.InputController.SwipeBlocked = false;
            }));

            _player.Model.IsPuzzleMode = false;
            // In flight the player is nudged up and sped up toward 13.5 before landing resumes.
            if (_player.Model.IsFlight)
            {

                _player.MoveUp(0.1f);
                _player.View.PlayerSplineAnimator.IncreaseSpeed(13.5f, 0.3f);
                _player.PausePlayerLanding(false);
            }

			// Speed is then brought back toward the initial player speed.
			CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.
                IncreaseSpeed(PlayerParams.PLAYER_INITIAL_SPEED, 0.2f);
        }

        private void DestroyFailed()
        {
            // In the tutorial the collider stays on, so the wall can be hit again.
            if (!TutorialManager.IsTutorial)
                GetComponent<Collider>().enabled = false;
            var crystalSound = SoundManager.PlaySFX("Crystal_burst_04");
            if (crystalSound != null)
                crystalSound.spatialBlend = 0;


            if (!TutorialManager.IsTutorial)
                _gameController.View.CampaignHUDController.View.FlightBar.transform.parent.transform.parent.gameObject.SetActive(true);

			_gameController.View.CampaignHUDController.OnPuzzleCallBack(false);

            var failedEffect = Instantiate<Transform>(particleDestroyFailed);
            failedEffect.position = particleSpawnPoint.position;
            CommonFacade.Instance.View.PlayerController.OnCollide();
            if (!TutorialManager.IsTutorial)
            {
                // Example: a punishment of 20 drops 15 crystals after clamping to 0..15, while the
                // HUD deduction uses the unclamped 20; an active Shield bonus is deactivated
                // instead of deducting.
                var panishment = _gameController.GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
                _player.DropCrystals(Mathf.Clamp(panishment, 0, 15));
                if (CommonFacade.Instance.View.PlayerController.View.BonusController.GetCurrentBonus() ==
                    BonusController.BonusType.Shield)
                {
                    CommonFacade.Instance.View.PlayerController.View.BonusController.DeactivateActiveBonus();
                }
                else
                {
                    _gameController.View.CampaignHUDController.DeductCrystals(panishment);
                }
            }
            else
            {
				DonDestroyMonoSingleton<TutorialManager>.Instance.OnCollide();

            }

            wallModel.GetComponent<Animation>().Play("Default Take");

            // Rewind, Sample and Stop put the wall back at the animation's first frame so it looks
            // unbroken.
            if (TutorialManager.IsTutorial)
            {
                wallModel.GetComponentInChildren<Animation>().Rewind();
                wallModel.GetComponentInChildren<Animation>().Sample();
                wallModel.GetComponentInChildren<Animation>().Stop();
            }


            if (_isDestroyAfterCollide == true && !TutorialManager.IsTutorial)
                StartCoroutine(GameUtils.Waiting(wallModel.GetComponent<Animation>()["Default Take"].length, () => DestroyDelay(_timeBeforeDestroy)));



            // The tutorial returns here, skipping the delayed hide, swipe unblocking and flight
            // handling.
            if (TutorialManager.IsTutorial)
            {
                return;
            }
            // Hides the wall five seconds after the animation ends.
            StartCoroutine(GameUtils.Waiting(wallModel.GetComponent<Animation>()["Default Take"].length + 5f, () => {
                gameObject.SetActive(false);
            }));

            CommonFacade.Instance.View.InputController.SwipeBlocked = false;
            _player.Model.IsPuzzleMode = false;
            // A failure in flight moves the player down and breaks the flight on the HUD.
            if (_player.Model.IsFlight)
            {
                _player.MoveDown(0.1f);
                _player.PausePlayerLanding(false);
                _gameController.View.CampaignHUDController.BreakFlight();
            }
        }

		public void OnAnimationStart()
		{
            // Passing true includes inactive children.
            var destroyEffects = transform.GetComponentsInChildren<DestroyEffect>(true);
            foreach (var effect in destroyEffects)
                effect.enabled = true;
        }

        private void DestroyDelay(float timeDelay)
        {
            // Unity destroys the object after timeDelay seconds.
            Destroy(gameObject, timeDelay);
        }
    }
}

/*
 * Resolves a puzzle wall hit: a fireball breaking it is a success, and the player running into it
 * is a failure. Both paths report the result through OnPuzzleCallBack, spawn particles, and,
 * outside tutorials, play the wall's break animation and schedule its destruction. Failure outside
 * tutorials also costs crystals and ends flight, while in tutorials it only notifies the tutorial
 * manager and actionForTutorial.
 */
using UnityEngine;
using CytaVan.Core;

namespace CytaVan
{
	public class PuzzleWall : MonoBehaviour
	{
	
		public Transform particleSpawnPoint;
		public Transform particleDestroySuccess;
		public Transform particleDestroyFailed;

		public GameObject wallModel;

		public int numberDropCrystal = 1;

		[SerializeField]
		private bool
			_isDestroyAfterCollide = true;

		[SerializeField]
		private float
			_timeBeforeDestroy = 5.0f;

		public System.Action actionForTutorial;

		PlayerController _player;

		void OnEnable ()
		{
			this._player = CommonFacade.Instance.View.PlayerController;
		}

		void OnTriggerEnter (Collider other)
		{
			if (other.gameObject.tag.CompareTo (GameConstants.playerTag) == 0) {
				DestroyFailed ();
			} else if (other.gameObject.tag.CompareTo ("PuzzleFireBall") == 0) {
				DestroySuccess ();
				// The fireball is asked to remove itself through SendMessage.
				other.gameObject.SendMessage ("DestroySelf");
			}
		}
		
		void DestroySuccess ()
		{
			// Disabling the collider makes a successful hit resolve only once.
			this.GetComponent <Collider> ().enabled = false;
            SoundManager.PlaySFX("Crystal_burst_04", loop: false);

			GameFacade.Instance.Controller.FlightBarPause (false);
			GameFacade.Instance.Controller.OnPuzzleCallBack (true);

			Transform transform = Instantiate (this.particleDestroySuccess) as Transform;
			transform.position = this.particleSpawnPoint.position;

			this.wallModel.GetComponent<Animation> ().Play ("Default Take");

			// If was tutorial no wall destroy.
			if (this._isDestroyAfterCollide && !LevelSettings.Instance.isTutorial) {
				// Destroys the wall _timeBeforeDestroy seconds after the break animation finishes,
				// which is 5 s by default.
				StartCoroutine (GameUtils.Waiting (this.wallModel.GetComponent<Animation> () ["Default Take"].length, delegate {
					this.DestroyDelay (this._timeBeforeDestroy);
				}));
			}

			StartCoroutine (GameUtils.Waiting (1.0f, delegate {
				CommonFacade.Instance.View.InputController.SwipeBlocked = false;
			}));

			this._player.Model.IsPuzzleMode = false;

			// A flying player gets a short lift and a boost to 1.5 times the initial speed, and
			// landing is resumed.
			if (this._player.Model.IsFlight) {
				this._player.MoveUp (0.1f);
				this._player.View.PlayerSplineAnimator.IncreaseSpeed (LevelSettings.Instance.PLAYER_INITIAL_SPEED * 1.5f, 0.3f, null, null);
				this._player.PausePlayerLanding (false);	
			}

			CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.IncreaseSpeed (LevelSettings.Instance.PLAYER_INITIAL_SPEED, 0.2f, null, null);
		}
		


		void DestroyFailed ()
		{
			// In tutorials the collider stays on, so the player can hit the wall again.
			if (!LevelSettings.Instance.isTutorial) {
				this.GetComponent<Collider> ().enabled = false;
			}
			AudioSource audioSource = SoundManager.PlaySFX("Crystal_burst_04", loop: false);
			if (audioSource != null) {
				// A spatialBlend of 0 plays the crash sound as 2D, independent of distance.
				audioSource.spatialBlend = 0f;
			}

			if (!LevelSettings.Instance.isTutorial) {
				GameFacade.Instance.View.HUDView.FlightBar.transform.parent.transform.parent.gameObject.SetActive (true);
			}

			GameFacade.Instance.Controller.OnPuzzleCallBack (false);
			Transform transform = Instantiate (this.particleDestroyFailed) as Transform;
			transform.position = particleSpawnPoint.position;
			CommonFacade.Instance.View.PlayerController.OnCollide ();
			
			if (!LevelSettings.Instance.isTutorial) {
				int passPunishment = LevelSettings.Instance
					.GetPanishmentByCrashNumber (CommonFacade.Instance.Controller.ObstaclesCrashCount);
				// Drop crystals.
				this._player.DropCrystals (Mathf.Clamp ((int)passPunishment, 0, 15));

				if (CommonFacade.Instance.View.PlayerController.View.BonusController.GetCurrentBonus () == BonusController.BonusType.Shield) {
					CommonFacade.Instance.View.PlayerController.View.BonusController.DeactivateActiveBonus ();
				}
				else {
					GameFacade.Instance.Controller.DeductCrystals (passPunishment);
				}
			}
			else {
				MonoSingleton<TutorialManager>.Instance.OnCollide ();
				if (this.actionForTutorial != null) {
					this.actionForTutorial.Invoke ();
				}
			}

			if (!LevelSettings.Instance.isTutorial) {
				this.wallModel.GetComponent<Animation> ().Play ("Default Take");
			}


			if (this._isDestroyAfterCollide && !LevelSettings.Instance.isTutorial) {
				StartCoroutine (GameUtils.Waiting (this.wallModel.GetComponent<Animation> () ["Default Take"].length, delegate{
					this.DestroyDelay (this._timeBeforeDestroy);
				}));
			}

			// Tutorials stop here, leaving the wall active and the swipe block and puzzle mode as
			// they were.
			if (LevelSettings.Instance.isTutorial) {
				return;
			}

			// Hides the wall 5 s after the animation, even when _isDestroyAfterCollide is off.
			StartCoroutine (GameUtils.Waiting (this.wallModel.GetComponent<Animation> () ["Default Take"].length + 5f, delegate {
				this.gameObject.SetActive (false);
			}));

			CommonFacade.Instance.View.InputController.SwipeBlocked = false;

			this._player.Model.IsPuzzleMode = false;

			// A failed hit in flight moves the player down and ends the flight.
			if (this._player.Model.IsFlight) {
				this._player.MoveDown (0.1f);
				this._player.PausePlayerLanding (false);
				GameFacade.Instance.Controller.BreakFlight ();
			}
		}

		/// <summary>
		/// Turns on every DestroyEffect below the wall, including those on inactive children.
		/// </summary>
		public void OnAnimationStart ()
		{
			DestroyEffect[] particles = transform.GetComponentsInChildren<DestroyEffect> (true);
			
			foreach (DestroyEffect particle in particles) {
				particle.enabled = true;
			}
		}

		void DestroyDelay (float timeDelay)
		{
			Destroy (this.gameObject, timeDelay);
		}
	}
}

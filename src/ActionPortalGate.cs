/*
 * Sends the player through a portal. When triggered, it stops the player, plays the fall-in and a
 * sound, and blocks swipes and the flight bar HUD. After a short delay it hides the player and
 * runs them backwards along the spline for distance / speed seconds, then drops them out under
 * _portalOut and resumes the run. The sequence is a chain of nested GameUtils.Waiting coroutines
 * on this component. The IAction components in actionObjects are fired in the same call.
 */
using CytaVan;
using CytaVan.Core;
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class ActionPortalGate : MonoBehaviour, IAction
{
	public float distance;
	public float speed;
	[SerializeField] private GameObject _portalOut;

	[SerializeField] public Component[] actionObjects;
	private bool isActivated = false;
	PlayerController playerController;

	void OnEnable()
	{
		playerController = CommonFacade.Instance.View.PlayerController;
	}
	
	#region IAction implementation

    /// <summary>
    /// Ignored while the player is flying or invulnerable. It is also ignored during the timer
    /// window after a previous trigger, because isActivated is cleared only in the TweenTimer
    /// callback.
    /// </summary>
    public void ActionLogic()
	{
		if (playerController.Model.IsFlight || playerController.Model.IsInvulnerable || isActivated)
			return;

		isActivated = true;
		HOTweenUtility.TweenTimer(0.5f, 1, ()=> {
			isActivated = false;
		});

		GameFacade.Instance.View.HUDView.FlightBar.transform.parent.transform.parent.gameObject.SetActive(false);

		// block swipe
		CommonFacade.Instance.View.InputController.SwipeBlocked = true;

		// This is the reverse travel time. For example, distance 20 and speed 10 give 2 seconds
		// backwards, with _portalOut shown at 1.8 seconds.
		float backTime = distance / speed;

		playerController.View.PlayerSplineAnimator.Speed = 0;

		playerController.FallToPortal();

		var src = SoundManager.PlaySFX("Portal", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		if (src != null)
			src.spatialBlend = 0f;

		StartCoroutine
		(
			GameUtils.Waiting(0.3f,()=>
	          {
				playerController.View.Builder.TurnRenderer(false);
				
	          	if(playerController.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
					playerController.View.Builder.EShield.SetActive(false);

				playerController.View.PlayerSplineAnimator.Speed = speed * -1;
				StartCoroutine(GameUtils.Waiting(backTime * 0.9f, () => { _portalOut.SetActive(true); }));
				StartCoroutine(GameUtils.Waiting(backTime, () => {
					playerController.View.PlayerSplineAnimator.Speed = 0;
					// The pivot starts four units up and eases back to zero over one second, so
					// the player seems to drop out of the portal.
					playerController.View.PivotVertical.transform.localPosition = Vector3.up * 4;

					HOTween.To(playerController.View.PivotVertical.transform, 1.0f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutExpo));
					playerController.View.Builder.TurnRenderer(true);

		          	if(playerController.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
						playerController.View.Builder.EShield.SetActive(true);

		          	playerController.OutOfPortal();
					// Control and the flight bar return one second after the exit, and the exit
					// portal stays visible for two more seconds.
					StartCoroutine(GameUtils.Waiting(1f, () => { 
						StartCoroutine(GameUtils.Waiting(2f, () => { _portalOut.SetActive(false); }));
						playerController.Run();
						CommonFacade.Instance.View.InputController.SwipeBlocked = false;
						if (!LevelSettings.Instance.isTutorial)
						{
							GameFacade.Instance.View.HUDView.FlightBar.transform.parent.transform.parent.gameObject
								.SetActive(true);
						}
					}));
		        }));
          })
		);

       
		// These chained actions run now, not after the portal sequence. Elements that are not
		// IAction are skipped without a message, and null ones are logged.
		if (actionObjects.Length > 0)
		{
			for (int i = 0; i < actionObjects.Length; i++)
			{
				if (actionObjects[i] != null)
				{
					IAction action = actionObjects[i] as IAction;
					if (action != null)
						action.ActionLogic();

				}
				else
				{
					MonoLog.LogError(MonoLog.Channel.Core, "ActionPortalGate::ActionLogic Error actionObjects with index " + i + "is NULL." + " GameObject " + gameObject.name + " " + gameObject.GetInstanceID());
				}
			}
		}
    }
	
	#endregion
}

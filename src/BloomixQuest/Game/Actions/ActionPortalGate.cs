/*
 * Sends the player through a portal. An accepted hit hides the flight bar, blocks swipes, stops
 * the player on its spline, starts the fall and plays the portal sound. A chain of coroutines then
 * hides the player and moves it along the spline at negative speed for distance/speed seconds. It
 * shows the exit portal just before arrival, drops the player back into view and restores running,
 * input and HUD a second later. The IAction components in actionObjects run straight away, not at
 * the end of the sequence.
 */
using CytaVan;
using BloomixQuest.App;
using UnityEngine;
using Holoville.HOTween;
namespace BloomixQuest.Game.Actions
{
	public class ActionPortalGate : MonoBehaviour, IAction
	{
		/// <summary>
		/// Blocks re-entry while set; the timer callback started in ActionLogic clears it again.
		/// </summary>
		private bool isActivated;

		private PlayerController playerController;
        private BloomixQuest.UI.Game.CampaignHUDController _hudController;
        public float distance;
		public float speed;
        
		[SerializeField] 
		private GameObject _portalOut;
		[SerializeField]
		public Component[] actionObjects;

        /// <summary>
        /// The HUD is looked up once, but the player controller is fetched again on every enable.
        /// </summary>
        void OnEnable()
        {
            if (_hudController == null)
            {
                _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
            }
            playerController = CommonFacade.Instance.View.PlayerController;
        }
        
        public void ActionLogic()
		{
            // No portal while flying, while invulnerable, or while a previous activation is still
            // guarded.
            if (playerController.Model.IsFlight || playerController.Model.IsInvulnerable || isActivated)
                return;
            isActivated = true;
            HOTweenUtility.TweenTimer(0.5f, 1, () =>
            {
                isActivated = false;
            });

            _hudController.View.FlightBar.transform.parent.transform.parent.gameObject.SetActive(false);
            CommonFacade.Instance.View.InputController.SwipeBlocked = true;
            // Seconds of reverse travel, e.g. distance 20 and speed 10 give 2; a speed of 0 makes
            // this infinite.
            float backTime = distance / speed;

            playerController.View.PlayerSplineAnimator.Speed = 0f;
            playerController.FallToPortal();
            AudioSource portalAudio = SoundManager.PlaySFX("Portal"); 
            if (portalAudio != null)
            {
                portalAudio.spatialBlend = 0f;
            }
            // After 0.3 s the player, and its shield effect when shield is the current bonus, is
            // hidden before moving backwards along the spline.
            StartCoroutine(GameUtils.Waiting(0.3f, delegate ()
            {
                playerController.View.Builder.TurnRenderer(false);

                if (playerController.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
                {
                    playerController.View.Builder.EShield.SetActive(false);
                }

                playerController.View.PlayerSplineAnimator.Speed = speed*-1f;
                // The exit portal appears at 90% of the travel time, e.g. at 1.8 s of 2 s, so it
                // is visible before the player reaches it.
                StartCoroutine(GameUtils.Waiting(backTime * 0.9f, delegate ()
                {
                    _portalOut.SetActive(true);
                }));
                StartCoroutine(GameUtils.Waiting(backTime, delegate ()
                {
                    playerController.View.PlayerSplineAnimator.Speed = 0f;
					// The player reappears 4 units above its pivot rest position and eases down to
					// zero over 1 s.
					playerController.View.PivotVertical.transform.localPosition = Vector3.up * 4f;
					HOTween.To(playerController.View.PivotVertical.transform, 1f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutExpo));

                    playerController.View.Builder.TurnRenderer(true);

                    if (playerController.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
                    {
                        playerController.View.Builder.EShield.SetActive(true);
                    }

                    playerController.OutOfPortal();
                    // Running, swipes and the flight bar return 1 s after exit; the exit portal is
                    // hidden 2 s after that.
                    StartCoroutine(GameUtils.Waiting(1f, delegate ()
                    {
                        StartCoroutine(GameUtils.Waiting(2f, delegate ()
                        {
                            _portalOut.SetActive(false);
                        }));

                        playerController.Run();
                        CommonFacade.Instance.View.InputController.SwipeBlocked = false;
                        _hudController.View.FlightBar.transform.parent.transform.parent.gameObject.SetActive(true);
                    }));
                }));
            }));


            // Null slots are logged and skipped; components that are not IAction are ignored.
            if (actionObjects.Length > 0)
            {
                for (int i = 0; i < actionObjects.Length; i++)
                {
                    if (actionObjects[i] != null)
                    {
                        IAction action = actionObjects[i] as IAction;
                        if (action != null)
                        {
                            action.ActionLogic();
                        }
                    }
                    else
                    {
                        MonoLog.LogError(MonoLog.Channel.Core, "ActionPortalGate::ActionLogic Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());
                    }
                }
            }
        }
	}
}

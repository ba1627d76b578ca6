/*
 * On player entry, fires the configured camera Animator trigger, then "run" if the player runs,
 * otherwise "fly" if flying.
 */
using BloomixQuest.Constants;
using UnityEngine;

public class TriggerCameraRotate : MonoBehaviour
{
	public string animationInCameraName = string.Empty;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag.CompareTo(GameConstants.playerTag) == 0) {
			Animator animator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;

			// Sets the configured animation trigger before picking the run or fly trigger.
			animator.SetTrigger(animationInCameraName);
			
			// Run is checked first, so if both flags are set only "run" fires.
			if(CommonFacade.Instance.View.PlayerController.Model.IsRun) {
				animator.SetTrigger("run");
			} else if(CommonFacade.Instance.View.PlayerController.Model.IsFlight) {
				animator.SetTrigger("fly");
			}
		}
	}
}

/*
 * On a tap whose raycast hit lies within 25 units, fires tapAction and then each IAction in
 * actionObjects. isAlreadyActivated blocks further taps until OnEnable clears it and re-enables
 * the collider.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TappedObject : MonoBehaviour
{
	public Component[] actionObjects;
	public bool isAlreadyActivated;

	public System.Action tapAction;
	
	void OnEnable()
	{
		GetComponent<Collider>().enabled = true;
		isAlreadyActivated = false;
	}
	
	void OnTap(TapGesture e)
	{
		if(isAlreadyActivated) {
			return;
		}

		ScreenRaycastData raycastData = e.Raycast;

		if(raycastData.Hit3D.distance > 25f) {
			return;
		}

		if(tapAction != null) {
			tapAction();
		}
		
		isAlreadyActivated = true;
		
		if(actionObjects.Length > 0) {
			for(int i = 0; i < actionObjects.Length; i++) {
				IAction action = actionObjects[i] as IAction;
				if(action != null) {
					action.ActionLogic();
				}
			}
		}
	}
}

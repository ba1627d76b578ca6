/*
 * Forces its collider into trigger mode. Each time the player enters, it calls triggedAction, sets
 * isAlreadyActivated, and runs ActionLogic on every IAction in actionObjects, logging a warning
 * for null slots. isAlreadyActivated is not read here, so the trigger fires on every entry.
 */
using BloomixQuest.Constants;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerObject : MonoBehaviour
{
	public Component[] actionObjects;
	public bool isAlreadyActivated;
	public System.Action triggedAction;

	void Start()
	{
		Collider boxCollider = GetComponent<Collider>();
		boxCollider.isTrigger = true;		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0) {
			return;
		}

		if(triggedAction != null) {
			triggedAction();
		}
		
		isAlreadyActivated = true;
		
		if(actionObjects.Length > 0) {
			for(int i = 0; i < actionObjects.Length; i++) {
				if(actionObjects[i] != null) {
					IAction action = actionObjects[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				} else {
					MonoLog.LogWarning(MonoLog.Channel.All, "TriggerObject::OnTriggerEnter Warning actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}
	}
}

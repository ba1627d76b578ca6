/*
 * Enables or disables objectsArray, either when the player enters or through IAction.ActionLogic.
 */
using BloomixQuest.Constants;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerSetActive : MonoBehaviour, IAction
{
	[SerializeField]
	private bool workOnlyOneTime = true;
	
	public TriggerAction triggerAction;
	public GameObject[] objectsArray;
	public bool peekOnlyOne = false;
	private int worksCounter = 0;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0) {
			return;
		}
		
		ActionLogic();
	}
	
	public void ActionLogic()
	{
		// The counter rises before the empty-array check, so a one-time trigger is spent even when
		// it has nothing to toggle.
		if(workOnlyOneTime) {
			if(worksCounter > 0) {
				return;
			}
			worksCounter++;
		}

		if(objectsArray.Length == 0) {
			return;
		}

		if(triggerAction == TriggerAction.Enable) {
			if(objectsArray != null) {
				if(!peekOnlyOne) {
					for(int i = 0; i < objectsArray.Length; i++) {
						if(objectsArray[i] != null) {
							// Range gives 0..1023, and 342 of those values are multiples of 3, so
							// each object has about a one-in-three chance.
							int frequency = UnityEngine.Random.Range(0, 1024);
							if(frequency % 3 == 0) {
								objectsArray[i].SetActive(true);
							}
						}
					}	
				}
				else {
					// Range excludes its upper bound, so index is already in 0..Length-1. A null
					// entry picked here enables nothing.
					int index = UnityEngine.Random.Range(0, objectsArray.Length);
					index = Mathf.Clamp(index, 0, objectsArray.Length - 1);
					if(objectsArray[index] != null) {
						objectsArray[index].SetActive(true);
					}
				}
			}
		}
		else {
			// Any triggerAction other than Enable disables every non-null object.
			if(objectsArray != null) {
				for(int i = 0; i < objectsArray.Length; i++) {
					if(objectsArray[i] != null) {
						objectsArray[i].SetActive(false);
					}
				}
			}
		}
	}
}

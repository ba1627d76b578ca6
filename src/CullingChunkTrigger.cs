/*
 * When the player enters, every non-null object in objectsToEnable is activated, then every one in
 * objectsToDisable is deactivated, so an object in both arrays ends up inactive.
 */
using BloomixQuest.Constants;
using UnityEngine;

public class CullingChunkTrigger : MonoBehaviour
{
	public GameObject[] objectsToEnable;
	public GameObject[] objectsToDisable;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject != null && other.gameObject.tag.CompareTo(GameConstants.playerTag) == 0) {
			for(int i = 0; i < objectsToEnable.Length; i++) {
				if(objectsToEnable[i] != null) {
					objectsToEnable[i].SetActive(true);
				}
			}

			for(int i = 0; i < objectsToDisable.Length; i++) {
				if(objectsToDisable[i] != null) {
					objectsToDisable[i].SetActive(false);
				}
			}
		}
	}
}

/*
 * Hides each hoMove monster at Start. When the player enters while not flying, StartRun gives each
 * monster its "run" clip for both idle and walk, activates it, and starts it along its
 * pathContainer. StartRun is public and can be called directly.
 */
using BloomixQuest.Constants;
using UnityEngine;

public class TriggerAraknokulosRunner : MonoBehaviour
{
	public hoMove[] monster;
	
	void Start()
	{
		for(int i = 0; i < monster.Length; i++) {
			monster[i].gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0
			|| CommonFacade.Instance.View.PlayerController.Model.IsFlight) {
			return;
		}

		StartRun();
	}
	
	public void StartRun()
	{
		for(int i = 0; i < monster.Length; i++) {
			monster[i].anim = monster[i].GetComponent<Animation>();
			monster[i].idleAnim = monster[i].GetComponent<Animation>()["run"].clip;
			monster[i].walkAnim = monster[i].GetComponent<Animation>()["run"].clip;
			monster[i].gameObject.SetActive(true);
			monster[i].SetPath(monster[i].pathContainer);
		}			
	}	
}

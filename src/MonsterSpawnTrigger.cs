/*
 * Calls ShowMonster on the assigned monster whenever a player-tagged collider enters.
 */
using BloomixQuest.Constants;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class MonsterSpawnTrigger : MonoBehaviour
{
	public MonsterAI monster;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag.CompareTo(GameConstants.playerTag) == 0) {
			monster.ShowMonster();
		}	
	}
}

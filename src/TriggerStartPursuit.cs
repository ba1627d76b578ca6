/*
 * Starts the pursuit monster's run each time an object tagged as the player enters this trigger.
 */
using UnityEngine;

public class TriggerStartPursuit : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
            return;
        GameFacade.Instance.View.PursuitMonster.StartRun();
    }
}

/*
 * Begins the pursuit battle the first time an object tagged as the player enters this trigger;
 * later entries do nothing.
 */
using UnityEngine;
using CytaVan.Core;

public class TriggerStartPursuitBattle : MonoBehaviour
{
    private bool _isVisited;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
            return;

        if (!_isVisited)
        {
            GameFacade.Instance.View.PursuitMonster.BeginBattle();
            _isVisited = true;
        }
    }
}

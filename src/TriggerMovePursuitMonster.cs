/*
 * When an object tagged as the pursuit monster enters this trigger, moves the monster's transform
 * over 0.5 s to x 0 for the centre lane or 1.25 units to the left or right.
 */
using UnityEngine;
using CytaVan;

public class TriggerMovePursuitMonster : MonoBehaviour
{
    public enum Track
    {
        CENTER, LEFT, RIGHT
    }

    public Track targetTrack;
    private Vector3 targetPosition;
    /// <summary>
    /// Lane spacing used for LEFT and RIGHT.
    /// </summary>
    private float offset = 1.25f;
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.CompareTo(GameConstants.pursuitMonster) != 0)
            return;
        switch(targetTrack)
        {
            case Track.CENTER:
                targetPosition = Vector3.zero;
                break;
            case Track.RIGHT:
                targetPosition = Vector3.zero + Vector3.right * offset;
                break;
            case Track.LEFT:
                targetPosition = Vector3.zero + Vector3.left * offset;
                break;
        }
        StartCoroutine(GameUtils.MoveObjectToPosition(GameFacade.Instance.View.PursuitMonster.monster.transform,
                        0.5f, targetPosition));
    }
}

/*
 * Instantiates a prefab spawnTime seconds after the action fires. It uses the custom spawn point
 * if one is set and this object's position otherwise, and gives the prefab the player's current
 * rotation.
 */
using UnityEngine;

public class ActionSpawnObject : MonoBehaviour, IAction
{
    public GameObject spawnedObject;
    
    public float spawnTime;

    // custom spawnPosition
    public Transform spawnPosition;

    public void ActionLogic()
    {
        // Invoke looks the method up by its name string, so renaming SpawnAction silently stops
        // the spawn.
        base.Invoke("SpawnAction", this.spawnTime);
    }

    private void SpawnAction()
    {
        // currentPosition
        Transform currentPosition = this.transform;

        // custom position
        if (this.spawnPosition != null)
        {
            currentPosition = this.spawnPosition;
        }

        if (this.spawnedObject != null)
        {
            Object.Instantiate(this.spawnedObject, currentPosition.position , CommonFacade.Instance.View.PlayerController.transform.rotation);
        }
        else
        {
            MonoLog.LogError(MonoLog.Channel.Bonuses, "ActionSpawnObject::SpawnAction error while spawn. Object ID "+this.gameObject.GetInstanceID());
        }
    }
}

/*
 * Spawns the next endless-runner chunk at a serialized transform, passing the inspector-set
 * connection trigger to the endless runner singleton.
 */
using BloomixQuest.Game.Triggers;
using UnityEngine;

namespace CytaVan
{
    /// <summary>
    /// Spawn new endless chunk
    /// </summary>
    public class ActionSpawnEndlessChunk : MonoBehaviour, IAction
    {
        [SerializeField]
        private Transform transformNextChunk;
        [SerializeField]        
        private ConnectionChunksTrigger connectionChunk;

        public void ActionLogic()
        {
            EndlessRunnerBehaviour.Instance().SpawnChunk(transformNextChunk, connectionChunk);
        }
    }
}

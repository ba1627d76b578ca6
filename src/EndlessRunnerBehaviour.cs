/*
 * Keeps a single reachable instance that spawns random track chunks from the "EndlessPool" pool at
 * a given position, links each new chunk to the trigger that asked for it, and registers it with
 * TrackManager. After each spawn it despawns all but the two newest chunks in
 * allTrackDescriptions.
 */
using BloomixQuest.Game.Triggers;
using BloomixQuest.Pathes;
using PathologicalGames;
using UnityEngine;
using System.Collections.Generic;

public class EndlessRunnerBehaviour : MonoBehaviour
{
    private static EndlessRunnerBehaviour instance;

    public Transform[] trackChunks;

    /// <summary>
    /// Текущий отслеживаемый чанк
    /// </summary>
    public TrackDescription currentChunk;

    /// <summary>
    /// Чанк, над которым проехал, готовый к дизменту.
    /// </summary>
    public List<TrackDescription> readyForDespawn = new List<TrackDescription>();

    /// <summary>
    /// Список всех созданных чанков.
    /// </summary>
    public List<TrackDescription> allTrackDescriptions = new List<TrackDescription>();
    public static EndlessRunnerBehaviour Instance()
    {
        return instance;
    }

    /// <summary>
    /// Only the first instance to wake becomes the one Instance() returns, and Instance() returns
    /// null until then.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

        }

    }

    public void SpawnChunk(Transform transformNextChunk, ConnectionChunksTrigger connectionChunk)
    {
        SpawnPool pool = PoolManager.Pools["EndlessPool"];
        // The integer overload excludes the upper bound, so any index of trackChunks can be
        // picked; the array must not be empty.
        int chunkID = UnityEngine.Random.Range(0, trackChunks.Length);

        Transform nextChunk = null;

        nextChunk = pool.Spawn(trackChunks[chunkID], transformNextChunk.position, transformNextChunk.rotation);

        
        // If the pool returns null, nothing is recorded or linked, but trimming below still runs.
        if (nextChunk != null)
        {
            TrackDescription td = nextChunk.GetComponent<TrackDescription>();
            allTrackDescriptions.Add(td);
            TrackManager.Instance().AddNewTrackDescription(td);
            connectionChunk.forwardTrack = td;
        }

        // For example, with 3 entries the loop despawns index 0, forI ends at 1, and
        // RemoveRange(0, 1) leaves the two newest.
        if (allTrackDescriptions.Count > 2)
        {
            int forI = 0;

            for (forI = 0; forI < allTrackDescriptions.Count - 2; forI++)
            {
                pool.Despawn(allTrackDescriptions[forI].transform);
                
            }
            allTrackDescriptions.RemoveRange(0, forI);
        }
    }

}

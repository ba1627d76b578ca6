/*
 * Scene changes go through an intermediate scene named Loader. Load stores the target in a static
 * field, stops sound effects and logs the screen, and the Loading script in that scene reads
 * GetNextScene to load the target.
 */
#region

using CytaVan;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using UnityEngine;

#endregion

public class Loader
{
    private static string nextScene = string.Empty;

    public static void Load(string sceneName)
    {
        // Leaving a tutorial level before it has ended is reported to analytics with false and the
        // collision count.
        if (LevelSettings.Instance != null && LevelSettings.Instance.isTutorial && CommonFacade.Instance != null && !CommonFacade.Instance.Controller.Model.IsLevelEnded)
        {
            GameAnalytics.Instance.TrackEndTutorial(false, TutorialManager.Instance.CollideCount);
        }
        SoundManager.StopSFX();
        GameAnalytics.LogScreen(sceneName);
        nextScene = sceneName;
        Application.LoadLevel("Loader");
    }

    public static string GetNextScene()
    {
        return nextScene;
    }

    public static void UnloadResources()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}

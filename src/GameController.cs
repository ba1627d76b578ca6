/*
 * Game-screen UI controller that, when created, reads the current level's crash-punishment list
 * from the level configuration and shows either the endless or the campaign HUD. It also loads the
 * bonus level container at most once and maps a crash number to a punishment value.
 */
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using UnityEngine;


public class GameController : UIController<GameView>
{
    private bool _isBonusLevelLoaded;
    private List<int> _punishmentArrayForCrashes;

    protected override void OnCreate()
    {
        base.OnCreate();

        _punishmentArrayForCrashes =
            BloomixQuest.Configuration.GameConfiguration.Instance.LevelsConfigurationManager.GetLevelProperties(
                AppController.Instance.GetCurrentGameLevel().Scene.Name).crashPunishments;

        // Both HUDs are turned off first, so exactly one ends up active.
        View.EndlessHUDController.gameObject.SetActive(false);
        View.CampaignHUDController.gameObject.SetActive(false);

        if (AppController.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
        {
            View.EndlessHUDController.gameObject.SetActive(true);     
        }
        else
        {
            View.CampaignHUDController.gameObject.SetActive(true);
        }
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    public void CreateBonusLevel()
    {
        // The flag makes any later call a no-op, so the container is instantiated only once.
        if (_isBonusLevelLoaded)
            return;

        _isBonusLevelLoaded = true;
        Instantiate(Resources.Load<GameObject>("BonusLevelContainer"));
    }

    /// <summary>
    /// Crash numbers beyond the list use its last entry. For example, with [5, 10, 20], crash 7
    /// clamps to index 2 and gives 20, crash -1 gives 5, and an empty list gives 15.
    /// </summary>
    public int GetPanishmentByCrashNumber(int crashNumber)
    {
        if (_punishmentArrayForCrashes.Count == 0)
            return 15;

        int clampedCrashNumber = Mathf.Clamp(crashNumber, 0, _punishmentArrayForCrashes.Count - 1);
        return _punishmentArrayForCrashes[clampedCrashNumber];
    }
}

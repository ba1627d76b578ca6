/*
 * Keeps the scene's CommonModel and the CommonView set in the inspector, reports pause state
 * through the view's PauseController, and holds a crash counter that other code reads and writes.
 * The model is created when the field is set up, so Model never returns null.
 */
using CytaVan;
using CytaVan.Core;
using CytaVan.Game;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using UnityEngine;

public class CommonController : MonoBehaviour
{
    [SerializeField] private CommonView _view;
    private int obstaclesCrashCount = 0;

    private CommonModel _model = new CommonModel();

    public CommonView View
    {
        get
        {
            // Unity's overloaded == also treats a destroyed view as null; the error is logged but
            // the reference is still returned.
            if (_view == null)
            {
                MonoLog.LogError(MonoLog.Channel.Exception, "CommonController::CommonView commonView is NULL");
            }
            return _view;
        }
    }

    public CommonModel Model
    {
        get
        {
            return _model;
        }
    }

    private void Awake()
    {

    }

    private void OnApplicationPause(bool paused)
    {
        MonoLog.LogWarning(MonoLog.Channel.Core, "GameController::OnApplicationPause " + (paused ? "Pause" : "UnPause"));

        // Only a pause that happens after the game has started gets past these two early returns.
        if (!paused)
            return;

        if (!_model.IsGameStarted)
            return;

        if (!View.PauseController.IsGamePaused)
        {
        }
    }

    public bool IsGamePaused()
    {
        return View.PauseController.IsGamePaused;
    }

    public int ObstaclesCrashCount
    {
        get { return obstaclesCrashCount; }
        set { obstaclesCrashCount = value; }
    }
}

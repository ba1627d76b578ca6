/*
 * Inspector-wired holder for the scene's input, player, camera and pause controllers. The input
 * and camera references can be replaced at runtime, while the player and pause controllers are
 * read-only. PauseController reaches the input and player controllers through
 * CommonFacade.Instance.View.
 */
using UnityEngine;
using CytaVan;
using CytaVan.Game;

public class CommonView : MonoBehaviour
{
    [SerializeField] private InputController _inputController;
    [SerializeField] private BloomixQuest.Game.PlayerController _playerController;
    [SerializeField] private CytaVan.CameraController _cameraController;
    [SerializeField] private PauseController _pauseController;

    public InputController InputController
    {
        get
        {
            return _inputController;
        }
        set 
        {
            _inputController = value;
        }
    }

    public BloomixQuest.Game.PlayerController PlayerController
    {
        get
        {
            return _playerController;
        }
    }

    public CytaVan.CameraController CameraController
    {
        get
        {
            return _cameraController;
        }
        set
        {
            _cameraController = value;
        }
    }

    public PauseController PauseController
    {
        get
        {
            return _pauseController;
        }
    }
}

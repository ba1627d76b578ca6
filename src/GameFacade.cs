/*
 * Scene singleton that exposes the inspector-assigned game view and controller. Awake stores the
 * instance, so Instance is null before that, and the last object to wake replaces any earlier one.
 */
#region

using BossBattle;
using UnityEngine;

#endregion

public class GameFacade : MonoBehaviour
{
    [SerializeField] private GameView _view;
    [SerializeField] private GameController _controller;

    private static GameFacade _instance;

    #region Getters
    public static GameFacade Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameView View
    {
        get
        {
            return _view;
        }
    }

    public GameController Controller
    {
        get
        {
            return _controller;
        }
    }
    #endregion

    #region UnityMethods
    private void Awake()
    {
        _instance = this;
    }
    #endregion

    #region Methods
    #endregion

    #region NestedClasses
    #endregion
}

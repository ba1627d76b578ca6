/*
 * Static access point to the scene's CommonView and CommonController. Instance is assigned in
 * Awake, so it is null before any Awake has run and afterwards points to the last instance whose
 * Awake ran.
 */
using UnityEngine;

public class CommonFacade : MonoBehaviour
{
    private static CommonFacade _instance;

    [SerializeField] private CommonView _view;

    [SerializeField] private CommonController _controller;

    private void Awake()
    {
        _instance = this;
    }

    public static CommonFacade Instance { get { return _instance; } }

    public CommonView View { get { return _view; } }

    public CommonController Controller { get { return _controller; } }
}

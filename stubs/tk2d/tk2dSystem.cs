// Stand-in for 2D Toolkit (tk2d): tk2dSystem (the asset platform, e.g. "1x"/"2x") and tk2dCamera.
using UnityEngine;

public static class tk2dSystem
{
    private static string _currentPlatform = "";

    public static string CurrentPlatform
    {
        get { return _currentPlatform; }
        set { _currentPlatform = value; }
    }
}

public class tk2dCamera : MonoBehaviour
{
}

/*
 * Rescales the object every frame so its rendered size follows the main camera's view. Start
 * stores the inverse of the renderer's world bounds, enlarged by correction. Update multiplies the
 * camera's width and height by it. Vertical and Horizontal use one axis for both scales to keep
 * proportions, while Both fits each axis on its own.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class Stretch : MonoBehaviour
{
    [Serializable]
    private enum StretchBy
    {
        Horizontal,
        Vertical,
        Both
    }

    [SerializeField]
    private StretchBy stretchBy = StretchBy.Both;

    /// <summary>
    /// Adds 0.5% overscale: with bounds 1 wide and a view 10 wide, the x scale becomes 10.05.
    /// </summary>
    private float correction = 1.005f;
    private Vector2 invSize = new Vector2(1, 1);

    private Renderer rend;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    private void Start()
    {
        var bounds = rend.bounds;
        // If either bound is zero, invSize stays (1,1), which avoids dividing by zero.
        if (bounds.size.x > 0)
        {
            if (bounds.size.y > 0)
            {
                invSize = new Vector2(1 / bounds.size.x, 1 / bounds.size.y) * correction;
            }
        }
    }

    private void Update()
    {
        var camSize = Utils.CameraSize(Camera.main);

        if (stretchBy == StretchBy.Vertical)
        {
            transform.localScale = new Vector3(camSize.y * invSize.y, camSize.y * invSize.y, 1);
        }
        else if (stretchBy == StretchBy.Horizontal)
        {
            transform.localScale = new Vector3(camSize.x * invSize.x, camSize.x * invSize.x, 1);
        }
        else
        {
            transform.localScale = new Vector3(camSize.x * invSize.x, camSize.y * invSize.y, 1);
        }
    }
}

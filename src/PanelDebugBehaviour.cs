/*
 * Deactivates its object each time it is enabled, so the panel does not stay active.
 */
using UnityEngine;

public class PanelDebugBehaviour : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.SetActive(false);
    }
}

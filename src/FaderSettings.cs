/*
 * Copies inspector values into the renderer's material properties _EffectAmount, _Size, _Darkness
 * and _Color, and sets its sorting order, once at Start.
 */
using UnityEngine;

public class FaderSettings : MonoBehaviour
{
    [SerializeField]
    private int sortingOrder;
    [SerializeField]
    private float darkness;
    [Range(0f, 1f), SerializeField]
    private float effectAmount = 1.0f;
    [SerializeField, Range(0f, 100f)]
    private float size = 100f;
    [SerializeField]
    private Color color = Color.black;

    private void Start()
    {
        // Reading renderer.material gives this renderer its own material instance, so objects
        // sharing the original material keep their values.
        var renderer = gameObject.GetComponent<Renderer>();
        renderer.material.SetFloat("_EffectAmount", effectAmount);
        renderer.material.SetFloat("_Size", size);
        renderer.material.SetFloat("_Darkness", darkness);
        renderer.material.SetColor("_Color", color);
        renderer.sortingOrder = sortingOrder;
    }
}

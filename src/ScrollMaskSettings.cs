/*
 * Holds mask settings (font flag, material, softness and four paddings) and exposes them through
 * read-only properties. If inherit is set, Awake copies softness and all four paddings from that
 * object, overriding this object's own values. The material is copied too unless font is true, in
 * which case this object keeps its own.
 */
using UnityEngine;

public class ScrollMaskSettings : MonoBehaviour
{
    [SerializeField]
    private ScrollMaskSettings inherit;
    [SerializeField]
    private bool font = false;
    [SerializeField]
    private Material material;
    [SerializeField, Range(0f, 1f)]
    private float softness = 0.8f;
    [SerializeField]
    private float paddingLeft = 1;
    [SerializeField]
    private float paddingRight = 1;
    [SerializeField]
    private float paddingTop = 1;
    [SerializeField]
    private float paddingBottom = 1;

    private void Awake()
    {
        if (inherit != null)
        {
            softness = inherit.Softness;
            Vector4 inheritPadding = inherit.Padding;
            paddingLeft = inheritPadding.x;
            paddingRight = inheritPadding.y;
            paddingTop = inheritPadding.z;
            paddingBottom = inheritPadding.w;
            if (font == false)
            {
                material = inherit.Material;
            }
        }
    }

    public bool FontUsed
    {
        get { return font; }
    }

    public Material Material
    {
        get { return material; }
    }

    public float Softness
    {
        get { return softness; }
    }

    public Vector4 Padding
    {
        get
        {
            // Packs the paddings as x left, y right, z top, w bottom, the same order Awake unpacks
            // an inherited Padding in.
            return new Vector4(paddingLeft, paddingRight, paddingTop, paddingBottom);
        }
    }
}

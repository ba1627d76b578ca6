using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ScrollMask : MonoBehaviour
{
    [SerializeField]
    private ScrollMaskSettings settings;

    // The shadermask is accessed through this renderer...
    private Renderer rend;

    private void Awake()
    {
        rend = gameObject.GetComponent<Renderer>();

        if (settings != null && settings.Material != null)
        {
            rend.material = settings.Material;

            Color correction = settings.FontUsed ? new Color(1, 1, 1, 0) : Color.clear;
            rend.material.SetColor("_FontCorrectionColor", correction);
#if UNITY_EDITOR
            Debug.Log("ScrollMask: Assign style: Material name - " + settings.Material.name);
#endif
        }
    }

    private void LateUpdate()
    {
        Vector3 camSize = Utils.CameraSize(Camera.main);

        float xSizeInv = 1f / camSize.x;
        float ySizeInv = 1f / camSize.y;

        if (settings == null)
        {
            rend.material.SetFloat("_Scale", 100);
            rend.material.SetVector("_Size", new Vector4(-xSizeInv - 1, 1 + xSizeInv, 1 + ySizeInv, -ySizeInv - 1));
            return;
        }

        rend.material.SetFloat("_Scale", 100 - 100 * settings.Softness);

        Vector4 padding = new Vector4(settings.Padding.x * xSizeInv - 1,
                                                1 - settings.Padding.y * xSizeInv,
                                                1 - settings.Padding.z * ySizeInv,
                                                settings.Padding.w * ySizeInv - 1);

        rend.material.SetVector("_Size", padding);
    }
}

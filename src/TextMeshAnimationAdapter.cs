/*
 * Copies its public color and OrderInLayer fields onto the sibling TextMesh and its renderer every
 * frame, in the editor too, so whatever writes these fields drives the text's tint and sorting
 * order.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextMesh))]
public class TextMeshAnimationAdapter : MonoBehaviour
{
	public int OrderInLayer;
	
    private TextMesh      textMesh;

    private Renderer _renderer;

    public Color color = Color.white;

    void Start ()
    {
        textMesh = GetComponent<TextMesh>();

        if(textMesh != null)
        {
            textMesh.color = color;

			_renderer = textMesh.gameObject.GetComponent<Renderer>();
        }
    }

    void Update ()
    {
        if(textMesh != null)
        {
            // Values are written only when they differ from the field.
            if( textMesh.color != color )
            {
                textMesh.color = color;
            }			
        }

		if(_renderer != null)
		{
			if(_renderer.sortingOrder != OrderInLayer)
			{
				_renderer.sortingOrder = OrderInLayer;
			}
		}

    }
}

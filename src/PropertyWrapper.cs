/*
 * Pushes two editable colors into the renderer's shared material every frame, also in the editor,
 * so every object that uses that material changes with them.
 */
using UnityEngine;

	
[ExecuteInEditMode]
public class PropertyWrapper : MonoBehaviour
{
	public Color _mainColor = Color.black;
	public Color _tintColor = Color.white;

	void OnEnable()
	{
		// Enabling the component resets both alphas to zero.
		_mainColor.a = 0.0f;
		_tintColor.a = 0.0f;
	}
	
	void Update()
	{
		if(GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
		{
			GetComponent<Renderer>().sharedMaterial.SetColor("_Color", _mainColor);
			if (GetComponent<Renderer>().sharedMaterial.HasProperty("_TintColor"))
			{
				GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", _tintColor); 
			}
		}
	}
}

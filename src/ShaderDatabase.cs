/*
 * Holds a shader list and, after each scene load, draws each shader once on a hidden cube, one per
 * frame. It then deletes the cube and the material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShaderDatabase : MonoBehaviour
{
	public Shader[] Shaders { get { return _shaders; } }
	[SerializeField] public Shader[] _shaders;
	public bool cookShadersOnMobiles = true;

	private void OnLevelWasLoaded(int i)
	{
		if (cookShadersOnMobiles) StartCoroutine(CookShaders());
	}

	private IEnumerator CookShaders()
	{
		// An empty list does nothing, and null entries are skipped but still take a frame.
		if (_shaders.Length > 0)
		{
			Material m = new Material(_shaders[0]);
			GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			
			cube.transform.parent = transform;
			cube.transform.position = new Vector3(999.0f, 999.0f, 999.0f); // do not want that to show in the scene
			yield return null;
			
			foreach (Shader s in _shaders)
			{
				if (s)
				{
					m.shader = s;
					cube.GetComponent<Renderer>().material = m;
				}
				 
				yield return null;
			}

			Destroy(m);
			Destroy(cube);
		}
	}
}

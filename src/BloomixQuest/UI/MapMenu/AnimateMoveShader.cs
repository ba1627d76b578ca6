using UnityEngine;

namespace BloomixQuest.UI.MapMenu
{
	/// <summary>
	/// Scrolls the texture of its renderer's current material, so a map path seems to flow toward
	/// the next level. Enabled while the path is open; disabling it stops the flow where it is.
	/// </summary>
	public class AnimateMoveShader : MonoBehaviour
	{
		[SerializeField] private Vector2 _speed = new Vector2(-0.5f, 0f);

		private Renderer _renderer;
		private Vector2 _offset;

		private void Awake()
		{
			this._renderer = GetComponent<Renderer>();
		}

		private void Update()
		{
			// Wrapped to one texture length so the offset never grows without bound.
			this._offset.x = Mathf.Repeat(this._offset.x + this._speed.x * Time.deltaTime, 1f);
			this._offset.y = Mathf.Repeat(this._offset.y + this._speed.y * Time.deltaTime, 1f);
			this._renderer.material.mainTextureOffset = this._offset;
		}
	}
}

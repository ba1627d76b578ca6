/*
 * Shrinks and fades the widget each frame as its world X moves away from zero; for example, at x =
 * 1 the scale becomes 0.9 and the alpha 0.55.
 */
namespace CytaVan.Menu.Store
{
	using UnityEngine;

	public class CarouselBehaviour : MonoBehaviour
	{
	    private UIWidget _widget = null;
		private void Start()
		{
			_widget = this.GetComponent<UIWidget>();
		}
		private void Update()
		{
			if (GameUtils.IsIphone5 || GameUtils.IsIphone4)
			{
				return;
			}
	
			float absoluteX = Mathf.Abs(this.transform.position.x);
			float offset = 1 - absoluteX * 0.1f;
	
			this.transform.localScale = new Vector3(offset, offset, offset);			
			_widget.alpha = 1 - absoluteX * 0.45f;
		}
	}
}

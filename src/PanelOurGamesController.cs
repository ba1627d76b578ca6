/*
 * Exposes Start and left and right arrow click handlers, all with empty bodies.
 */
using CytaVan;
using UnityEngine;

public class PanelOurGamesController : MonoBehaviour
{	
	#region MonoBehaviour callbacks
	void Start () {}
	#endregion

	#region Clickable

	public void OnBtnRightArrowClick()
	{}

	public void OnBtnLeftArrowClick()
	{}

	#endregion
}

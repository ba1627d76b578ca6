/*
 * Countdown panel. The controller adds nothing to its base, and the view starts the game through
 * the start panel when OnAnimationCountdown is invoked.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;

public class StartCountdownController : UIController<StartCountdownView>
{
    
}

public class StartCountdownView : UIView
{
	[SerializeField] PanelStartController _panelStart;
		
	[SerializeField] tk2dSprite _shadow;

	private void OnAnimationCountdown()
	{
		_panelStart.OnBtnStartGameClick ();
	}

	void OnDisable()
	{
		// Restores the shadow to a translucent black each time the view is disabled.
		_shadow.color = new Color(0,0,0,0.83f);
	}
}

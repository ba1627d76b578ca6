/*
 * Connects the start panel's start button to a start-game event. The click handler is subscribed
 * on enable and unsubscribed on disable. A click raises the event, if it has handlers, and then
 * deactivates this panel's game object.
 */
using System;
using UnityEngine;
using BloomixQuest.UI.Game.BossBattle;

public class PanelStartController : CytaVan.UI.UIController<PanelStartView>
{
	#region events and callbacks
    public event Action OnStartGameEvent;
	#endregion events and callbacks
    
    protected override void _OnEnable()
    {
        View.OnBtnStartEvent += this.OnBtnStartGameClick;
    }

    protected override void _OnDisable()
    {
        View.OnBtnStartEvent -= this.OnBtnStartGameClick;
    }

    public void OnBtnStartGameClick()
    {
        if(OnStartGameEvent != null)
            OnStartGameEvent();
        // Deactivation comes after the event, so handlers run while the panel is still active.
        this.gameObject.SetActive(false);
    }
}

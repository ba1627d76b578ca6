/*
 * Holds the start panel's tap label and countdown and exposes a start event for the controller. On
 * each enable it fetches the countdown's Animator if it does not have it yet. From the second
 * enable onward it switches that animator to unscaled time, so the countdown animation runs
 * independently of Time.timeScale.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.Settings;
using BloomixQuest.Scene.Game;
using BloomixQuest.App;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.UI.Game.BossBattle;
using UnityEngine.UI;
using BloomixQuest.Domain.App.Settings;

public class PanelStartView : CytaVan.UI.UIView
{
	#region private variables

	[SerializeField]
	private TextMesh _lblTapToStart;
	
	[SerializeField]
	private StartCountdownController _countdownController;
	
	private Animator _countdownAnimation;

	/// <summary>
	/// True until the first OnEnable, which only clears it; later enables set the animator's update
	/// mode.
	/// </summary>
	private bool _isFirstEnabled = true;

	#endregion private variables
    
	#region events and callbacks
    public event Action OnBtnStartEvent;
	#endregion events and callbacks

	#region built-in msgs

    private void OnEnable()
    {
        if (_countdownAnimation == null)
        {
            _countdownAnimation = _countdownController.GetComponent<Animator>();
        }
        if (_isFirstEnabled)
        {
            _isFirstEnabled = false;
        }
        else
        {
            _countdownAnimation.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    private void OnDisable()
    {
    }

	#endregion built-in msgs

	#region events and actions

    public void OnBtnStartGameClick()
    {
    }

	#endregion events and actions
    
}

/*
 * Describes one tutorial tip: an arrow position, text, the player action expected, an identifying
 * key and an immediate flag. The controller passes a tip straight to its view for display.
 */
using ExpectedAction = BossBattle.PanelTutorial.ExpectedAction;
using UnityEngine;
using CytaVan.UI;
using System;
using UnityEngine.UI;
using Holoville.HOTween;
using DG.Tweening;
using BloomixQuest.UI.Game.BossBattle;

public class Tip{
    public Vector3 ArrowPosition;
    public string Text;
    /// <summary>
    /// The expected action chooses both the hand animation and the swipe event the view listens to.
    /// </summary>
    public ExpectedAction    Action;    
    public string Key;
    public bool IsImmediate;
}

public class PanelTutorialController : UIController<PanelTutorialView>
{

	#region public methods

    public void ShowTip(Tip tip)
    {
        View.ShowTip(tip);        
    }

	#endregion public methods

}

/*
 * Popup for the endless mode. Open and Close scale it in and out over 0.25 seconds without
 * deactivating it. Solo play loads the endless scene through Loader, and the together option only
 * shows an alert.
 */
#region

using Holoville.HOTween;
using UnityEngine;

#endregion

public class PanelEndlessPopup : MonoBehaviour
{
    public void Open()
    {
        TweenParms _tp = new TweenParms();
        _tp.Prop("localScale", Vector3.one);
        _tp.Ease(EaseType.EaseOutBack);
        HOTween.To(transform, 0.25f, _tp);
    }
    
    public void Close()
    {
        TweenParms _tp = new TweenParms();
        _tp.Prop("localScale", Vector3.zero);
        HOTween.To(transform, 0.25f, _tp);
    }

    public void OnPlayAloneBtnClick()
    {
        Loader.Load("EndlessLevel01");
    }

    public void OnPlayGameTogetherBtnClick()
    {
        SocialManager.ShowAlert("Bloomix quest", "Sorry, in development...");
    }
}

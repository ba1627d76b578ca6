/*
 * Yes/no confirmation popup. InitPopup stores the text and both callbacks, and registers the popup
 * with PopupManager when no MenuFacade exists. Either button runs its callback if one is set. The
 * popup then closes through PopupManager outside the menu, or destroys itself when a MenuFacade is
 * present.
 */
using System;
using CytaVan;
using UnityEngine;

public class PanelConfirmBehaviour : MonoBehaviour, IClosable
{
    [SerializeField] private UILabel _lblPopupText;
    private Action BtnYesAction;
    private Action BtnNoAction;

    public void InitPopup(string lblText, Action confirmAction, Action discardAction)
    {
        _lblPopupText.text = lblText;
        BtnNoAction = discardAction;
        BtnYesAction = confirmAction;
        // Registration happens only outside the menu; inside the menu the buttons destroy the
        // popup directly.
        if (MenuFacade.Instance == null)
            MonoSingleton<PopupManager>.Instance.SetCurrentPopup(this);
        GameAnalytics.LogScreen("ConfirmPopup");
    }

    public void OnBtnNoClick()
    {
        // The callback runs before the popup closes.
        if (BtnNoAction != null)
            BtnNoAction();
        if (MenuFacade.Instance == null)
            MonoSingleton<PopupManager>.Instance.CloseCurrentPopup();
        else
            Destroy(gameObject);
    }

    public void OnBtnYesClick()
    {
        if (BtnYesAction != null)
            BtnYesAction();
        if (MenuFacade.Instance == null)
            MonoSingleton<PopupManager>.Instance.CloseCurrentPopup();
        else
            Destroy(gameObject);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}

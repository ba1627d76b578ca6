/*
 * Drives the defeat screen. The continue, menu and restart buttons go to the boss-battle
 * controller or the regular game controller, depending on the level type. UpdateUI refreshes the
 * goal panel and shows the stored crystal total plus this run's crystals. It then switches between
 * a paid-continue view with a pulsing play button and an empty-stash view with pulsing purchase
 * buttons. The purchase handlers call PurchasingBehaviour with no completion callback.
 */
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;

public class PanelDefeatBehaviour : MonoBehaviour
{
    [SerializeField] private LevelTask _levelTask;
    [SerializeField] private GameObject _notEnoughCrystalsSection;
    [SerializeField] private GameObject _storeSection;
    [SerializeField] private UISprite _btnPlay;
    [SerializeField] private UISprite _sprtChest;
    [SerializeField] private UILabel _totalCrystals;
    [SerializeField] private UILabel _lblDescription;
    [SerializeField] private GameObject _btnIAP1500;
    [SerializeField] private GameObject _btnIAP4500;
    [SerializeField] private GameObject _btnIAP10000;

    void OnEnable()
    {
        // The logged screen name includes the loaded scene name.
        GameAnalytics.LogScreen("Defeat_" + Application.loadedLevelName);
    }

    public void OnBtnContinueClick()
    {
        // Continuing needs a positive stored total; otherwise the click does nothing.
        if ((int)GameStatisticNew.Instance.TotalCrystals <= 0)
            return;
        if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            BossBattle.BossBattleFacade.Instance.Controller.OnContinueAfterDefeat();
        else
            GameFacade.Instance.Controller.OnContinueAfterDefeat();
    }

    public void OnBtnBackToMainMenu()
    {
        if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            BossBattle.BossBattleFacade.Instance.Controller.OnBtnBackToMainMenu();
        else
            GameFacade.Instance.Controller.OnBtnBackToMainMenu();
    }

    public void OnBtnGameRestart()
    {
        if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            BossBattle.BossBattleFacade.Instance.Controller.OnBtnGameRestart();
        else
            GameFacade.Instance.Controller.OnBtnGameRestart();
    }

    public void UpdateUI(IGameModel model)
    {
        _levelTask.UpdateUI(model);
        // Boss battles read crystals from the passed model; other levels read them from
        // CommonFacade's model.
        var collected = 0;
        if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
            collected = (int)model.HonestlyCrystalsCollected;
        else
            collected = (int)CommonFacade.Instance.Controller.Model.HonestlyCrystalsCollected;

        // Stored total plus this run's crystals, for example 40 + 15 = 55; a negative sum is
        // displayed as 0.
        var total = (int)GameStatisticNew.Instance.TotalCrystals + collected;
        _totalCrystals.text = (total >= 0 ? total : 0).ToString();
        // A positive sum shows the paid-continue view, and zero or less shows the empty-stash
        // view.
        if ((int)GameStatisticNew.Instance.TotalCrystals + collected > 0)
        {
            _btnPlay.spriteName = "btn_play_pay";
            _sprtChest.spriteName = "chest";
            _lblDescription.text = MonoSingleton<Localization>.Instance.GetValueByKey("outofcrystals_menu_text");
            // Any running tween on the play button is killed and its scale reset, so repeated
            // UpdateUI calls do not stack pulses.
            HOTween.Kill(_btnPlay.transform);
            _btnPlay.transform.localScale = Vector3.one;
            HOTweenUtility.TweenScale(_btnPlay.gameObject, 8, 1.2f, 0.5f, 0f, null);
            _notEnoughCrystalsSection.SetActive(false);
            _storeSection.SetActive(true);
        }
        else
        {
            _btnPlay.spriteName = "btn_play_empty";
            _sprtChest.spriteName = "chest_empty";
            _lblDescription.text = MonoSingleton<Localization>.Instance.GetValueByKey("emptystash_menu_text");
            _notEnoughCrystalsSection.SetActive(true);
            _storeSection.SetActive(false);
            // The three purchase-button tweens get rising values (1, 1.5, 2) in the same argument,
            // and the last tween's callback starts another tween on the 4500 button.
            HOTweenUtility.TweenScale(_btnIAP1500, 2, 1.15f, 0.3f, 1f, null);
            HOTweenUtility.TweenScale(_btnIAP4500, 2, 1.15f, 0.3f, 1.5f, null);
            HOTweenUtility.TweenScale(_btnIAP10000, 2, 1.15f, 0.3f, 2f,
                    () => HOTweenUtility.TweenScale(_btnIAP4500, -1, 1.15f, 0.3f, 0f, null));
        }
    }

    public void OnBtnBuy1500CrystallsClick()
    {
        // Passes null, so nothing on this panel reacts when the purchase completes.
        MonoSingleton<PurchasingBehaviour>.Instance.Buy1500Crystalls(null);
    }

    public void OnBtnBuy4500CrystallsClick()
    {
        MonoSingleton<PurchasingBehaviour>.Instance.Buy4500Crystalls(null);
    }

    public void OnBtnBuy10000CrystallsClick()
    {
        MonoSingleton<PurchasingBehaviour>.Instance.Buy10000Crystalls(null);
    }
}

/*
 * Shows elapsed time, score and crystals in the top-left corner, counting crystals as the stored
 * total plus those collected this run.
 */
using UnityEngine;
using CytaVan.Core;

// Компонент, отвечающий за панель, расположенную в левом верхнем углу экрана игрока
public class PanelERGameTopLeftBehaviour : MonoBehaviour {

    private EndlessRunnerController _controller;

    #region Serialized Fields
    [SerializeField]
    private UILabel _scores;

    [SerializeField]
    private UILabel _crystals;

    [SerializeField]
    private BonusTimer _bonusTimer;

    [SerializeField]
    private UILabel _time;
    #endregion

    #region Public
    public void SetController(EndlessRunnerController controller) {
    }
    #endregion

    private void OnEnable() {
        // Until the first UpdateUI, only the stored crystal total is shown.
        _crystals.text = GameStatisticNew.Instance.TotalCrystals.ToString();
    }

    public void UpdateUI(EndlessRunnerModel model) {
        _time.text = model.LevelTimeFormatted;
        _scores.text = model.Me.Score.FormattedValue;
        // This is the same stored-plus-collected sum the defeat panel checks against the continue
        // price.
        _crystals.text = (model.CrystalsCollected + (int)GameStatisticNew.Instance.TotalCrystals).ToString();
    }
}

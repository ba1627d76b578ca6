using UnityEngine;

// Компонент, отвецает за отрисовку панели паузы в бес конечном раннере
public class PanelERGamePauseBehaviour : MonoBehaviour {

    /// <summary>
    /// Menu buttons on the pause panel are forwarded to the controller. The arrow handlers do
    /// nothing.
    /// </summary>
    private EndlessRunnerController _controller;

    /// <summary>
    /// Logs an analytics screen view each time the panel is enabled.
    /// </summary>
    private void OnEnable() {
        GameAnalytics.LogScreen("Pause_" + Application.loadedLevelName);
    }
    #region Public
    public void SetController(EndlessRunnerController controller) {
        this._controller = controller;
    }
    #endregion

    #region Button Callbacks 
    // Кнопка для продолжения игры 
    public void OnBtnContinueGameClick() {
        _controller.OnBtnContinueGame();
    }

    // Кнопка для рестарта игры
    public void OnBtnRestartClick() {
        _controller.OnBtnRestart();
    }

    // Кнопка для возвращения в главное меню
    public void OnBtnReturnToMenuClick() {
        _controller.OnBtnReturnToMenu();
    }

    public void OnLeftArrowClick() {
    }

    public void OnRightArrowClick() {
    }
    #endregion



}

/*
 * Controls the top-right pause button: UpdateUI shows it only while a game is running, and clicks
 * are forwarded to the controller.
 */
using UnityEngine;

// Компонент отвечающий за отрисовку элементов платне в правом верхнем углу (кнопки)
public class PanelERGameTopRightBehaviour : MonoBehaviour {

    private EndlessRunnerController _controller;

    [SerializeField]
    private GameObject _btnPause;
    #region Public
    public void SetController(EndlessRunnerController controller) {
        this._controller = controller;   
    }
    #endregion

    #region Interface
    public void UpdateUI(EndlessRunnerModel model) {
        // The game must be started but not finished; before the start and after the finish the
        // button is hidden.
        if (model.IsGameStarted && !model.IsGameFinished) {
            _btnPause.SetActive(true);
        } else {
            _btnPause.SetActive(false);
        }
    }
	#endregion

    #region Button Callbacks 

    public void OnBtnPauseGameClick() {
        // Without SetController, the click is only logged as an error.
        if (_controller != null) {
            _controller.OnBtnPauseGame();
        } else {
            Debug.LogError("_controller is null: Was SetController() called?");
        }
    }

    #endregion
}

/*
 * Holds the scene side of a boss battle: inspector references to input, cutscenes, HUD, player,
 * boss, prefabs and the moving manager, exposed to the controller. Start fetches the pause, finish
 * and defeat panel controllers from the HUD and takes the in-game and tutorial panels, so those
 * properties stay null until Start has run. The view also places the boss puzzle and the tutorial
 * tips in HUD space from world points seen by the player camera. It keeps the current tip, which
 * the controller's swipe handlers filter against. Win, defeat and TurnUI only switch HUD panels on
 * and off.
 */
using ExpectedAction = BossBattle.PanelTutorial.ExpectedAction;
namespace BloomixQuest.UI.Game.BossBattle
{
    using CytaVan.Core;
    using BloomixQuest.Game.BossBattle;
    using UnityEngine;

    public class BossBattleView : MonoBehaviour
    {
        public bool IsHardModeEnabled;
        /// <summary>
        /// The controller branches on this for the tutorial, the path range and the FireHydra path
        /// offset.
        /// </summary>
        public BossBattleType BossBattleType;

        [SerializeField]
        private BossBattleController _controller;

        [SerializeField]
        private InputController _inputController;

        [SerializeField]
        private GameObject _cutSceneBegin;

        /// <summary>
        /// Exposed as CutSceneWin; when it is left empty, the controller runs the win wait
        /// directly.
        /// </summary>
        [SerializeField]
        private GameObject _cutSceneEnd;

        [SerializeField]
        private CampaignHUDView _hudView;

        [SerializeField]
        private PlayerBehaviour _player;

        [SerializeField]
        private BossBehaviour _boss;

        [SerializeField]
        private GameObject _crystalPrefab;

        [SerializeField]
        private GameObject[] _questObjectPrefabs;

        [SerializeField]
        private BossBattleMovingManager _movingManager;

        [SerializeField]
        private GameObject _bossPuzzlePrefab;

        [SerializeField]
        private GameObject _batPrefab;

        private PanelPauseController _pauseBehaviour;
        private PanelFinishController _finishBehaviour;
        private PanelDefeatController _defeatBehaviour;
        private PanelInGameController _hudBehaviour;
        private PanelTutorialController _tutorialBehaviour;

        [SerializeField]
        private GameObject _panelConfirm;

        [SerializeField]
        private GameObject _bossHPBar;

        [SerializeField]
        private BossSeal _bossSeal;

        private BossPuzzle _bossPuzzle;
        private Tip _currentTip;

        public InputController InputController
        {
            get
            {
                return _inputController;
            }
        }

        public GameObject CutSceneBegin
        {
            get
            {
                return _cutSceneBegin;
            }
        }

        public GameObject CutSceneWin
        {
            get
            {
                return _cutSceneEnd;
            }
        }

        public CampaignHUDView HUDView
        {
            get
            {
                return _hudView;
            }
            set
            {
                _hudView = value;
            }
        }

        public PlayerBehaviour Player
        {
            get
            {
                return _player;
            }
        }

        public BossBehaviour Boss
        {
            get
            {
                return _boss;
            }
        }

        public GameObject CrystalPrefab
        {
            get
            {
                return _crystalPrefab;
            }
        }

        public GameObject[] QuestObjectPrefabs
        {
            get
            {
                return _questObjectPrefabs;
            }
        }

        public BossBattleMovingManager MovingManager
        {
            get
            {
                return _movingManager;
            }
        }

        public GameObject BossPuzzlePrefab
        {
            get
            {
                return _bossPuzzlePrefab;
            }
        }

        public GameObject BatPrefab
        {
            get
            {
                return _batPrefab;
            }
        }

        public PanelPauseController PauseBehaviour
        {
            get
            {
                return _pauseBehaviour;
            }
        }

        public PanelFinishController FinishBehaviour
        {
            get
            {
                return _finishBehaviour;
            }
        }

        public PanelDefeatController DefeatBehaviour
        {
            get
            {
                return _defeatBehaviour;
            }
        }

        public PanelInGameController HUDBehaviour
        {
            get
            {
                return _hudBehaviour;
            }
        }

        public PanelTutorialController Tutorial
        {
            get
            {
                return _tutorialBehaviour;
            }
        }

        public GameObject PanelConfirm
        {
            get
            {
                return _panelConfirm;
            }
        }

        public GameObject BossHPBar
        {
            get
            {
                return _bossHPBar;
            }
        }

        public BossSeal BossSeal
        {
            get
            {
                return _bossSeal;
            }
        }

        private void Start()
        {
            _pauseBehaviour = HUDView.PanelGamePause.GetComponent<PanelPauseController>();
            _finishBehaviour = HUDView.PanelGameFinish.GetComponent<PanelFinishController>();
            _defeatBehaviour = HUDView.PanelGameDefeat.GetComponent<PanelDefeatController>();
            _hudBehaviour = HUDView.PanelInGame;

            // The tutorial panel is optional; without it Tutorial stays null, and PauseGame skips
            // it.
            if (HUDView.PanelGameTutorial != null)
            {
                _tutorialBehaviour = HUDView.PanelGameTutorial;
            }
        }

        /// <summary>
        /// Returns while a puzzle reference is held. Otherwise the puzzle is created under the
        /// in-game panel at the target's screen position relative to the centre, at scale 10, and
        /// each callback is forwarded only if it is not null.
        /// </summary>
        public void ShowBossPuzzle(Vector3 target, System.Action OnSuccess, System.Action OnFail)
        {
            if (_bossPuzzle != null)
            {
                return;
            }

            _bossPuzzle = GameObjectUtils.Instantiate(BossPuzzlePrefab, HUDView.PanelInGame.transform).GetComponent<BossPuzzle>();
            // Dividing by the screen size and multiplying back cancel out, so the offset is the
            // screen point measured from the screen centre. On a 1920x1080 screen, a point at
            // (1440, 540) gives (480, 0).
            var viewportPosition = _player.PlayerCamera.WorldToScreenPoint(target);
            viewportPosition.x /= Screen.width;
            viewportPosition.y /= Screen.height;
            var offset = Vector3.zero;
            offset.x = (viewportPosition.x - 0.5f) * Screen.width;
            offset.y = (viewportPosition.y - 0.5f) * Screen.height;
            _bossPuzzle.transform.localPosition = offset;

            _bossPuzzle.transform.localScale = new Vector3(10, 10, 10);

            _bossPuzzle.DoStart(delegate
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            },
            delegate
            {
                if (OnFail != null)
                {
                    OnFail();
                }
            });
        }

        public Tip CurrentTip
        {
            get { return _currentTip; }
            set { _currentTip = value; }
        }

        /// <summary>
        /// Replaces any current tip with a new one carrying the expected action, so swipes are
        /// filtered by the latest tip only, and hands it to the tutorial panel.
        /// </summary>
        public void ShowTip(string tipNumber, string tipText, Vector3 target, ExpectedAction action, bool isImmediate = false)
        {
            _currentTip = null;
            _currentTip = new Tip();
            _currentTip.Action = action;
            _currentTip.Text = tipText;
            _currentTip.Key = tipNumber;
            _currentTip.IsImmediate = isImmediate;

            var viewportPosition = _player.PlayerCamera.WorldToScreenPoint(target);
            viewportPosition.x /= Screen.width;
            viewportPosition.y /= Screen.height;
            var offset = Vector3.zero;
            // Uses the same centre-relative offset, shifted 40 right and 100 down for the arrow;
            // the (1440, 540) example on 1920x1080 gives (520, -100).
            offset.x = (viewportPosition.x - 0.5f) * Screen.width + 40;
            offset.y = (viewportPosition.y - 0.5f) * Screen.height - 100;
            _currentTip.ArrowPosition = offset;

            Tutorial.ShowTip(_currentTip);
        }

        public void HideTip()
        {
            Tutorial.View.HideTip();
        }

        /// <summary>
        /// Hides the in-game panel and shows the defeat panel.
        /// </summary>
        public void ShowDefeatPopUp(int collectedCrystalCount)
        {
            TurnUI(false);
            HUDView.PanelGameDefeat.gameObject.SetActive(true);
        }

        public void ShowWinPopUp()
        {
            TurnUI(false);
            HUDView.PanelGameFinish.gameObject.SetActive(true);
        }

        /// <summary>
        /// Switches only the in-game panel; callers handle the pause, finish and defeat panels
        /// themselves.
        /// </summary>
        public void TurnUI(bool on)
        {
            HUDView.PanelInGame.gameObject.SetActive(on);
        }

        /// <summary>
        /// Toggles the grandparent of the HP fill transform rather than the fill itself, so the
        /// fill's containing objects are hidden along with it.
        /// </summary>
        public void ViewBossHP(bool on)
        {
            HUDView.BossHPFill.transform.parent.parent.gameObject.SetActive(on);
        }
    }
}

/*
 * Holds the observable state of one boss battle: the current and previous phase, flags for start,
 * finish, pause and input blocking, crystal and quest counters, level time and a few statistics.
 * The state, the counters and the level time call CommitAndNotify on each change, so observers
 * such as the controller react to it. The boolean flags and the statistics never notify.
 */
namespace BloomixQuest.UI.Game.BossBattle
{
    using UI.Popup;
    using CytaVan.Domain.Observer;

    public class BossBattleModel : Observable, IGameModel
    {
        /// <summary>
        /// Phases of a battle. Start is transient, because the CurrentState setter replaces it with
        /// Play right after notifying.
        /// </summary>
        public enum State
        {
            None,
            Start,
            Play,
            Puzzle,
            MiniGameStarted,
            MiniGame,
            Completed,
            Defeated,
            Tutorial_Tap,
            Tutorial_Swipe,
            Rest
        }

        private State _currentState;
        private State _previousState;

        private bool _isGameStarted;
        private bool _isGameFinished;
        private bool _isPaused;
        private bool _isInputBlocked;

        /// <summary>
        /// This total can go negative. The controller pays it out only when positive, shows its
        /// absolute value on defeat and resets it to zero after a coin purchase.
        /// </summary>
        private int _honestlyCrystalsCollected;
        private int _totalCrystalsLost;
        private int _commonCrystalsCollected;
        private int _questObjectsCollected;

        private int _levelTime;

        //Statistics
        private int _collides;
        private int _flights;
        private int _purchases;

        public State CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                // Assigning the state it already holds is ignored, so observers are not told twice
                // and PreviousState is not overwritten.
                if (_currentState == value)
                {
                    return;
                }

                // PreviousState keeps the state just left; the controller uses it to pick the
                // defeat delay and where to resume after defeat.
                PreviousState = _currentState;
                _currentState = value;
                CommitAndNotify();

                // Observers see Start, and then it is replaced by Play without a second
                // notification. For example, setting Start from Defeated leaves PreviousState as
                // Defeated and CurrentState as Play, and a later assignment of Play changes
                // nothing.
                if (_currentState == State.Start)
                {
                    _currentState = State.Play;
                }
            }
        }

        public State PreviousState
        {
            get
            {
                return _previousState;
            }
            private set
            {
                _previousState = value;
            }
        }

        public bool IsGameStarted
        {
            get
            {
                return _isGameStarted;
            }
            set
            {
                _isGameStarted = value;
            }
        }

        public bool IsGameFinished
        {
            get
            {
                return _isGameFinished;
            }
            set
            {
                _isGameFinished = value;
            }
        }

        public bool IsPaused
        {
            get
            {
                return _isPaused;
            }
            set
            {
                _isPaused = value;
            }
        }

        public bool IsInputBlocked
        {
            get
            {
                return _isInputBlocked;
            }
            set
            {
                _isInputBlocked = value;
            }
        }

        public int HonestlyCrystalsCollected
        {
            get
            {
                return _honestlyCrystalsCollected;
            }
            set
            {
                _honestlyCrystalsCollected = value;
                CommitAndNotify();
            }
        }

        public int TotalCrystalsLost
        {
            get
            {
                return _totalCrystalsLost;
            }
            set
            {
                _totalCrystalsLost = value;
                CommitAndNotify();
            }
        }

        public int CommonCrystalsCollected
        {
            get
            {
                return _commonCrystalsCollected;
            }
            set
            {
                _commonCrystalsCollected = value;
                CommitAndNotify();
            }
        }

        public int QuestObjectsCollected
        {
            get
            {
                return _questObjectsCollected;
            }
            set
            {
                _questObjectsCollected = value;
                CommitAndNotify();
            }
        }

        public int LevelTime
        {
            get
            {
                return _levelTime;
            }
            set
            {
                _levelTime = value;
                CommitAndNotify();
            }
        }

        public int Collides
        {
            get
            {
                return _collides;
            }
            set
            {
                _collides = value;
            }
        }

        public int Flights
        {
            get
            {
                return _flights;
            }
            set
            {
                _flights = value;
            }
        }

        public int Purchases
        {
            get
            {
                return _purchases;
            }
            set
            {
                _purchases = value;
            }
        }
    }
}

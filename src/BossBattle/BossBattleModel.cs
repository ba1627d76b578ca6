/*
 * Holds the state of one boss fight and notifies observers when it changes. CurrentState records
 * the previous state and notifies only on a real change. The crystal, quest and time setters
 * notify on every write, while the flags and the last three counters never notify.
 */
using SBS;
using CytaVan.Domain.Observer;
using CytaVan.Core;
using CytaVan;

namespace BossBattle
{
	public class BossBattleModel : Observable, IGameModel
	{
	    public enum State
	    {
			/// <summary>
			/// Start is transient: the CurrentState setter replaces it with Play right after
			/// notifying.
			/// </summary>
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
		/// Crystal and quest counters are ObscuredInt values that callers cast to int; the session
		/// crystal balance can go negative, and the controller clamps it when displaying.
		/// </summary>
		private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _honestlyCrystalsCollected;
		private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _totalCrystalsLost;
		private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _commonCrystalsCollected;
		private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _questObjectsCollected;
		private int _levelTime;
		/// <summary>
		/// These counters are plain fields whose setters do not notify observers.
		/// </summary>
		private int _collides;
		private int _flights;
		private int _purchases;

		public State CurrentState
		{
			get { return _currentState; }
			set
			{
				// Setting the same state again does nothing. Setting Start notifies with Start,
				// then moves to Play without a second notification, so PreviousState keeps the
				// state from before Start.
				if (_currentState != value)
				{
					PreviousState = _currentState;
					_currentState = value;
					CommitAndNotify();

					if (_currentState == State.Start)
					{
						_currentState = State.Play;
					}
				}
			}
		}

		public State PreviousState
		{
			get { return _previousState; }
			private set { _previousState = value; }
		}

		public bool IsGameStarted
		{
			get { return _isGameStarted; }
			set { _isGameStarted = value; }
		}

		public bool IsGameFinished
		{
			get { return _isGameFinished; }
			set { _isGameFinished = value; }
		}

		public bool IsPaused
		{
			get { return _isPaused; }
			set { _isPaused = value; }
		}

		public bool IsInputBlocked
		{
			get { return _isInputBlocked; }
			set { _isInputBlocked = value; }
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt HonestlyCrystalsCollected
		{
		    get { return _honestlyCrystalsCollected; }
			set
			{
				_honestlyCrystalsCollected = value;
				CommitAndNotify();
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt TotalCrystalsLost
		{
		    get { return _totalCrystalsLost; }
			set
			{
				_totalCrystalsLost = value;
				CommitAndNotify();
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CommonCrystalsCollected
		{
		    get { return _commonCrystalsCollected; }
			set
			{
				_commonCrystalsCollected = value;
				CommitAndNotify();
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt QuestObjectsCollected
		{
		    get { return _questObjectsCollected; }
			set
			{
				_questObjectsCollected = value;
				CommitAndNotify();
			}
		}

		public int LevelTime
		{
			get { return _levelTime; }
			set
			{
				_levelTime = value;
				CommitAndNotify();
			}
		}

		public int Collides
		{
			get { return _collides; }
			set { _collides = value; }
		}

		public int Flights
		{
			get { return _flights; }
			set { _flights = value; }
		}

		public int Purchases
		{
			get { return _purchases; }
			set { _purchases = value; }
		}
	}
}

/*
 * Holds the state of one endless run for EndlessRunnerController and its panels. Me and Enemy
 * start as empty players, so they can be read before real data loads, and the other fields hold
 * flags, time, crystals, mode and collide count.
 */
using CytaVan.Domain;

public class EndlessRunnerModel
{
	private EndlessPlayer _me;
	private EndlessPlayer _enemy;
	
	private bool _isGameStarted;
	private bool _isGameFinished;
	
	/// <summary>
	/// Whole seconds since the level timer started, as set each frame by the controller.
	/// </summary>
	private int _elapsedTime;
	
	private int _crystalsCollected;
	
	private EndlessMode _endlessMode;
	
	private int[] _collidePrices;
	
	public EndlessRunnerModel()
	{
		_me = new EndlessPlayer();
		_enemy = new EndlessPlayer();
		// Thirteen ascending prices; nothing in this class picks an entry from them.
		_collidePrices = new int[] {100, 200, 300, 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000 };
	}
	
	public EndlessPlayer Me {
		get { return _me; }
		set { _me = value; }
	}

	public EndlessPlayer Enemy {
		get { return _enemy; }
		set { _enemy = value; }
	}

	public bool IsGameStarted {
		get { return _isGameStarted; }
		set { _isGameStarted = value; }
	}

	public bool IsGameFinished {
		get { return _isGameFinished; }
		set { _isGameFinished = value; }
	}

	public int ElapsedTime {
		get { return _elapsedTime; }
		set { _elapsedTime = value; }
	}

	/// <summary>
	/// Gives only the bare seconds number, with no unit or minutes.
	/// </summary>
	public string LevelTimeFormatted {
		get
		{
			return string.Format("{0}", _elapsedTime);
		}
	}

	public int CrystalsCollected {
		get { return _crystalsCollected; }
		set { _crystalsCollected = value; }
	}

	public EndlessMode EndlessMode {
		get { return _endlessMode; }
		set { _endlessMode = value; }
	}	

	public int[] CollidePrices {
		get { return _collidePrices; }
	}

	/// <summary>
	/// Increased once for each collision that reaches the defeat panel.
	/// </summary>
	private int _collides = 0;

	public int Collides{
		get { return _collides; }
		set { _collides = value; }
	}
}

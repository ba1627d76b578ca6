/*
 * Per-scene tuning values set in the inspector, reached through the static Instance. Instance is
 * null until this component's Awake runs, and a later Awake replaces it.
 * GetPanishmentByCrashNumber turns a crash count into a penalty scaled by the selected suit.
 */
using System.Diagnostics;

using CytaVan.Core;
using BloomixQuest.Domain.Game.UI;

using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class LevelSettings : MonoBehaviour
{
    private static LevelSettings _instance;

	[SerializeField]
    private GameObject _soundManager;
    
	[SerializeField]
	private LevelType _currentLevelType;

	[SerializeField]
	private bool _isCutSceneWork;

	[SerializeField]
	private int[] punishmentArrayForCrashes;
    
	public bool isPlayerImmortal;
	public bool isBossImmortal;
	public bool isTutorial;

	public string currentLevelName = string.Empty;

	public int bonusShieldCountShields = 3;
	
	public int bonusMagnetMagnetingDistance = 10;
	public float bonusMagnetCollideTimeout = 2.0f;

	public string nextLevelName = string.Empty;

	public float PLAYER_INITIAL_SPEED = 9.0f;
	[SerializeField]
    private float _CollideSpeed = -25.0f;
	[HideInInspector]
	public int crystalEnhancementCoeff = 1;



    public int bossHP = 400;

	public int bossAttackIntervalMin = 8;

	public int bossAttackIntervalMax = 15;

    public float bulletFlightTime = 1.8f;

	public int playerAttackLevelLow = 25;

	public int playerAttackLevelMedium = 65;

	public int playerAttackLevelHigh = 85;

	public int playerWeakAttackHPDamage = 10;
	
	public int playerMediumAttackHPDamage = 20;
	
	public int playerStrongAttackHPDamage = 40;
	
	public float bossAttackStateIntervalMin	=	10.0f;
	
	public float bossAttackStateIntervalMax	=	20.0f;
	
	/// <summary>
	/// Defaults to four descending percentages.
	/// </summary>
	public int[] bossRestStateDamagePercentLimit = {80, 60, 40, 20};

	public int bossHPRenewalInSec = 25;

	public int crystalsForAttackLight = 5;
	public int crystalsForAttackMedium = 10;
	public int crystalsForAttackHard = 20;

    public float tapDistance = 25.0f;

    private void Awake()
    {
        // Each Awake overwrites the instance, so with two LevelSettings in a scene the last one
        // awakened wins.
        _instance = this;    
    }

	
	public static LevelSettings Instance
	{
        get { return _instance; }
    }



	#region	PublickProperties
	
	public LevelType CurrentLevelType
	{
		get
		{
				return _currentLevelType;
		}
	}
    
	public float CollideSpeed
	{
        get { return _CollideSpeed; }
        set
        {
            _CollideSpeed = value;
        }
    }

	public bool IsCutSceneWork	
	{
		get
		{
			return _isCutSceneWork;
		}
		set
		{
			_isCutSceneWork	=	value;
		}
	}

	/// <summary>
	/// With an empty array the penalty is 15. Otherwise crashNumber is clamped into the array, so
	/// with {5, 10, 20} crash 7 uses index 2 and gives 20, and a negative number uses index 0.
	/// </summary>
	public int GetPanishmentByCrashNumber( int crashNumber)
	{
		if(punishmentArrayForCrashes.Length == 0)
			return 15;
		int index = Mathf.Clamp(crashNumber,0,punishmentArrayForCrashes.Length-1);
		int penalty = punishmentArrayForCrashes[index];

        // ActionSuit turns 20 into (int)15.0 = 15, and MotoSuit into (int)17.0 = 17. The cast
        // drops fractions, so 5 under ActionSuit becomes 3.
        if (GameStatisticNew.Instance.GetSelectedSuit() == Player.PSuit.ActionSuit)
			penalty = (int)(penalty * 0.75f);

        if (GameStatisticNew.Instance.GetSelectedSuit() == Player.PSuit.MotoSuit)
			penalty = (int)(penalty * 0.85f);

		return penalty;
	}
	#endregion
}

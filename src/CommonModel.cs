/*
 * Plain state holder for one level run: start and finish flags, crystal and quest-object counters,
 * transformation changes and level time. Every setter stores its value unchecked.
 */
using CytaVan;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using UnityEngine;

public class CommonModel : IGameModel
{
    private bool _isGameStarted;
    private bool _isGameFinished;
    private int _commonCrystalsCollected;
    private int _honestlyCrystalsCollected;
    /// <summary>
    /// A public field rather than a property, so callers change it directly.
    /// </summary>
    public int TransformationChanges;
    private int _questObjectsCollected;
    private int _levelTime;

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

    /// <summary>
    /// Reads the same field as IsGameFinished, so the two always agree; it has no setter of its
    /// own.
    /// </summary>
    public bool IsLevelEnded
    {
        get { return _isGameFinished; }
    }

    public int CommonCrystalsCollected
    {
        get {return _commonCrystalsCollected;}
        set { _commonCrystalsCollected = value; }
    }

    public int HonestlyCrystalsCollected
    {
        get { return _honestlyCrystalsCollected; }
        set { _honestlyCrystalsCollected = value; }
    }

    public int QuestObjectsCollected
    {
        get { return _questObjectsCollected; }
        set { _questObjectsCollected = value; }
    }

    public int LevelTime
    {
        get { return _levelTime; }
        set { _levelTime = value; }
    }
}

/*
 * The serializable data behind Level: level identity, needed and best values per goal, the play
 * count and achievement and unlock flags.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelModel
{
    public string LevelName;
    public int LevelNumber;
    public int ChapterNumber;

    public int NeededQuestObjects;
    public int BestQuestObjects;

    public int NeededCrystals;
    public int BestCrystals;

    public int NeededTime;
    public int BestTime;

    public int TotalCountPlaying;

    public bool IsCrystalAdditionalAchievement;
    public bool IsTimeAdditionalAchievement;
    public bool IsQuestObjectsAdditionalAchievement;
    public bool IsUnlocked;

    public LevelModel()
	{
		LevelName	=	string.Empty;
		LevelNumber	=	0;
		ChapterNumber	=	0;
		NeededQuestObjects= 0;
		BestQuestObjects	=	0;
		NeededCrystals	=	0;
		BestCrystals	=	0;
		NeededTime	=	0;
		// 999 is the starting point for a best time, since Level only accepts lower values. Zero
		// would make every later time be refused.
		BestTime	=	999;
		TotalCountPlaying =	0;
		
		IsCrystalAdditionalAchievement = false;
		IsTimeAdditionalAchievement = false; 
		IsQuestObjectsAdditionalAchievement = false;
		IsUnlocked	=	false;
	}
	
	/// <summary>
	/// Writes the fields directly, unlike Level.AssignToMe, so every value is copied as-is,
	/// including a worse best.
	/// </summary>
	public void AssignToMe(Level level)
	{
		LevelName = level.LevelName;
		LevelNumber = level.LevelNumber;
		BestCrystals = level.BestCrystals;
		BestQuestObjects = level.BestQuestObjects;
		NeededTime = level.NeededTime;
		BestTime = level.BestTime;
		ChapterNumber = level.ChapterNumber;
		IsUnlocked = level.IsUnlocked;
		NeededCrystals = level.NeededCrystals;
		NeededQuestObjects = level.NeededQuestObjects;
		TotalCountPlaying = level.TotalCountPlaying;
		IsCrystalAdditionalAchievement = level.IsCrystalAdditionalAchievement;
		IsTimeAdditionalAchievement = level.IsTimeAdditionalAchievement;
		IsQuestObjectsAdditionalAchievement = level.IsQuestObjectsAdditionalAchievement;
	}
}

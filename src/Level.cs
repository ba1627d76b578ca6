/*
 * A level's progress record. Level forwards each property to a serializable LevelModel, and the
 * best-result setters only accept improvements. The achievement checks compare best against needed
 * values, and the two AssignToMe methods copy data between the wrapper and the model.
 */
using UnityEngine;
using System;

[Serializable]
public class Level
{
	public LevelModel	levelModel = new LevelModel();

	/// <summary>
	/// ChapterNumber comes from the two characters at index 3 of the name. If they are "07", the
	/// chapter is 7.
	/// </summary>
	public Level(string name, int levelNumber)
	{
		levelModel.LevelNumber	=	levelNumber;
		levelModel.LevelName	=	name;
		
		// A name under five characters, a null name or a non-number there throws, which is logged,
		// and the chapter falls back to 1.
		try
		{
			levelModel.ChapterNumber =	int.Parse(name.Substring(3,2));
		}
		catch (Exception ex)
		{
            MonoLog.LogError(MonoLog.Channel.Exception, "Level::Level Exception while parsing ChapterNumber " + ex.StackTrace);
			levelModel.ChapterNumber = 1;
		}
	}
	
	public Level()
	{
	}
	
	public string	LevelName
	{
		get
		{
			return	levelModel.LevelName;
		}
		set
		{
			levelModel.LevelName	=	value;
		}
	}
	
	public int	LevelNumber
	{
		get
		{
			return	levelModel.LevelNumber;
		}
		set
		{
			levelModel.LevelNumber	=	value;
		}
	}
	
	public int	ChapterNumber
	{
		get
		{
			return	levelModel.ChapterNumber;
		}
		set
		{
			levelModel.ChapterNumber	=	value;
		}
	}
	
	public int	NeededQuestObjects
	{
		get
		{
			return	levelModel.NeededQuestObjects;
		}
		set
		{
			levelModel.NeededQuestObjects	=	value;
		}
	}
		
	public int	BestQuestObjects
	{
		get
		{
			return	levelModel.BestQuestObjects;
		}
		set
		{
			// Keeps the maximum: with a stored 4, setting 3 is ignored and setting 6 stores 6.
			if	(	levelModel.BestQuestObjects	<	value	)
				levelModel.BestQuestObjects	=	value;
		}
	}
	
	public int	NeededCrystals
	{
		get
		{
			return	levelModel.NeededCrystals;
		}
		set
		{
			levelModel.NeededCrystals	=	value;
		}
	}
		
	public int	BestCrystals
	{
		get
		{
			return	levelModel.BestCrystals;
		}
		set
		{
			if	(	levelModel.BestCrystals	<	value	)
				levelModel.BestCrystals	=	value;
		}
	}
	
	public int	NeededTime
	{
		get
		{
			return	levelModel.NeededTime;
		}
		set
		{
			levelModel.NeededTime	=	value;
		}
	}
		
	public int	BestTime
	{
		get
		{
			return levelModel.BestTime;
		}
		
		set
		{
			// Keeps the minimum, so a lower time is better. Starting from the model's 999, the
			// first real time is always accepted.
			if	(	value < levelModel.BestTime )
				levelModel.BestTime = value;
		}
		
	}
	
	public int	TotalCountPlaying
	{
		get
		{
			return levelModel.TotalCountPlaying;
		}
		set
		{
			levelModel.TotalCountPlaying = value;
		}
	}
	
	public bool IsCrystalAdditionalAchievement
	{
		get
		{
			return levelModel.IsCrystalAdditionalAchievement;
		}
		set
		{
			levelModel.IsCrystalAdditionalAchievement = value;
		}
	}
	
	public bool IsTimeAdditionalAchievement
	{
		get
		{
			return levelModel.IsTimeAdditionalAchievement;
		}
		set
		{
			levelModel.IsTimeAdditionalAchievement	=	value;
		}
	}
	
	public bool IsQuestObjectsAdditionalAchievement
	{
		get
		{
			return levelModel.IsQuestObjectsAdditionalAchievement;
		}
		set
		{
			levelModel.IsQuestObjectsAdditionalAchievement	= 	value;
		}
	}
	
	public bool IsUnlocked
	{
		get
		{
			return levelModel.IsUnlocked;
		}
		set
		{
			levelModel.IsUnlocked	=	value;
		}
	}
	
	/// <summary>
	/// True only when strictly under the target: a best of 59 against a need of 60 passes, and 60
	/// does not.
	/// </summary>
	public bool IsTimeAchieved()
	{
		if	(	BestTime < levelModel.NeededTime	)
			return	true;
		return	false;	
	}
	
	public bool IsCrystalsAchieved()
	{
		if	(	levelModel.BestCrystals >= levelModel.NeededCrystals	)
			return	true;
		return	false;
	}
	
	public bool IsQuestObjectsAchieved()
	{
		if	(	levelModel.BestQuestObjects	>= levelModel.NeededQuestObjects	)
			return	true;
		return	false;
	}
	
	/// <summary>
	/// Goes through the property setters, so the best values are merged rather than copied: a
	/// model's BestCrystals is taken only if higher, and its BestTime only if lower, than the
	/// values already held.
	/// </summary>
	public void	AssignToMe	(	LevelModel	levelModel	)
	{
		NeededTime	=	levelModel.NeededTime;		
		NeededCrystals	=	levelModel.NeededCrystals;		
		NeededQuestObjects	=	levelModel.NeededQuestObjects;		
		LevelName		=	levelModel.LevelName;		
		LevelNumber	=	levelModel.LevelNumber;		
		BestCrystals =	levelModel.BestCrystals;
		BestQuestObjects =	levelModel.BestQuestObjects;
		BestTime	=	levelModel.BestTime;
		ChapterNumber	=	levelModel.ChapterNumber;
		IsUnlocked	=	levelModel.IsUnlocked;
		TotalCountPlaying	=	levelModel.TotalCountPlaying;
		
		IsCrystalAdditionalAchievement	=	levelModel.IsCrystalAdditionalAchievement;
		IsTimeAdditionalAchievement		=	levelModel.IsTimeAdditionalAchievement;
		IsQuestObjectsAdditionalAchievement	=	levelModel.IsQuestObjectsAdditionalAchievement;
	}
	
	public override string ToString()
	{
		return string.Format("[Level "+LevelName+"] IsUnlocked: "+IsUnlocked+" NeededCrystals: "+NeededCrystals+" BestCrystals: "+BestCrystals,"");
	}
}

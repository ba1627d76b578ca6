/*
 * Reports platform achievements for level events through the GameServiceContext singleton, which
 * each method fetches and checks for an authenticated player before reporting anything. Level
 * starts are matched by the level type's Name string, while boss defeats are matched by comparing
 * the Type itself against known level classes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BloomixQuest.Scene.Game;
using CytaVan.Core;

public class AchievmentsManager
{
	
	private static Dictionary<string, int> ym;

	public AchievmentsManager()
	{
	}

	public static void CheckLevelStartedAchievment(Type currentLevel)
	{
		GameServiceContext ctx = DonDestroyMonoSingleton<GameServiceContext>.Instance;
		if (!ctx.IsPlayerAuthenticated()) 
		{
			return;
		}

		// Matching is on the simple type name, so only the first level of chapters 1 to 3 reports,
		// and any other name falls through without reporting.
		switch (currentLevel.Name) 
		{
		case "ch_01_lvl_01":
			ctx.ReportAchievment("ACHIEVEMENT_ID_CHAPTER_1_STARTED");
			break;
		case "ch_02_lvl_01":
			ctx.ReportAchievment("ACHIEVEMENT_ID_CHAPTER_2_STARTED");
			break;
		case "ch_03_lvl_01":
			ctx.ReportAchievment("ACHIEVEMENT_ID_CHAPTER_3_STARTED");
			break;
		}
	}

	public static void CheckBossDefeatedAchievment(Type currentLevel)
	{
		GameServiceContext ctx = DonDestroyMonoSingleton<GameServiceContext>.Instance;

        // The log runs before the authentication check, so calls made while signed out still
        // appear in the log.
        Debug.Log("AchievmentsManager::CheckBossDefeatedAchievment " + currentLevel.Name + " isPlayerAuthenticated: " + ctx.IsPlayerAuthenticated());
		if (!ctx.IsPlayerAuthenticated()) 
		{
			return;
		}

		// A Type equals at most one of these classes, so at most one boss achievement is reported
		// per call.
		if (currentLevel == typeof(ch_01_lvl_04))
		{
			ctx.ReportAchievment("ACHIEVEMENT_ID_BOSS_CH01_LVL04");
		}	
		if (currentLevel == typeof(ch_01_lvl_09))
		{
			ctx.ReportAchievment("ACHIEVEMENT_ID_BOSS_CH01_LVL09");
		}	
		if (currentLevel == typeof(ch_02_lvl_02))
		{
			ctx.ReportAchievment("ACHIEVEMENT_ID_BOSS_CH02_LVL02");
		}
		if (currentLevel == typeof(ch_02_lvl_07))
		{
			ctx.ReportAchievment("ACHIEVEMENT_ID_BOSS_CH02_LVL07");
		}
		if (currentLevel == typeof(ch_02_lvl_09))
		{
			ctx.ReportAchievment("ACHIEVEMENT_ID_BOSS_CH02_LVL09");
		}
	}

	public static void UpdateAllAchievments()
	{
		GameServiceContext ctx = DonDestroyMonoSingleton<GameServiceContext>.Instance;
		if (!ctx.IsPlayerAuthenticated())
		{
			return;
		}
	}
}

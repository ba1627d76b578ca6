using System;
using System.Collections.Generic;
using BloomixQuest.WeeklyMissions;

namespace CytaVan.Levels
{
	/// <summary>
	/// Weekly mission: complete once the crashes reach crashCount.
	/// </summary>
	public static class CrashMission
	{
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			return data.crashesCount >= Convert.ToInt32(specifyParameters["crashCount"]);
		}
	}
}

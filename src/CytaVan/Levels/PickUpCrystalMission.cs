using System;
using System.Collections.Generic;
using BloomixQuest.WeeklyMissions;

namespace CytaVan.Levels
{
	/// <summary>
	/// Weekly mission: complete once the crystals picked up reach crystalPickUpCount.
	/// </summary>
	public static class PickUpCrystalMission
	{
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			return data.crystalPickUpCount >= Convert.ToInt32(specifyParameters["crystalPickUpCount"]);
		}
	}
}

using System;
using System.Collections.Generic;
using BloomixQuest.WeeklyMissions;

namespace CytaVan.Levels
{
	/// <summary>
	/// Weekly mission: complete once the shields picked up reach shieldPickUpCount.
	/// </summary>
	public static class PickUpShieldMission
	{
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			return data.pickUpShieldCount >= Convert.ToInt32(specifyParameters["shieldPickUpCount"]);
		}
	}
}

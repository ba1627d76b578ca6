using System;
using System.Collections.Generic;
using BloomixQuest.WeeklyMissions;

namespace CytaVan.Levels
{
	/// <summary>
	/// Weekly mission: complete once the magnets picked up reach magnetPickUpCount.
	/// </summary>
	public static class PickUpMagnetMission
	{
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			return data.pickUpMagnetCount >= Convert.ToInt32(specifyParameters["magnetPickUpCount"]);
		}
	}
}

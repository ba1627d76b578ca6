using System;
using System.Collections.Generic;

namespace CytaVan.Core
{
	/// <summary>
	/// The statistics blocks sent to the cloud save, each with its byte count.
	/// </summary>
	[Serializable]
	public class SavedGameData
	{
		public List<byte> levelStatisticData = new List<byte>();
		public int levelStatistisDataSize;
		public List<byte> playerSkillsStatisticData = new List<byte>();
		public int playerSkillsStatistisDataSize;
		public List<byte> playerStatisticData = new List<byte>();
		public int playerStatistisDataSize;
	}
}

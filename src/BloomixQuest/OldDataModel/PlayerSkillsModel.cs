/*
 * Holds the player's five skill levels in two layers: PlayerSkillsModel is the plain record that
 * gets serialized, and PlayerSkills is a DomainObject wrapper whose properties read and write that
 * record while capping the values they accept. Both produce the same one-line text summary.
 */
using CytaVan.Domain;
using UnityEngine;

namespace BloomixQuest.OldDataModel
{
	public class PlayerSkillsModel
	{
		public int MagnetLevel;
		public int ShieldLevel;
		public int TimeWarpLevel;
		public int CrystalEnhancementLevel;
		public int FlightLevel;

		/// <summary>
		/// All five levels start at zero, which matches the int defaults.
		/// </summary>
		public PlayerSkillsModel()
		{
			this.MagnetLevel = 0;
			this.ShieldLevel = 0;
			this.TimeWarpLevel = 0;
			this.CrystalEnhancementLevel = 0;

			this.FlightLevel = 0;
		}

		public override string ToString()
		{
			return string.Format("[PlayerSkills]: Magnet - {0}, Shield - {1}, TimeWarp - {2}, CrystalEnhancement - {3}, Flight - {4}",
			                     MagnetLevel, ShieldLevel, TimeWarpLevel, CrystalEnhancementLevel, FlightLevel);
		}
	}

	[System.Serializable]
	public class PlayerSkills : DomainObject
	{
		/// <summary>
		/// Backing record for every property below, so replacing this reference swaps all five
		/// levels at once.
		/// </summary>
		public PlayerSkillsModel playerSkillsModel = new PlayerSkillsModel();

		public PlayerSkills()
		{
		}

		public int MagnetLevel
		{
			get { return playerSkillsModel.MagnetLevel; }
			// Values of 6 or more are dropped silently and the old level stays. For example,
			// setting 6 after 3 leaves 3. Smaller values, negatives included, are stored.
			set { if (value < 6) { playerSkillsModel.MagnetLevel = value; } }
		}

		public int ShieldLevel
		{
			get { return playerSkillsModel.ShieldLevel; }
			set { if (value < 6) { playerSkillsModel.ShieldLevel = value; } }
		}

		public int TimeWarpLevel
		{
			get { return playerSkillsModel.TimeWarpLevel; }
			set { if (value < 6) { playerSkillsModel.TimeWarpLevel = value; } }
		}

		public int CrystalEnhancementLevel
		{
			get { return playerSkillsModel.CrystalEnhancementLevel; }
			set { if (value < 6) { playerSkillsModel.CrystalEnhancementLevel = value; } }
		}

		public int FlightLevel
		{
			get { return playerSkillsModel.FlightLevel; }
			// Flight has a wider cap: values up to 10 are stored, and 11 or more are ignored.
			set { if (value < 11) { playerSkillsModel.FlightLevel = value; } }
		}

		public override string ToString()
		{
			return string.Format("[PlayerSkills]: Magnet - {0}, Shield - {1}, TimeWarp - {2}, CrystalEnhancement - {3}, Flight - {4}",
			                     MagnetLevel, ShieldLevel, TimeWarpLevel, CrystalEnhancementLevel, FlightLevel);
		}
	}
}

/*
 * Persists the Player record to PlayersData.bin using the same reversed JSON scheme as the skills
 * file. Load must run before the purchase and selection helpers, since player stays null until
 * Load, Reload or SetPlayer assigns it. Every purchase, selection or replacement writes the shared
 * saved game and the whole file at once.
 */
using UnityEngine;
using System.IO;
using CytaVan.Utils;
using Newtonsoft.Json;

namespace CytaVan.Core
{
	class PlayerStatistic
	{
		public const string playerStatisticFileName = "PlayersData.bin";

		Player player;

		private static readonly PlayerStatistic _instance = new PlayerStatistic();
		public static PlayerStatistic Instance { get { return _instance; } }

		public Player Player{ get { return player; } }

		public void Save()
		{
			byte[] bytesToSave = GetDataForSave ();

			// As with skills, the shared saved game is written before this file.
			DonDestroyMonoSingleton<SavedGameService>.Instance.SaveGame ();

			IOSystem.SaveBytes (Application.persistentDataPath, playerStatisticFileName, ref bytesToSave, false, false);
		}

		public byte[] GetDataForSave()
		{
			string finalSerializedStringToSave = JsonConvert.SerializeObject (player);

			string reversedString = GameUtils.ReverseArrayManual (finalSerializedStringToSave, true);

			byte[] bytesToSave = System.Text.Encoding.ASCII.GetBytes (reversedString);

			return bytesToSave;
		}

		public void Load()
		{
			// A missing file starts a fresh Player, whereas the skills loader keeps the current
			// object.
			if (IOSystem.IsFileExist (Application.persistentDataPath, Path.GetFileName (playerStatisticFileName)))
			{
				var byteData = IOSystem.ReadBytes (Application.persistentDataPath, Path.GetFileName (playerStatisticFileName));

				ApplyData(byteData);
			}
			else
				player = new Player();
		}

		public void ApplyData(byte[] readData)
		{
			// The first character must exist, and it selects how the text is turned back into JSON
			// before deserializing.
			var stringData = System.Text.Encoding.ASCII.GetString(readData);

			var validString = stringData;

			// Check version of file parse and act accordingly
			if (GameStatisticNew.IsEncrypted (validString[0]))
				validString = GameUtils.ReverseArrayManual (stringData, true);
			else if (GameStatisticNew.IsReverse (validString[0]))
				validString = GameUtils.ReverseArrayManual (stringData, false);

			// Deserialize
			player = JsonConvert.DeserializeObject<Player> (validString);
		}

		public void Reload()
		{
			player = new Player();

			Save();
		}

		public void BuySuit(Player.PSuit suit)
		{
			// Adds to the owned list that IsSuitUnlocked reads, then saves.
			this.Player.AvailableSuits.Add(suit);
			Save ();
		}

		public bool IsSuitUnlocked(Player.PSuit suit)
		{
			return this.Player.AvailableSuits.Contains(suit);
		}

		public void BuyBike(Player.PBike bike)
		{
			this.Player.AvailableBikes.Add(bike);
			Save ();
		}

		public bool IsBikeUnlocked(Player.PBike bike)
		{
			return this.Player.AvailableBikes.Contains(bike);
		}

		public void BuyTransformation(Player.PTransformation transformation)
		{
			this.Player.AvailableTransformations.Add(transformation);
			Save ();
		}

		public bool IsTransformationUnlocked(Player.PTransformation tr)
		{
			return this.Player.AvailableTransformations.Contains(tr);
		}

		public void SelectSuit(Player.PSuit suit)
		{
			// The selection is stored as given, with no check against the owned list.
			this.Player.SelectedSuit = suit;
			Save ();
		}

		public void SelectBike(Player.PBike bike)
		{
			this.Player.SelectedBike = bike;
			Save ();
		}

		public void SelectTransformation(Player.PTransformation transformation)
		{
			this.Player.SelectedTransformation = transformation;
			Save ();
		}

		public void SetPlayer(Player newPlayer)
		{
			// Replaces the whole record and saves it straight away.
			player = newPlayer;
			Save ();
		}

	}
}

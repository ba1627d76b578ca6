/*
 * Holds the player's gold, saved as JSON in Wallet.cfg. Every Gold assignment calls
 * CommitAndNotify, even one with an unchanged value, and AppModel then saves the wallet.
 */
namespace BloomixQuest.Domain.App
{
	using CytaVan.Domain;
	using Newtonsoft.Json;
	using System.IO;
	using UnityEngine;
	using CytaVan.Utils;

	public class Wallet : DomainObject
    {
        private int _gold;
        /// <summary>
        /// Fixed at 100 with no setter, so a saved wallet cannot change it on load.
        /// </summary>
        private float _goldReward = 100f;

        public Wallet()
        {
            this.Gold = 0;
        }

        public int Gold
        {
            get { return this._gold; }
            set
            {
                this._gold = value;
                this.CommitAndNotify();
            }
        }

        public float GoldReward
        {
            get { return _goldReward; }
        }

        public static void Serialize(Wallet wallet)
        {
            string objectAsString = JsonConvert.SerializeObject(wallet);
            IOSystem.SaveStrings(Application.persistentDataPath, "Wallet.cfg", objectAsString, false, true);
        }

        /// <summary>
        /// A missing file yields a new wallet with 0 gold. With a file present, parsing goes
        /// through the Gold setter.
        /// </summary>
        public static Wallet Deserialize()
        {
            string objectAsString = string.Empty;
            Wallet settings = null;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("Wallet.cfg")))
            {
                objectAsString = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("Wallet.cfg"));
                settings = JsonConvert.DeserializeObject<Wallet>(objectAsString);
            }
            else
            {
                settings = new Wallet();
            }
            return settings;
        }
    }
}

/*
 * Tracks the selected mission scene and the character, suit, bike and transformation chosen for
 * it, saved as JSON in Mission.cfg. Each item getter builds a default on the first read of a null
 * field. The suit, bike and transformation defaults read Character first, so the default character
 * is created before them. Every setter calls CommitAndNotify, and OnObjectChanged from the
 * IObserver interface does nothing.
 */
namespace BloomixQuest.Domain.App.Settings
{
	using System;
	using CytaVan.Domain;
	using CytaVan.Utils;
	using BloomixQuest.Configuration;
	using BloomixQuest.Scene.Game;
	using Newtonsoft.Json;
	using UnityEngine;
	using System.Text;

	public class MissionSetting : DomainObject, CytaVan.Domain.Observer.IObserver
    {
        private Type _mission;

        /// <summary>
        /// These fields are public, so assigning them directly skips the property setters and sends
        /// no notification.
        /// </summary>
        public CharacterItem _character;
        public SuitItem _suit;
        public BikeItem _bike;
        public TransformItem _transformation;

        public MissionSetting()
        {
            // Goes through the setter, so the constructor already calls CommitAndNotify, before
            // anyone can have subscribed.
            this.Mission = typeof(ch_01_lvl_00);
        }

        public Type Mission
        {
            get { return _mission; }
            set
            {
                _mission = value;
                this.CommitAndNotify();
            }
        }

        public CharacterItem Character
        {
            // Never returns null: a missing character is replaced by the Bloom default, which goes
            // through the setter and notifies.
            get { if (_character == null) SetDefaultCharacter(); return _character; }
            set
            {
                _character = value; this.CommitAndNotify();
            }
        }

        public SuitItem Suit
        {
            get { if (_suit == null) SetDefaultSuit(); return _suit; }
            set
            {
                _suit = value;
                this.CommitAndNotify();
            }
        }

        public BikeItem Bike
        {
            get { if (_bike == null) SetDefaultBike(); return _bike; }
            set
            {
                _bike = value;
                this.CommitAndNotify();
            }
        }

        public TransformItem Transformation
        {
            get { if (_transformation == null) SetDefaultTransformation(); return _transformation; }
            set
            {
                _transformation = value;
                this.CommitAndNotify();
            }
        }


        public void SetDefaultCharacter()
        {
            this.Character = new CharacterItem(CharacterType.Bloom, true, true);
        }

        public void SetDefaultSuit()
        {
            // Ties the default suit to whatever character is current, creating the default
            // character if none is set.
            this.Suit = new SuitItem(SuitType.MainDress, this.Character.Type, true, true);
        }

        public void SetDefaultTransformation()
        {
            this.Transformation = new TransformItem(TransformType.Serenix, this.Character.Type, true, true);
        }

        public void SetDefaultBike()
        {
            this.Bike = new BikeItem(BikeType.Scooter, this.Character.Type, true, true);
        }

        public void OnObjectChanged(object observable)
        {

        }

        public static void Serialize(MissionSetting missionSettings)
        {
            string objectAsString = JsonConvert.SerializeObject(missionSettings);
            IOSystem.SaveStrings(Application.persistentDataPath, "Mission.cfg", objectAsString, false);
        }

        /// <summary>
        /// Without a file the result has mission ch_01_lvl_00 and null items, which turn into
        /// defaults when first read. The file is read as bytes and decoded as ASCII before parsing.
        /// </summary>
        public static MissionSetting Deserialize()
        {
            MissionSetting missionSettings = null;
            if (IOSystem.IsFileExist(Application.persistentDataPath, "Mission.cfg"))
            {
                byte[] bytes = IOSystem.ReadBytes(Application.persistentDataPath, "Mission.cfg");
                string dataAsJson = Encoding.ASCII.GetString(bytes);
                missionSettings = JsonConvert.DeserializeObject<MissionSetting>(dataAsJson);
            }
            else
            {
                missionSettings = new MissionSetting();
            }

            return missionSettings;
        }

        /// <summary>
        /// These wrappers only call the property setters, so they notify just as a direct
        /// assignment would.
        /// </summary>
        public void SetCharacter(CharacterItem item)
        {
            this.Character = item;
        }

        public void SetSuit(SuitItem item)
        {
            this.Suit = item; 
        }

        public void SetTransformation(TransformItem item)
        {
            this.Transformation = item;
        }

        public void SetBike(BikeItem item)
        {
            this.Bike = item;
        }
    }
}

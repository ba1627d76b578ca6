/*
 * Holds music and sound-effect volume and a record flag, saved as JSON in GameSettings.cfg. The
 * volume setters clamp to 0..1 and notify only on a real change, while EnableRecord notifies on
 * every assignment. AppModel reacts to the notification by calling Serialize.
 */
namespace BloomixQuest.Domain.App.Settings
{
	using CytaVan.Domain;
	using CytaVan.Utils;
	using System.IO;
	using Newtonsoft.Json;
	using UnityEngine;

	public class GameSetting : DomainObject
    {
        public const float DEFAULT_SFX_VOLUME = .57f;
        public const float DEFAULT_MUSIC_VOLUME = .5f;

        private float _musicVolume;
        private float _sfxVolume;
        /// <summary>
        /// Starts true, and a fresh instance also gets the default volumes 0.57 and 0.5 from the
        /// constructor.
        /// </summary>
        private bool _enableRecord = true;

        public GameSetting()
        {
            _sfxVolume = DEFAULT_SFX_VOLUME;
            _musicVolume = DEFAULT_MUSIC_VOLUME;
        }

        public float MusicVolume
        {
            get { return _musicVolume; }
            set
            {
                // For example 1.4 becomes 1 and -0.2 becomes 0. A value equal to the stored one
                // within Mathf.Epsilon changes nothing and triggers no save.
                float vol = Mathf.Clamp01(value);
                if (Mathf.Abs(_musicVolume - vol) > Mathf.Epsilon)
                {
                    _musicVolume = vol;
                    this.CommitAndNotify();
                }
            }
        }

        public float SoundFxVolume
        {
            get { return _sfxVolume; }
            set
            {
                float vol = Mathf.Clamp01(value);
                if (Mathf.Abs(_sfxVolume - vol) > Mathf.Epsilon)
                {
                    _sfxVolume = vol;
                    this.CommitAndNotify();
                }
            }
        }

        public bool EnableRecord
        {
            get { return _enableRecord; }
            set
            {
                _enableRecord = value;
                this.CommitAndNotify();
            }
        }

        public static void Serialize(GameSetting objectToSerialize)
        {
            string objectAsString = JsonConvert.SerializeObject(objectToSerialize);
            IOSystem.SaveStrings(Application.persistentDataPath, "GameSettings.cfg", objectAsString, false);
        }

        /// <summary>
        /// With no file a default instance is returned. Newtonsoft uses the parameterless
        /// constructor and then the public setters, so saved volumes are clamped again and keys
        /// missing from the file keep their defaults.
        /// </summary>
        public static GameSetting Deserialize()
        {
            string objectAsString = string.Empty;
            GameSetting settings = null;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("GameSettings.cfg")))
            {
                objectAsString = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("GameSettings.cfg"));
                settings = JsonConvert.DeserializeObject<GameSetting>(objectAsString);
            }
            else
            {
                settings = new GameSetting();
            }

            return settings;
        }

    }
}

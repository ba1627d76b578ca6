/*
 * Holds a game-service player's identity, score and profile photo, and caches the photo on disk as
 * a PNG named after the player id under the persistent data path.
 */
using UnityEngine;
using System.IO;
using CytaVan.Domain;

namespace CytaVan.Domain {
    public class GameServicePlayer : DomainObject {
        public string PlayerId;
        public string Alias;
        public string DisplayName;
        public bool IsFriend;
        public bool HasProfilePhoto;
        public Texture2D ProfilePhoto;
        public string ProfilePhotoPath;
        private GameServiceScore _score;

        public GameServiceScore Score {
            get {
                // The score is created on first read, and again after being set to null, so this
                // getter never returns null.
                if (_score == null) {
                    _score = new GameServiceScore();
                }
                return _score;
            }
            set {
                _score = value;
            }
        }

        public bool hasProfilePhoto {
            get {
                if (string.IsNullOrEmpty(ProfilePhotoPath)) {
                    // The path is filled only when empty; for PlayerId "G:123" the file name
                    // becomes "G123.png", since colons are stripped from the name before it is
                    // joined with persistentDataPath.
                    this.ProfilePhotoPath = Path.Combine(Application.persistentDataPath, string.Format("{0}.png", this.PlayerId).Replace(":", string.Empty));
                }
                return File.Exists(ProfilePhotoPath);
            }
        }

        public void LoadPhoto() {
            if (hasProfilePhoto) {
                byte[] fileData = File.ReadAllBytes(ProfilePhotoPath);
                // LoadImage replaces the initial 2x2 size with the size of the decoded image.
                Texture2D texture = new Texture2D(2, 2);
                bool loaded = texture.LoadImage(fileData);
                ProfilePhoto = texture;
            }
        }
        public void SavePhoto(Texture2D profilePhoto){
            ProfilePhoto = profilePhoto;
            // This writes to ProfilePhotoPath as it stands, which is set only by direct assignment
            // or by reading hasProfilePhoto.
            File.WriteAllBytes(ProfilePhotoPath, profilePhoto.EncodeToPNG());
        }
    }
}

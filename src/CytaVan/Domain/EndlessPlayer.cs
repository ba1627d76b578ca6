/*
 * A player profile whose photo lives as a PNG in persistent storage; the path is worked out on
 * demand and the image is loaded into a texture.
 */
using System.IO;
using UnityEngine;

namespace CytaVan.Domain
{
	public class EndlessPlayer : DomainObject
	{
		public string PlayerId;
		public string Alias;
		public string DisplayName;
		public bool IsFriend;
		public bool HasProfilePhoto;
		public Texture2D ProfilePhoto;
		public string ProfilePhotoPath;

		private EndlessScore _score;

		public EndlessScore Score
		{
			get
			{
				if( _score == null )
					_score = new EndlessScore();

				return _score;
			}

			set
			{
				_score = value;
			}
		}

		/// <summary>
		/// On first read this fills ProfilePhotoPath from PlayerId with colons removed, so id "a:b"
		/// gives "ab.png"; an empty PlayerId gives ".png". It reads the file system and never sets
		/// the HasProfilePhoto field.
		/// </summary>
		public bool hasProfilePhoto
		{
			get
			{
				if( string.IsNullOrEmpty( ProfilePhotoPath ) )
					ProfilePhotoPath = Path.Combine( Application.persistentDataPath, string.Format( "{0}.png", PlayerId ).Replace( ":", string.Empty ));

				return File.Exists( ProfilePhotoPath );
			}
		}

		public void LoadPhoto()
		{
			if( !hasProfilePhoto )
				return;

			var bytes = File.ReadAllBytes( ProfilePhotoPath );
			// The 1x1 size is a placeholder, since LoadImage resizes the texture to the image. If
			// decoding fails, ProfilePhoto keeps its earlier value.
			var photo = new Texture2D ( 1, 1 );
			if( !photo.LoadImage( bytes ) )
				return;

			ProfilePhoto = photo;
		}
	}

}

/*
 * Serializable data for one showroom entry: a suit or a transformation, its localization keys and
 * image names, and either a crystal price or a store product id. Each of the three constructors
 * sets the title, description, sprite path and locked text. After that they differ: a suit with an
 * int crystal price, a suit with a product id, or a transformation with a name. Fields that a
 * constructor does not set keep their defaults, so strings are null, numbers are zero, booleans
 * are false and the enums hold their default value.
 */
namespace Draretec.Domain
{


    using static Player;

	using System;

	[System.Serializable]
	public class ShowroomObject
	{
		#region Inspector

		public PTransformation Transformation;

		public PSuit Suit;

		public bool IsActive;

		public bool IsLocked;

		public string Title;

		public string ShopText;

		public string BackText;
        
		public string Description;
        
		public string NecklaceImage;

		public int Price;

		public bool IsNew;

		public string Name;

		public string UnlockableItemName;

		#endregion


        public string Tag;

		public int CrystalPrice;

        public string ProductId;

        public string DressImage;

        public string TransformImage;

        public string LogoImage;

        public string _lockedText;

        public string SpritePath;

        /// <summary>
        /// Crystal-priced suit. ProductId stays null, which ShowroomView turns into an empty string
        /// before it looks up the price.
        /// </summary>
        public ShowroomObject(string title, 
			string description,
			string spritePath,
			string lockedText,
			PSuit suit,
			int val)
        {
            this.Title = title;
            this.Description = description;
			this.SpritePath = spritePath;
			this._lockedText = lockedText;
            this.Suit = suit;
			this.CrystalPrice = val;
        }
        /// <summary>
        /// Store-purchased suit. CrystalPrice stays 0.
        /// </summary>
        public ShowroomObject(string title, 
			string description,
			string spritePath,
			string lockedText,
			PSuit suit,
			string productId)
        {
            this.Title = title;
            this.Description = description;
			this.SpritePath = spritePath;
			this._lockedText = lockedText;
            this.Suit = suit;
			this.ProductId = productId;
        }
        /// <summary>
        /// Transformation entry. Name is set only here, so suit entries keep a null Name, which
        /// ShowroomView uses as the item's GameObject name and as the key for the title lookup.
        /// </summary>
        public ShowroomObject(string title, 
		    string description,
		    string spritePath,
		    string lockedText,
		    PTransformation transformation,
		    string name)
        {
            this.Title = title;
            this.Description = description;
		    this.SpritePath = spritePath;
		    this._lockedText = lockedText;
            this.Transformation = transformation;
			this.Name = name;
        }
	}
}

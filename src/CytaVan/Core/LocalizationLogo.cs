using UnityEngine;

namespace CytaVan.Core {
	/// <summary>
	/// Localization logo.
	/// </summary>
	[DisallowMultipleComponent]
	public class LocalizationLogo : MonoBehaviour {

		/// <summary>
		/// The name of the logo.
		/// </summary>
		[SerializeField]
		private string _logoName = "mivezo_logo";

		/// <summary>
		/// Logo.
		/// </summary>
		protected tk2dSprite _logo;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start() {
			// Cached here, but ChangeLanguageCommand also looks the sprite up itself, since it is
			// public and may run before Start.
			_logo = GetComponent<tk2dSprite>();

			ChangeLanguageCommand();
		}

		/// <summary>
		/// Changes the language command.
		/// </summary>
		public void ChangeLanguageCommand() {
			if (_logo == null) {
			    _logo = GetComponent<tk2dSprite>();
			}

		    if (_logo != null) {
			    string logoSpriteName = _logoName;
				// The localized value for _logoName is used as the sprite name to show.
				_logo.SetSprite(Localization.Instance.GetValueByKey(logoSpriteName, "logo_mivezo_darkwaters"));
			}
		}
	}

}

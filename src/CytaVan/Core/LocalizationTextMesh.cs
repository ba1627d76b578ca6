using UnityEngine;

namespace CytaVan.Core {
	/// <summary>
	/// Localization text mesh.
	/// </summary>
	[DisallowMultipleComponent]
	public class LocalizationTextMesh : MonoBehaviour {

		/// <summary>
		/// The localization key.
		/// </summary>
		private string _localizationKey = string.Empty;

		/// <summary>
		/// Mesh.
		/// </summary>
		protected TextMesh _textMesh;

		/// <summary>
		/// Raises the enable event.
		/// </summary>
		private void OnEnable() {
			ChangeLanguageCommand();
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <returns>The key.</returns>
		protected virtual string GetKey() {
			// The default key is the mesh's current text; subclasses may override this to supply a
			// fixed key.
			return _textMesh != null ? _textMesh.text : string.Empty;
		}

		/// <summary>
		/// Changes the language command.
		/// </summary>
		public void ChangeLanguageCommand() {
		    if (_textMesh == null) {
		        _textMesh = GetComponent<TextMesh>();
            }

		    if (_textMesh != null) {
                // The key is taken once, from the authored text. Later calls reuse it, because by
                // then the mesh text holds the translation rather than the key.
                if (string.IsNullOrEmpty(_localizationKey)) {
                    _localizationKey = GetKey();
                }

                Localization.Instance.LocalizeTextMesh(_textMesh, _localizationKey, _localizationKey);
            }
		}
	}

}

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace CytaVan.Core
{
	/// <summary>
	/// Texts of the current language, read from the Resources text asset "Localization/Localization"
	/// (a LocalizeLanguages JSON: locales maps a locale key such as "en_US" to a language entry in
	/// localization). The chosen locale is kept in PlayerPrefs "Locale"; without one it is English. A
	/// key missing from the current language falls back to English, then to the given default, then
	/// to the key itself.
	/// </summary>
	public class Localization : DonDestroyMonoSingleton<Localization>
	{
		public const string DefaultLocale = "en_US";
		private const string LocalePrefsKey = "Locale";
		private const string ResourcePath = "Localization/Localization";

		private LocalizeLanguages _languages = new LocalizeLanguages();
		private KeyValueLocalize _english = new KeyValueLocalize();
		private KeyValueLocalize _current = new KeyValueLocalize();
		private string _locale = DefaultLocale;

		/// <summary>
		/// Authored alignment of each mesh that a language rule has changed, so that another
		/// language starts again from the authored value.
		/// </summary>
		private readonly Dictionary<TextMesh, TextAlignment> _authoredAlignments = new Dictionary<TextMesh, TextAlignment>();

		public event Action languageChangedAction;

		public string Locale
		{
			get { return _locale; }
		}

		public string this[string key]
		{
			get { return GetValueByKey(key); }
		}

		protected override void OnCreate()
		{
			base.OnCreate();

			TextAsset asset = Resources.Load<TextAsset>(ResourcePath);
			if (asset != null)
			{
				_languages = JsonConvert.DeserializeObject<LocalizeLanguages>(asset.text);
			}

			_english = GetLanguage(DefaultLocale);

			string locale = DefaultLocale;
			if (PlayerPrefs.HasKey(LocalePrefsKey) && _languages.locales.ContainsKey(PlayerPrefs.GetString(LocalePrefsKey)))
			{
				locale = PlayerPrefs.GetString(LocalePrefsKey);
			}
			_locale = locale;
			_current = GetLanguage(locale);
		}

		public static string GetValue(string key, string defaultValue = null)
		{
			return Instance.GetValueByKey(key, defaultValue);
		}

		/// <summary>
		/// inEnglish reads the English text whatever the current language (used for mails to
		/// support).
		/// </summary>
		public string GetValueByKey(string key, string defaultValue = null, bool inEnglish = false)
		{
			string value;
			if (key != null)
			{
				if (!inEnglish && _current.localizeItems.TryGetValue(key, out value))
					return value;
				if (_english.localizeItems.TryGetValue(key, out value))
					return value;
			}
			return defaultValue ?? key;
		}

		/// <summary>
		/// An unknown locale key is ignored. Otherwise the choice is saved, the localized meshes and
		/// logos on screen are refreshed and languageChangedAction is raised.
		/// </summary>
		public void SetLanguage(string localeKey)
		{
			if (localeKey == null || !_languages.locales.ContainsKey(localeKey))
				return;

			_locale = localeKey;
			_current = GetLanguage(localeKey);
			PlayerPrefs.SetString(LocalePrefsKey, localeKey);
			PlayerPrefs.Save();

			foreach (LocalizationTextMesh textMesh in FindObjectsOfType<LocalizationTextMesh>())
				textMesh.ChangeLanguageCommand();
			foreach (LocalizationLogo logo in FindObjectsOfType<LocalizationLogo>())
				logo.ChangeLanguageCommand();

			if (languageChangedAction != null)
				languageChangedAction();
		}

		public void LocalizeTextMesh(TextMesh textMesh, string key, string defaultValue = null)
		{
			textMesh.text = GetValueByKey(key, defaultValue);
			ConfigTextMesh(textMesh);
		}

		/// <summary>
		/// Applies the current language's alignment rule to the mesh; the text is left as it is.
		/// </summary>
		public void ConfigTextMesh(TextMesh textMesh)
		{
			TextAlignment authored;
			if (!_authoredAlignments.TryGetValue(textMesh, out authored))
				authored = textMesh.alignment;

			TextAlignment mapped;
			if (_current.rules.alignments.TryGetValue(authored, out mapped))
			{
				_authoredAlignments[textMesh] = authored;
				textMesh.alignment = mapped;
			}
			else if (_authoredAlignments.Remove(textMesh))
			{
				textMesh.alignment = authored;
			}
		}

		private KeyValueLocalize GetLanguage(string locale)
		{
			string language;
			KeyValueLocalize entry;
			if (_languages.locales.TryGetValue(locale, out language) && _languages.localization.TryGetValue(language, out entry))
				return entry;
			return new KeyValueLocalize();
		}
	}
}

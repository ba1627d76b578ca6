/*
 * Plain data holders for loaded localization: per-language strings with alignment and font rules,
 * plus shared font paths, font materials and locales.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Core
{
	public class LocalizeRules
	{
		public Dictionary<TextAlignment, TextAlignment> alignments = new Dictionary<TextAlignment, TextAlignment>();
        public Dictionary<string, string> fonts = new Dictionary<string, string>();
	}

	public class KeyValueLocalize
	{
		/// <summary>
		/// All fields start as empty collections, so a freshly built object can be read without
		/// null checks.
		/// </summary>
		public LocalizeRules rules = new LocalizeRules();
		public Dictionary<string, string> localizeItems = new Dictionary<string, string>();
	}

	public class LocalizeLanguages
	{
        //font name, path on PC relative to Assets/Resources/
		public Dictionary<string, string> fonts = new Dictionary<string, string>();

        //font name, material name
        public Dictionary<string, string> fontsCustomMaterials = new Dictionary<string, string>();

		public Dictionary<string, string> locales = new Dictionary<string, string>();
		public Dictionary<string, KeyValueLocalize> localization = new Dictionary<string, KeyValueLocalize>();
	}
}

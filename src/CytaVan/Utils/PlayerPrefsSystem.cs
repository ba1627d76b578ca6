/*
 * Wraps Unity's PlayerPrefs key lookup in a static helper.
 */
using UnityEngine;

namespace CytaVan.Utils
{
	public class PlayerPrefsSystem
	{
		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}
	}
}

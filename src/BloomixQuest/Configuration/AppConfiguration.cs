/*
 * Exposes the app name and version as static strings and composes FullVersion and FullName from
 * them; static initializers run in text order, so the composed fields must stay below their parts.
 */
using UnityEngine;
using CytaVan.Core;

namespace BloomixQuest.Configuration
{
	[AppSingleton]
	public class AppConfiguration : MonoSingleton<AppConfiguration>
	{
        public static readonly string Name = "Bloomix Quest";

        public static readonly string Version = "2.0.1";
        public static readonly string Build = "1891";

        public static readonly string FullVersion = Version + " build " + Build;
        public static readonly string FullName = Name + " " + FullVersion;
    }
}

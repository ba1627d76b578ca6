using CytaVan.Utils;
using UnityEngine;

namespace BloomixQuest.Host
{
	public static partial class SceneTable
	{
		/// <summary>
		/// The internet check runs from the first scene on (it keeps itself across scenes), so it
		/// has an answer when the game services sign in 1.1 s after start.
		/// </summary>
		private static void Scene_SplashScene(GameObject root)
		{
			new GameObject("CheckInternetService", typeof(CheckInternetService));
		}
	}
}

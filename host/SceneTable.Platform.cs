/*
 * Builds the downloading scene by adding, under its root, a DownloadingView object carrying the
 * view and controller components.
 */
using BloomixQuest.UI.Downloading;
using UnityEngine;

namespace BloomixQuest.Host
{
	public static partial class SceneTable
	{
		private static void Scene_DownloadingScene(GameObject root)
		{
			Add(root, "DownloadingView", typeof(DownloadingView), typeof(DownloadingController));
		}
	}
}

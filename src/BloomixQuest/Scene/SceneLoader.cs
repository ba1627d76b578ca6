using System;
using System.Linq;
using CytaVan.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BloomixQuest.Scene
{
	/// <summary>
	/// Opens scenes by their controller type ([SceneName]). With the loading screen the scene marked
	/// [LoadingScene] opens first and asks for the next scene with LoadNextScene, which loads it
	/// asynchronously (CurrentAsyncOperation). Flags after the first are not used by this loader.
	/// </summary>
	public static class SceneLoader
	{
		private static Type _nextScene;

		public static AsyncOperation CurrentAsyncOperation { get; private set; }

		public static Type NextScene
		{
			get { return _nextScene; }
		}

		public static void LoadScene<T>(bool withLoadingScene = false)
		{
			LoadScene(typeof(T), withLoadingScene);
		}

		public static void LoadScene(Type scene, bool withLoadingScene = false, params bool[] options)
		{
			_nextScene = scene;
			if (withLoadingScene)
				SceneManager.LoadScene(GetSceneName(GetLoadingScene()));
			else
				SceneManager.LoadScene(GetSceneName(scene));
		}

		public static void LoadNextScene()
		{
			if (_nextScene != null)
				CurrentAsyncOperation = SceneManager.LoadSceneAsync(GetSceneName(_nextScene));
		}

		public static void OnSceneChanged()
		{
			CurrentAsyncOperation = null;
		}

		public static string GetSceneName(Type scene)
		{
			var attribute = (SceneNameAttribute)Attribute.GetCustomAttribute(scene, typeof(SceneNameAttribute), false);
			return attribute != null ? attribute.Name : scene.Name;
		}

		private static Type GetLoadingScene()
		{
			return typeof(SceneLoader).Assembly.GetTypes().First(t => Attribute.IsDefined(t, typeof(LoadingSceneAttribute)));
		}
	}
}

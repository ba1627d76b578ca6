using System;
using System.Linq;
using CytaVan.Core;
using UnityEngine;

namespace CytaVan.Scene
{
	/// <summary>
	/// Root component of a scene: OnLoad runs when the scene is created, OnLoaded before its first
	/// frame and OnClose when it is unloaded. Each scene makes sure the [AppSingleton]s exist: the
	/// first one creates them, later ones find them alive.
	/// </summary>
	public class SceneController : MonoBehaviour
	{
		protected virtual void OnLoad()
		{
		}

		protected virtual void OnLoaded()
		{
		}

		protected virtual void OnClose()
		{
		}

		private void Awake()
		{
			CreateAppSingletons(GetType().Assembly);
			OnLoad();
		}

		private void Start()
		{
			OnLoaded();
		}

		private void OnDestroy()
		{
			OnClose();
		}

		private static void CreateAppSingletons(System.Reflection.Assembly assembly)
		{
			var types = assembly.GetTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(MonoBehaviour)) && Attribute.IsDefined(t, typeof(AppSingletonAttribute)));
			foreach (var type in types)
				typeof(CytaVan.MonoSingleton<>).MakeGenericType(type).GetProperty("Instance").GetValue(null, null);
		}
	}
}

using System;
using System.Linq;
using CytaVan.Core;
using UnityEngine;

namespace CytaVan.Scene
{
	/// <summary>
	/// Root component of a scene: OnLoad runs when the scene is created, OnLoaded before its first
	/// frame and OnClose when it is unloaded. Each scene makes sure the [AppSingleton]s exist: the
	/// first creates them; later scenes find them alive, or create again any that were destroyed.
	/// </summary>
	public class SceneController : MonoBehaviour
	{
		private static Type[] _appSingletons;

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
			if (_appSingletons == null)
				_appSingletons = assembly.GetTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(MonoBehaviour)) && Attribute.IsDefined(t, typeof(AppSingletonAttribute))).ToArray();
			foreach (var type in _appSingletons)
				typeof(CytaVan.MonoSingleton<>).MakeGenericType(type).GetProperty("Instance").GetValue(null, null);
		}
	}
}

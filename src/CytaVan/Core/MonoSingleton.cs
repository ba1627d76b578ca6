using System;
using UnityEngine;

namespace CytaVan
{
	/// <summary>
	/// Lazy scene singleton: Instance finds the component in the scene or creates it on a new object.
	/// All MonoSingleton forms of one T share the same instance. OnCreate runs once in Awake, OnQuit
	/// on application quit and OnReleaseResource on destroy. A type marked [AppSingleton] lives for
	/// the whole application; a kept-alive one created again replaces the earlier.
	/// </summary>
	public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return _instance;
			}
		}

		public static bool IsAlive
		{
			get { return _instance != null; }
		}

		private void Awake()
		{
			// A kept-alive singleton made again (a level instantiating its own) takes over from the
			// one an earlier scene left.
			if (_instance != null && _instance != this && KeepAlive)
				Destroy(_instance.gameObject);
			if (_instance == null || KeepAlive)
				_instance = this as T;
			if (KeepAlive)
				DontDestroyOnLoad(gameObject);
			OnCreate();
		}

		protected virtual bool KeepAlive
		{
			get { return Attribute.IsDefined(GetType(), typeof(CytaVan.Core.AppSingletonAttribute)); }
		}

		protected virtual void OnCreate()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnQuit()
		{
		}

		protected virtual void OnReleaseResource()
		{
		}

		private void OnApplicationQuit()
		{
			OnQuit();
		}

		private void OnDestroy()
		{
			OnReleaseResource();
			if (_instance == this)
				_instance = null;
		}
	}
}

namespace CytaVan.Core
{
	public abstract class MonoSingleton<T> : CytaVan.MonoSingleton<T> where T : MonoBehaviour
	{
	}

	/// <summary>
	/// Singleton that survives scene loads.
	/// </summary>
	public abstract class DonDestroyMonoSingleton<T> : CytaVan.MonoSingleton<T> where T : MonoBehaviour
	{
		protected override bool KeepAlive
		{
			get { return true; }
		}
	}
}

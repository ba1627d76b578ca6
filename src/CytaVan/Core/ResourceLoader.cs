using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Core
{
	/// <summary>
	/// Resources registered under short names. Each one is loaded from its Resources path on
	/// first use and kept until Clear.
	/// </summary>
	public class ResourceLoader<T> where T : Object
	{
		private readonly Dictionary<string, string> _paths = new Dictionary<string, string>();
		private readonly Dictionary<string, T> _loaded = new Dictionary<string, T>();

		/// <summary>
		/// Registering a name again points it at the new path.
		/// </summary>
		public void Add(string name, string path)
		{
			_paths[name] = path;
			_loaded.Remove(name);
		}

		/// <summary>
		/// Null when the name is not registered or nothing is at its path.
		/// </summary>
		protected T GetObjectByName(string name)
		{
			T resource;
			if (_loaded.TryGetValue(name, out resource) && resource != null)
				return resource;

			string path;
			if (!_paths.TryGetValue(name, out path))
			{
				MonoLog.LogError(MonoLog.Channel.Core, "ResourceLoader::GetObjectByName " + name + " is not registered");
				return null;
			}

			resource = Resources.Load<T>(path);
			if (resource != null)
				_loaded[name] = resource;
			return resource;
		}

		/// <summary>
		/// Forgets every registered name and loaded resource.
		/// </summary>
		public virtual void Clear()
		{
			_paths.Clear();
			_loaded.Clear();
		}
	}
}

using System;

namespace CytaVan.Scene
{
	/// <summary>
	/// Names the Unity scene that a scene controller belongs to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class SceneNameAttribute : Attribute
	{
		public string Name { get; private set; }
		public bool IsGameScene { get; private set; }

		public SceneNameAttribute(string name, bool isGameScene = true)
		{
			Name = name;
			IsGameScene = isGameScene;
		}
	}

	/// <summary>
	/// Names the asset bundle a scene comes from.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class BundleSceneAttribute : Attribute
	{
		public string Bundle { get; private set; }

		public BundleSceneAttribute(string bundle)
		{
			Bundle = bundle;
		}
	}

	/// <summary>
	/// Marks the scene shown while another scene loads.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class LoadingSceneAttribute : Attribute
	{
	}
}

using System;
using CytaVan.Core;

namespace CytaVan.Core.Input
{
	/// <summary>
	/// Keeps which scene's input events are on; each scene enables its own when it has loaded.
	/// </summary>
	public class InputManager : DonDestroyMonoSingleton<InputManager>
	{
		public Type EnabledScene { get; private set; }

		public void EnableInputEvents(Type sceneType)
		{
			EnabledScene = sceneType;
		}
	}
}

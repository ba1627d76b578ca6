using System.Reflection;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// Calls into views and controllers as their buttons and callbacks would.
	/// </summary>
	internal static class Handlers
	{
		/// <summary>
		/// Calls the target's handler (public or not) with these arguments.
		/// </summary>
		public static void Tap(object target, string handler, params object[] args)
		{
			target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}
	}
}

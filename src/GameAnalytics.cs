/*
 * Provides an analytics singleton whose static log methods can be called from anywhere without
 * holding an instance. Only the creation-time bookkeeping does any work.
 */
using System;
using CytaVan.Core;

/// <summary>
/// Singleton kept across scene loads. Every logging method has an empty body, so calls cost
/// nothing and record nothing.
/// </summary>
public class GameAnalytics : DonDestroyMonoSingleton<GameAnalytics> {

	#region events
	#endregion

	#region consts
	#endregion

	#region members
	/// <summary>
	/// Local wall-clock time, captured through the singleton's OnCreate hook when the instance is
	/// created.
	/// </summary>
	private DateTime _initialDateTime;

	public int MainMenuTransition;

	#endregion

	#region get/set
	#endregion

	#region unity
	#endregion

	#region local functionality
	#endregion

	#region public functionality

	protected override void OnCreate()
	{
		_initialDateTime = System.DateTime.Now;
	}

	public static void InitAnalytics()
	{
	}

	public static void StopAnalytics()
	{
	}

	public static void LogException(string description , bool isFatal = false)
	{
	}

	public static void LogScreen(string screenName)
	{
	}

	public static void LogEvent(string category, string action, string label = "", int value = 0)
	{
	}

	/// <summary>
	/// The parameters describe an in-app purchase record, but none of them are read.
	/// </summary>
	public static void LogInApp(string transactionId, string name, string SKU, float price, int quantity = 1, string category = "", string currencyCode = "")
	{
	}

	public void TrackEndTutorial(bool isCompleted, int collideCount)
	{
	}

	#endregion

	#region event callbacks
	#endregion

	#region coroutines
	#endregion
}

using UnityEngine;

/// <summary>
/// Logging by channel. Every message goes to the Unity console prefixed with its channel.
/// </summary>
public static class MonoLog
{
	public enum Channel
	{
		All,
		Animations,
		Audio,
		Bonuses,
		Boss,
		BossBattle,
		Core,
		Exception,
		Game,
		Player,
		Pursuit,
		Puzzle,
		Quality,
		Statistic
	}

	public static void Log(Channel channel, object message)
	{
		Debug.Log(Format(channel, message));
	}

	public static void LogWarning(Channel channel, object message)
	{
		Debug.LogWarning(Format(channel, message));
	}

	public static void LogError(Channel channel, object message)
	{
		Debug.LogError(Format(channel, message));
	}

	static string Format(Channel channel, object message)
	{
		return "[" + channel + "] " + message;
	}
}

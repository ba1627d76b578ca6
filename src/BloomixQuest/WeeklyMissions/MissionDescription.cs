using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One weekly mission as read from Resources "Missions/Missions" and saved in CurrentMission.cfg.
/// "parameters" holds type, description, reward (and monsterName); "specifyParameters" holds the
/// thresholds (or levelName) and, once paid out, "alreadyCompleted".
/// </summary>
[Serializable]
public class MissionDescription
{
	public Dictionary<string, object> parameters = new Dictionary<string, object>();

	public Dictionary<string, object> specifyParameters = new Dictionary<string, object>();

	/// <summary>
	/// Looks in parameters first, then in specifyParameters. A missing key gives default(T).
	/// JSON arrays come back as JArray, so they are converted here.
	/// </summary>
	public T GetValueByKey<T>(string key)
	{
		object value;
		if (!parameters.TryGetValue(key, out value) && !specifyParameters.TryGetValue(key, out value))
		{
			return default(T);
		}

		if (value is T)
		{
			return (T)value;
		}

		if (value is JToken)
		{
			return ((JToken)value).ToObject<T>();
		}

		return (T)Convert.ChangeType(value, typeof(T));
	}

	public string[] GetMissionTypes()
	{
		return GetValueByKey<string[]>("type");
	}

	/// <summary>
	/// Localization key of the mission text.
	/// </summary>
	public string GetMissionDescription()
	{
		return GetValueByKey<string>("description");
	}

	public int GetReward()
	{
		return GetValueByKey<int>("reward");
	}

	/// <summary>
	/// The level the mission must be played on, or an empty string when any level will do.
	/// </summary>
	public string GetSpecifyLevel()
	{
		return GetValueByKey<string>("levelName") ?? string.Empty;
	}
}

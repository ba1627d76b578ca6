using UnityEngine;

/// <summary>
/// Build information of the running application, read from the player settings.
/// </summary>
public static class ApplicationConfiguration
{
	public static string applicationName
	{
		get { return Application.productName; }
	}

	public static string applicationBundleVersion
	{
		get { return Application.version; }
	}

	public static string applicationFullVersion
	{
		get { return Application.version; }
	}

	/// <summary>
	/// The bundle version as one number: its digits in order, so "1.2.5" is 125; 0 without digits.
	/// </summary>
	public static int applicationBundleVersionDigitalFormat
	{
		get
		{
			int result = 0;
			foreach (char c in applicationBundleVersion)
			{
				if (c >= '0' && c <= '9')
					result = result * 10 + (c - '0');
			}
			return result;
		}
	}
}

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

	public static string applicationFullVersion
	{
		get { return Application.version; }
	}
}

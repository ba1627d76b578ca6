// Stand-in for the studio's own SDK binding (CytaVanSdkBinding), which only forwards these calls to a native
// SDK (push service, rich-media banners, network-state and crash reporting) that is not here. It keeps what
// was asked of it and shows nothing.
using System;
using CytaVan.Core;

public class CytaVanSdkBinding : DonDestroyMonoSingleton<CytaVanSdkBinding>
{
	public int AppId { get; private set; }
	public string ApiKey { get; private set; }
	public bool ApplicationNotificationEnabled { get; private set; }
	public bool RichMediaSessionStarted { get; private set; }
	public bool PushSessionStarted { get; private set; }
	public bool NetworkStateNotificationStarted { get; private set; }

	public void AMEnableApplicationNotification()
	{
		ApplicationNotificationEnabled = true;
	}

	public void CytaVanSdkConfigure(int appId, string apiKey)
	{
		AppId = appId;
		ApiKey = apiKey;
	}

	public void AMRichMediaStartSessionWithOptions(bool autoShow, bool testMode, string userId, string orientation)
	{
		RichMediaSessionStarted = true;
	}

	public void AMPushServiceStartSession(int appId, string apiKey, string senderId)
	{
		PushSessionStarted = true;
	}

	public void AMStartNetworkStateNotification()
	{
		NetworkStateNotificationStarted = true;
	}

	/// <summary>
	/// The native SDK crashes the app on purpose (crash-report test).
	/// </summary>
	public void AMCrashApp()
	{
		throw new InvalidOperationException("CytaVanSdkBinding: test crash");
	}
}

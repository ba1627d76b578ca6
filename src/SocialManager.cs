/*
 * Static wrappers for alerts, mail, URLs and an SDK crash call, with the social posting methods
 * left empty.
 */
using UnityEngine;
using CytaVan.Core;

public static class SocialManager
{
	// Test
	public static void Crash()
	{
		CytaVanSdkBinding.Instance.AMCrashApp();
	}
	
	public static void ShowAlert(string title, string msg)
	{
		AndroidMessage.Create (title, msg);
	}
	
	public static void ETShowMailComposer(string adress, string subject, string body)
	{
		// The argument order differs from this method's own: body comes before subject, and the
		// address goes fourth.
		AndroidSocialGate.SendMail(string.Empty, body, subject, adress, null); 
	}

	public static bool ETIsEmailAvailable()
	{
		// Always reports mail as available.
		return true;
	}

	public static void ETOpenURL(string adress)
	{
		Application.OpenURL(adress);
	}

	// not supported yet
	public static void SNPostToFacebook(string linkToAppStore, string promoText, string linkToImage)
	{
	}

	// not supported yet
	public static void SNPostToTwitter(string linkToAppStore, string promoText, string linkToImage)
	{
	}

	// not supported yet
	public static void SNPostToVK(string linkToAppStore, string promoText, string linkToImage)
	{
		
	}
}

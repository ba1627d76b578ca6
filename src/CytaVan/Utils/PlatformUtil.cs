using UnityEngine;

namespace CytaVan.Utils
{
public static class PlatformUtil
{
    public static bool IsAmazon()
    {
        bool result = false;

        return result;
    }

    public static void ETShowMailComposer(string adress, string subject, string body)
    {
      #if UNITY_EDITOR 
        
      #elif UNITY_WINRT
      
      #elif UNITY_IPHONE
        IOSUtil.ETShowMailComposer(adress, subject, body);
      #elif UNITY_ANDROID
            Texture2D img = null;
            AndroidSocialGate.SendMail(string.Empty, body, subject, adress, img);
      #endif
    }

    public static void ShowAlert(string title, string msg)
    {
        AndroidMessage.Create(title, msg);
    }
}
}

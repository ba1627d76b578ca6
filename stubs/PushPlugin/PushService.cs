// Stand-in for the game's push-notification plug-in binding (global static PushService; no public package
// matches it): the two events the game listens to. Nothing arrives by itself; the host or a test delivers a
// notification payload (JSON text) with DeliverRemoteNotification / DeliverLocalNotification.
using System;

public static class PushService
{
    public static event Action<string> didReceiveRemoteNotificationEvent;
    public static event Action<string> didReceiveLocalNotificationEvent;

    public static void DeliverRemoteNotification(string payload)
    {
        if (didReceiveRemoteNotificationEvent != null)
            didReceiveRemoteNotificationEvent(payload);
    }

    public static void DeliverLocalNotification(string payload)
    {
        if (didReceiveLocalNotificationEvent != null)
            didReceiveLocalNotificationEvent(payload);
    }
}

// Stand-in for the game's push-notification plug-in binding (global static PushService; no public package
// matches it): the two events the game listens to. No notification arrives.
using System;

public static class PushService
{
    public static event Action<string> didReceiveRemoteNotificationEvent;
    public static event Action<string> didReceiveLocalNotificationEvent;
}

// Stand-in for the Android Native Plugin (Stan's Assets): AndroidNotificationManager, reached through
// SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance. Scheduled local notifications are kept in a
// list (nothing is shown); Scheduled is read by tests and the host.
using System;
using System.Collections.Generic;

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    private readonly List<AndroidScheduledNotification> _scheduled = new List<AndroidScheduledNotification>();
    private int _lastId;

    public IList<AndroidScheduledNotification> Scheduled
    {
        get { return _scheduled.AsReadOnly(); }
    }

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        _lastId++;
        _scheduled.Add(new AndroidScheduledNotification(_lastId, title, message, seconds, DateTime.Now.AddSeconds(seconds)));
        return _lastId;
    }

    public void CancelAllLocalNotifications()
    {
        _scheduled.Clear();
    }
}

public class AndroidScheduledNotification
{
    public readonly int Id;
    public readonly string Title;
    public readonly string Message;
    public readonly int DelaySeconds;
    public readonly DateTime FireDate;

    public AndroidScheduledNotification(int id, string title, string message, int delaySeconds, DateTime fireDate)
    {
        Id = id;
        Title = title;
        Message = message;
        DelaySeconds = delaySeconds;
        FireDate = fireDate;
    }
}

// Stand-in for the Android Native Plugin (Stan's Assets): native popups (AndroidMessage, AndroidRateUsPopUp,
// AndroidDialogResult) and AndroidSocialGate.SendMail. Nothing is drawn: each popup is recorded in a static list,
// and the host or a test answers a rate-us popup (Last.Answer(...)), which raises the event the game listens to.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult
{
    RATED,
    REMIND,
    DECLINED
}

public class AndroidMessage
{
    public static readonly List<AndroidMessage> Shown = new List<AndroidMessage>();

    public event Action OnComplete;

    public readonly string Title;
    public readonly string Message;
    public readonly string OkButton;

    private AndroidMessage(string title, string message, string ok)
    {
        Title = title;
        Message = message;
        OkButton = ok;
    }

    public static AndroidMessage Last
    {
        get { return Shown.Count > 0 ? Shown[Shown.Count - 1] : null; }
    }

    public static AndroidMessage Create(string title, string message)
    {
        return Create(title, message, "Ok");
    }

    public static AndroidMessage Create(string title, string message, string ok)
    {
        var popup = new AndroidMessage(title, message, ok);
        Shown.Add(popup);
        return popup;
    }
}

public class AndroidRateUsPopUp
{
    public static readonly List<AndroidRateUsPopUp> Shown = new List<AndroidRateUsPopUp>();

    public event Action<AndroidDialogResult> ActionComplete;

    public readonly string Title;
    public readonly string Message;
    public readonly string Url;
    public readonly string YesButton;
    public readonly string LaterButton;
    public readonly string NoButton;
    public bool IsAnswered { get; private set; }

    private AndroidRateUsPopUp(string title, string message, string url, string yes, string later, string no)
    {
        Title = title;
        Message = message;
        Url = url;
        YesButton = yes;
        LaterButton = later;
        NoButton = no;
    }

    public static AndroidRateUsPopUp Last
    {
        get { return Shown.Count > 0 ? Shown[Shown.Count - 1] : null; }
    }

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        var popup = new AndroidRateUsPopUp(title, message, url, yes, later, no);
        Shown.Add(popup);
        return popup;
    }

    // Host/test hook: the user picks a button. RATED opens the store page first, as the plug-in does.
    // Answers once; later calls do nothing.
    public void Answer(AndroidDialogResult result)
    {
        if (IsAnswered)
            return;
        IsAnswered = true;
        if (result == AndroidDialogResult.RATED)
            Application.OpenURL(Url);
        if (ActionComplete != null)
            ActionComplete(result);
    }
}

public static class AndroidSocialGate
{
    public static readonly List<AndroidMail> SentMails = new List<AndroidMail>();

    public static void SendMail(string chooserTitle, string body, string subject, string recipients, Texture2D image)
    {
        SentMails.Add(new AndroidMail(subject, body, recipients, image != null));
    }
}

public class AndroidMail
{
    public readonly string Subject;
    public readonly string Body;
    public readonly string Recipients;
    public readonly bool HasImage;

    public AndroidMail(string subject, string body, string recipients, bool hasImage)
    {
        Subject = subject;
        Body = body;
        Recipients = recipients;
        HasImage = hasImage;
    }
}

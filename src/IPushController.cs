/*
 * Local notification contract: Initialize, schedule a push for a fire date or show one at once,
 * and cancel scheduled tasks.
 */
using System;
using UnityEngine;

public interface IPushController
{
	void CancelScheduledTasks();

	void Initialize();

	void CreateLocalPush(string alertAction, string alertBody, string soundName, DateTime fireDate);

	void PresentLocalNotificationNow(string alertAction, string alertBody, string soundName);
}

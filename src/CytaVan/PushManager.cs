/*
 * Drives push notifications on top of the CytaVan SDK and an Android push controller. On creation
 * it hooks the SDK's notification events, configures the SDK, attaches the controller, opens a
 * push session if the player allowed notifications, and clears any scheduled local pushes. When
 * the app goes to the background it cancels and reschedules local reminders with random localized
 * texts, and when the app comes back it cancels them again. All scheduling and cancelling goes
 * through _strategy, so _strategy must be set before those calls.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace CytaVan
{
	public class PushManager : CytaVan.Core.DonDestroyMonoSingleton<PushManager>
	{
		private const int SdkAppId = 0; // placeholder
		private const string SdkApiKey = "YOUR_API_KEY";
		private const string AndroidApplicationId = "YOUR_SENDER_ID";

		/// <summary>
		/// Localization keys for reminder texts; GetRandomNameBody decides which of them can be
		/// picked.
		/// </summary>
		private string[] _pushBodies = {"push_text_1", "push_text_2", "push_text_3", "push_text_4", string.Empty };
		
		/// <summary>
		/// Invoked when PlanningPushesWorker has scheduled the push for index 60 and ends its run.
		/// </summary>
		public System.Action createShedulesPushNotificationsCallback;
		/// <summary>
		/// Optional hook that StartSession runs after the controller is initialized and before the
		/// SDK push session starts.
		/// </summary>
		public System.Action customRegisterForPushNotifications;
		
		private IPushController _strategy;
		
		bool testMode = false;
		
		bool recreatePushNotifications = false;
		int notificationIndex = 0;
		
		protected override void OnCreate()
		{
			base.OnCreate();
			PushService.didReceiveRemoteNotificationEvent += DidReceiveRemoteNotification;
			PushService.didReceiveLocalNotificationEvent += DidReceiveRemoteNotification;
			CytaVanSdkBinding.Instance.AMEnableApplicationNotification();
			CytaVanSdkBinding.Instance.CytaVanSdkConfigure(SdkAppId, SdkApiKey);
			CytaVanSdkBinding.Instance.AMRichMediaStartSessionWithOptions(true, testMode, null, "portrait");
			
			// The controller must exist before StartSession and CancelScheduledTasks run, because
			// both of them use it.
			_strategy = gameObject.AddComponent<PushController_Android>();
			Debug.Log("PushManager::OnCreate ");
			
			StartSession();
			CancelScheduledTasks();
		}

		void DidReceiveRemoteNotification(string result)
		{
			// The `as` cast yields null when the payload is not a JSON object.
			Dictionary<string, object> payload = Json.Deserialize(result) as Dictionary<string, object>;
		}
		
		void OnApplicationPause(bool paused)
		{
			if (_strategy == null)
				return;
			
			// Cancelling first keeps a repeated pause from stacking a second set of reminders. On
			// resume, pending reminders are dropped, so they fire only while the app is away.
			if (paused)
			{
				CancelScheduledTasks();
				CreateSchedulePushes();
			}
			else
			{
				CancelScheduledTasks();
			}
		}
		
		void PlanningPushesWorker()
		{
			if (recreatePushNotifications)
			{
				// Delay in days per index: 0 gives 1, 1 gives 4, 2 gives 7 and 3 gives 10. After
				// that the delay is (index-3)*5+10, so index 4 gives 15 and index 60 gives 295.
				switch (notificationIndex) {
				case 0:
					SchedulRandomBodyePush(1);
					break;
				case 1:
					SchedulRandomBodyePush(4);
					break;
				case 2:
					SchedulRandomBodyePush(7);
					break;
				case 3:
					SchedulRandomBodyePush(10);
					break;
				default:
					SchedulRandomBodyePush((notificationIndex-3)*5 + 10);
					break;
				}

				notificationIndex++;
				
				// After index 60 is scheduled, the index becomes 61, which clears the flag and
				// fires the callback.
				if (notificationIndex > 60)
				{
					recreatePushNotifications = false;
					if (createShedulesPushNotificationsCallback != null)
						createShedulesPushNotificationsCallback();
				}
				
			}
		}
		
		void CreateSchedulePushes()
		{
			recreatePushNotifications = true;
			Debug.Log("PushManager::CreateSchedulePushes " + recreatePushNotifications);
			notificationIndex = 0;
			// Each call schedules only the push for the current index and then advances it.
			PlanningPushesWorker();
		}
		
		void SchedulRandomBodyePush(int days)
		{
			System.DateTime fireDate = System.DateTime.Now;
			string sound = string.Empty;
			// A delay of zero or less schedules nothing.
			if (days > 0)
			{
				fireDate = fireDate.AddDays(days);
				CreateLocalPush("Bloomix Quest", GetRandomNameBody(), sound, fireDate.ToLocalTime());
			}
		}
		
		string GetRandomNameBody()
		{
			// Unity's integer Random.Range excludes its upper bound, so with five keys rnd runs
			// from 0 to 3 and the last, empty key is never chosen.
			int rnd = Random.Range(0, _pushBodies.Length-1);
			string key =  _pushBodies[rnd];
			return CytaVan.Core.DonDestroyMonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey(key);
		}
		/// <summary>
		/// Starts the session.
		/// </summary>
		public void StartSession()
		{
			if (_strategy == null)
			{
				Debug.LogWarning("PushManager::StartSession. Create Strategy before start session");
				return;
			}
			// Only a stored value of exactly 1 enables the session, and a missing key reads as 0.
			int notificationAllow = PlayerPrefs.GetInt("NotificationAllow", 0);
			Debug.Log("PushManager::StartSession is Notification Allowed: "+notificationAllow);

			if (notificationAllow == 1)
			{
				_strategy.Initialize();
				if (customRegisterForPushNotifications != null)
					customRegisterForPushNotifications();
				CytaVanSdkBinding.Instance.AMPushServiceStartSession(SdkAppId, SdkApiKey, AndroidApplicationId);
			}
		}

		/// <summary>
		/// Present LocalNotificationNow
		/// </summary>
		/// <param name='alertAction'>
		/// Alert action.
		/// </param>
		/// <param name='alertBody'>
		/// Alert body.
		/// </param>
		/// <param name='soundName'>
		/// Sound name.
		/// </param>
		public void PresentLocalNotificationNow(string alertAction, string alertBody, string soundName)
		{
			_strategy.PresentLocalNotificationNow(alertAction, alertBody, soundName) ;
		}
		
		/// <summary>
		/// Creates the local push.
		/// </summary>
		/// <param name='alertAction'>
		/// Alert action.
		/// </param>
		/// <param name='alertBody'>
		/// Alert body.
		/// </param>
		/// <param name='soundName'>
		/// Sound name.
		/// </param>
		/// <param name='fireDate'>
		/// Fire date.
		/// </param>
		public void CreateLocalPush(string alertAction, string alertBody, string soundName, System.DateTime fireDate)
		{
			// Values built from DateTime.Now are already local, so this conversion leaves them
			// unchanged.
			_strategy.CreateLocalPush(alertAction, alertBody, soundName, fireDate.ToLocalTime());
		}
		
		/// <summary>
		/// Cancels the scheduled tasks.
		/// </summary>
		public void CancelScheduledTasks()
		{
			_strategy.CancelScheduledTasks();
		}
	}
}

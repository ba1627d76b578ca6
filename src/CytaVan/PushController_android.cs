/*
 * Android version of the push controller. It passes its calls to the notification manager
 * singleton. Fire dates are turned into a whole number of seconds from now, and an immediate
 * notification is a delay of 0.
 */
using UnityEngine;

namespace CytaVan {
	public class PushController_Android :  MonoBehaviour, IPushController{

		#region Public API

		public void CancelScheduledTasks() {
			SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
		}
		
		public void CreateLocalPush(string alertAction, string alertBody, string soundName, System.DateTime fireDate)
		{
			// Example: a fireDate 90.7 seconds ahead gives 90, because the int cast truncates. A
			// fireDate in the past gives a negative count.
			var timeSpan = fireDate - System.DateTime.Now;
			
			SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(alertAction, alertBody, (int)timeSpan.TotalSeconds);
		}
		
		public void PresentLocalNotificationNow(string alertAction, string alertBody, string soundName) {
			SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(alertAction, alertBody, 0);
		}
		
		public void Initialize() {
		}
		#endregion
	}
}

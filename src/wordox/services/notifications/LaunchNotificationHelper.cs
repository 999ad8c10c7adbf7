/*
 * Lazily creates a single helper that turns Android launch-notification data into dictionaries.
 * GetLaunchNotification calls a static Java method on a plugin activity class to get the starting
 * intent as JSON, then deserializes it with MiniJSON. Native callbacks reach
 * FireLaunchNotificationReceivedEvent, which deserializes their JSON for subscribers.
 */
using System.Collections;
using MiniJSON;
using UnityEngine;

namespace wordox.services.notifications
{
	public sealed class LaunchNotificationHelper
	{
		// Singleton pattern
		private static LaunchNotificationHelper _instance;
		public static LaunchNotificationHelper Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LaunchNotificationHelper();
				}
				return _instance;
			}
		}
		public event LaunchNotificationReceivedHandler LaunchNotificationReceivedEvent;

		private LaunchNotificationHelper()
		{
		}

		// services accessors
		public IDictionary GetLaunchNotification()
		{
			using (AndroidJavaClass plugin = new AndroidJavaClass("com.selrilio.unityApp.prime31Proxy.LaunchNotificationActivity"))
			{
				string jsonString = plugin.CallStatic<string>("getStartingIntent", new object[0]);
				return (IDictionary)Json.Deserialize(jsonString);
			}
		}

		// native -> Unity callback
		internal void FireLaunchNotificationReceivedEvent(string jsonString)
		{
			// Without subscribers the JSON is not parsed at all.
			if (LaunchNotificationReceivedEvent != null)
			{
				LaunchNotificationReceivedEvent((IDictionary)Json.Deserialize(jsonString));
			}
		}
	}
}

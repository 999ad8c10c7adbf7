/*
 * Push notification service: it registers or unregisters the device, reports registration changes
 * with a message, delivers remote and launch notifications through events, and exposes the device
 * token and whether alert, badge and sound notifications are allowed.
 */
using wordox.services.inAppPurchase;
using com.selrilio.core.services;
using wordox.model;
using System;
using com.selrilio.clos;

namespace unity.uCommons.notifications {
	/// <summary>
	/// Registration states returned by GetRegistrationStatus and passed to
	/// OnRegistrationStateChanged.
	/// </summary>
	public enum DevicePushRegistrationStatus {UNKNOWN, UNINITIALIZED, REGISTERED, UNREGISTERED, ERROR, NOT_ASKED, ASKING, REFUSED}

	public interface INotificationService : Service 
	{
		event Action<Notification> OnRemoteNotificationReceived;
		event Action<Notification> OnLaunchNotificationReceived;
		event Action<string> OnServiceError;
		event Action<DevicePushRegistrationStatus,string> OnRegistrationStateChanged;

		Notification ApplicationLaunchNotification { get; }

		bool IsInitialized 	();
		bool CanUnregister 	();
		void RegisterForNotifications ();
		void UnregisterForNotifications ();
		string GetDeviceToken ();
		DevicePushRegistrationStatus GetRegistrationStatus ();
		bool IsAlertNotificationAllowed ();
		bool IsBadgeNotificationAllowed ();
		bool IsSoundNotificationAllowed ();
	}
}

/*
 * Connects the Firebase messaging plugin and a launch-notification helper to the app's
 * notification service contract, tracking registration status and token. The constructor wraps any
 * launch data, restores REGISTERED from the saved preference, subscribes every handler, and asks
 * Firebase to register when enabled; Dispose detaches the same handlers. Registration results
 * arrive later through the handlers. Each handler sets _status, marks the service initialized,
 * persists the enabled flag on success or unregistration, and raises OnRegistrationStateChanged.
 * Incoming messages and launch data that the support service claims are consumed there and not
 * forwarded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using commons.services;
using commons.utils.extensions;
using com.selrilio.core.services;
using com.selrilio.core.preferences;
using Firebase;
using UnityEngine;
using wordox.services.notifications;

namespace unity.uCommons.notifications.android
{
	public sealed class AndroidNotificationService : IDisposable, Service, INotificationService
	{
		public event Action<global::unity.uCommons.notifications.Notification> OnRemoteNotificationReceived;
		public event Action<global::unity.uCommons.notifications.Notification> OnLaunchNotificationReceived;
		public event Action<string> OnServiceError;
		public event Action<DevicePushRegistrationStatus, string> OnRegistrationStateChanged;

		private readonly UserPreferenceService _userPreferenceService;
		/// <summary>
		/// Stays null when the helper reported no launch data at construction; it is never
		/// reassigned afterwards.
		/// </summary>
		private readonly global::unity.uCommons.notifications.Notification _applicationLaunchNotification;
		/// <summary>
		/// Holds the enum's default until the constructor or a Firebase callback sets it.
		/// </summary>
		private DevicePushRegistrationStatus _status;
		private string _registrationToken;
		private bool _initialized;

		public AndroidNotificationService(UserPreferenceService userPreferenceService)
		{
			_userPreferenceService = userPreferenceService;

			var launchNotificationData = LaunchNotificationHelper.Instance.GetLaunchNotification();
			// An empty dictionary means the app was not opened from a notification, so no
			// Notification is built.
			if (launchNotificationData.Count > 0)
			{
				_applicationLaunchNotification = new global::unity.uCommons.notifications.Notification(null, null, launchNotificationData);
			}

			if (NotificationEnabled)
			{
				// Status is taken from the stored preference before Firebase confirms anything.
				// Alert and sound checks therefore report true at once, while IsInitialized stays
				// false until a callback arrives.
				_status = DevicePushRegistrationStatus.REGISTERED;
			}

			// register FirebasePlugin Listeners
			FirebasePlugin.Instance.TokenRefreshEvent += TokenRefreshHandler;
			FirebasePlugin.Instance.FcmRegisteredEvent += FcmRegisterSuccessHandler;
			FirebasePlugin.Instance.FcmRegisterErrorEvent += FcmRegisterErrorHandler;
			FirebasePlugin.Instance.FcmUnregisteredEvent += FcmUnregisterSuccessHandler;
			FirebasePlugin.Instance.FcmUnregisterErrorEvent += FcmUnregisterErrorHandler;
			FirebasePlugin.Instance.MessageReceivedEvent += FcmMessageReceivedHandler;

			LaunchNotificationHelper.Instance.LaunchNotificationReceivedEvent += LaunchNotificationReceivedHandler;

			// Try to register after getting back from background as it wan't registered after getting back from background.
			if (NotificationEnabled)
			{
				FirebasePlugin.Instance.FcmRegister();
			}
		}

		/// <summary>
		/// The handlers are attached to singletons, which keep this instance reachable and calling
		/// back until Dispose detaches them.
		/// </summary>
		public void Dispose()
		{
			LaunchNotificationHelper.Instance.LaunchNotificationReceivedEvent -= LaunchNotificationReceivedHandler;

			// remove FirebasePlugin Listeners
			FirebasePlugin.Instance.TokenRefreshEvent -= TokenRefreshHandler;
			FirebasePlugin.Instance.FcmRegisteredEvent -= FcmRegisterSuccessHandler;
			FirebasePlugin.Instance.FcmRegisterErrorEvent -= FcmRegisterErrorHandler;
			FirebasePlugin.Instance.FcmUnregisteredEvent -= FcmUnregisterSuccessHandler;
			FirebasePlugin.Instance.FcmUnregisterErrorEvent -= FcmUnregisterErrorHandler;
			FirebasePlugin.Instance.MessageReceivedEvent -= FcmMessageReceivedHandler;
		}

		public void RegisterForNotifications()
		{
			FirebasePlugin.Instance.FcmRegister();
		}

		public void UnregisterForNotifications()
		{
			FirebasePlugin.Instance.FcmUnregister();
		}


		private void TokenRefreshHandler(string token)
		{
			Debug.LogFormat("[AndroidNotificationService] Firebase instance token={0}", token);

			// In UNREGISTERED or ERROR the new token is only logged, so a refresh never re-enables
			// notifications the user turned off.
			if (_status == DevicePushRegistrationStatus.REGISTERED)
			{
				// already registered, call register again to get the new token
				FirebasePlugin.Instance.FcmRegister();
			}

		}

		private void FcmRegisterSuccessHandler(string token)
		{
			// An empty token counts as a failure; the enabled preference is left as is and the
			// listeners still get the empty token.
			if (string.IsNullOrEmpty(token))
			{
				Debug.LogError("[AndroidNotificationService] Firebase fcm registration error=empty token");
				_status = DevicePushRegistrationStatus.ERROR;
				OnServiceError?.Invoke("error during registration: empty token");
			}
			else
			{
				Debug.LogFormat("[AndroidNotificationService] Firebase fcm token={0}", token);
				_status = DevicePushRegistrationStatus.REGISTERED;
				_registrationToken = token;
				// Persists "1" so the next construction registers again automatically.
				NotificationEnabled = true;
			}

			// Set on every outcome, errors included; it only means Firebase has answered once.
			_initialized = true;
			OnRegistrationStateChanged?.Invoke(_status, token);
		}

		private void FcmRegisterErrorHandler(string error)
		{
			Debug.LogErrorFormat("[AndroidNotificationService] Firebase fcm registration error={0}", error);

			// A failure leaves the enabled preference untouched, so a later construction retries
			// registration.
			_status = DevicePushRegistrationStatus.ERROR;
			OnServiceError?.Invoke(error);

			_initialized = true;
			OnRegistrationStateChanged?.Invoke(_status, null);
		}

		private void FcmUnregisterSuccessHandler()
		{
			_status = DevicePushRegistrationStatus.UNREGISTERED;
			// Persists "0", which stops the constructor from registering on later launches until
			// RegisterForNotifications succeeds.
			NotificationEnabled = false;

			_initialized = true;
			// Reports the last known token, which is kept rather than cleared after unregistering.
			OnRegistrationStateChanged?.Invoke(_status, _registrationToken);
		}

		private void FcmUnregisterErrorHandler(string error)
		{
			Debug.LogErrorFormat("[AndroidNotificationService] Firebase fcm unregistration error={0}", error);

			_status = DevicePushRegistrationStatus.ERROR;
			OnServiceError?.Invoke(error);

			_initialized = true;
			OnRegistrationStateChanged?.Invoke(_status, null);
		}

		private void FcmMessageReceivedHandler(RemoteMessage message)
		{
			Debug.LogFormat("[AndroidNotificationService] received message data={0}{1}",
				message.data.AsString(),
				message.notification == null ? string.Empty : " notification.body=" + message.notification.body);
			
			// messages without a notification payload are not handled here
			if (message.notification == null)
				return;

			// check if the message is calculated to be a support push
			// the message is handled by the service so there's no need to spread it to game code 
			if (Svc<SvcSupport>.Instance.CheckSupportNotification(message.data))
				return;

			OnRemoteNotificationReceived?.Invoke(new global::unity.uCommons.notifications.Notification(message.messageId, message.notification.body, message.data));
		}


		private void LaunchNotificationReceivedHandler(IDictionary data)
		{
			Debug.LogFormat("[AndroidNotificationService] received launch notification data={0}", data.AsString());
			
			// A null launch payload raises nothing.
			if (data == null)
				return;

			// check if the message is calculated to be a support push
			// the message is handled by the service so there's no need to spread it to game code 
			if (Svc<SvcSupport>.Instance.CheckSupportNotification(data))
				return;

			// Launch notifications carry only data, so id and body are null.
			OnLaunchNotificationReceived?.Invoke(new global::unity.uCommons.notifications.Notification(null, null, data));
		}


		public bool CanUnregister()
		{
			return true;
		}

		public string GetDeviceToken()
		{
			return _registrationToken;
		}

		public DevicePushRegistrationStatus GetRegistrationStatus()
		{
			return _status;
		}

		public bool IsAlertNotificationAllowed()
		{
			// Alert and sound permission both follow the registration status; badges are never
			// reported as allowed.
			return _status == DevicePushRegistrationStatus.REGISTERED;
		}

		public bool IsBadgeNotificationAllowed()
		{
			return false;
		}

		public bool IsSoundNotificationAllowed()
		{
			return _status == DevicePushRegistrationStatus.REGISTERED;
		}

		public global::unity.uCommons.notifications.Notification ApplicationLaunchNotification
		{
			get { return _applicationLaunchNotification; }
		}

		private bool NotificationEnabled
		{
			get
			{
				var enabled = _userPreferenceService.LoadValue("remote_notifications.enabled");
				// A missing preference counts as enabled, so notifications are on by default; any
				// stored text other than "1", such as "0", means disabled.
				return enabled == null || enabled.Equals("1");
			}
			set
			{
				_userPreferenceService.SaveValue("remote_notifications.enabled", value?"1":"0");
			}
		}

		public bool IsInitialized()
		{
			return _initialized;
		}
	}
}

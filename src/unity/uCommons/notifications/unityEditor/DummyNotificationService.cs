/*
 * Implements the notification service with no push backend. Register and unregister each report
 * their new status with a fixed token 0.1 s later through UnityHelper.DelayedAction. No remote,
 * launch or error notification is ever raised.
 */
using System;
using com.selrilio.core.services;
using unity.uCommons.utils;

namespace unity.uCommons.notifications.unityEditor
{
    public class DummyNotificationService : Service, INotificationService
    {
        private const string DEVICE_TOKEN = "FAKE";

        public event Action<Notification> OnRemoteNotificationReceived;
        public event Action<Notification> OnLaunchNotificationReceived;
        public event Action<string> OnServiceError;
        public event Action<DevicePushRegistrationStatus, string> OnRegistrationStateChanged;

        /// <summary>
        /// Starts UNINITIALIZED and changes only inside the delayed callbacks.
        /// </summary>
        private DevicePushRegistrationStatus _status = DevicePushRegistrationStatus.UNINITIALIZED;


        public void RegisterForNotifications()
        {
            UnityHelper.DelayedAction(0.1f, () =>
            {
                // The assignment inside the argument updates _status before listeners run. The
                // event is invoked without a null check, so a subscriber must be attached before
                // the delay ends.
                OnRegistrationStateChanged(_status = DevicePushRegistrationStatus.REGISTERED, DEVICE_TOKEN);
            });
        }

        public void UnregisterForNotifications()
        {
            UnityHelper.DelayedAction(0.1f, () =>
            {
                OnRegistrationStateChanged(_status = DevicePushRegistrationStatus.UNREGISTERED, DEVICE_TOKEN);
            });
        }

        public bool CanUnregister()
        {
            return true;
        }
   
        public string GetDeviceToken()
        {
            return DEVICE_TOKEN;
        }

        public DevicePushRegistrationStatus GetRegistrationStatus()
        {
            return _status;
        }

        public bool IsAlertNotificationAllowed()
        {
            return _status == DevicePushRegistrationStatus.REGISTERED;
        }

        public bool IsBadgeNotificationAllowed()
        {
            return false;
        }

        public bool IsSoundNotificationAllowed()
        {
            // Unlike alerts, sound is never reported as allowed, whatever the status.
            return false;
        }

        public Notification ApplicationLaunchNotification
        {
            get { return null; }
        }

        public bool IsInitialized()
        {
            // Reports initialized even before any registration, so callers never wait on this
            // service.
            return true;
        }
    }
}

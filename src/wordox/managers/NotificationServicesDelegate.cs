/*
 * Bridges the platform notification service to the app. It keeps the server's push settings in
 * step by sending them when the registration state changes or a player logs in, once both a player
 * id and a device token exist. Launch notifications go to one callback and remote ones to another,
 * after being wrapped as WordoxPushNotification. Registration errors trigger a bounded series of
 * delayed retries. Dispose drops the event subscriptions the constructor made.
 */
using System;
using network;
using unity.uCommons.notifications;
using UnityEngine;
using wordox.model;
using wordox.model.dto;
using wordox.model.push;
using wordox.services;
using Random = UnityEngine.Random;

namespace wordox.managers
{
public class NotificationServicesDelegate : IDisposable, INotificationServicesDelegate
{
	/// <summary>
	/// Number of delayed re-registrations allowed. The error count is not reset anywhere in this
	/// class, so the limit covers the object's whole lifetime.
	/// </summary>
	private const int MAX_NOTIFICATIONS_REGISTRATION_RETRY_COUNT = 3;
	private readonly AppContext _appContext;
	private readonly INotificationService _notificationService;
	private readonly AuthService _authService;
	private readonly Action<WordoxPushNotification> _launchNotificationDelegate, _remoteNotificationDelegate;
	private int _notificationServiceErrorCount;
	/// <summary>
	/// Set once the launch notification has been handed out, so HandleLaunchNotification acts on it
	/// only one time.
	/// </summary>
	private bool _firstLaunchNotifConsumed;

	public NotificationServicesDelegate(AppContext appContext, INotificationService notificationService, AuthService authService, Action<WordoxPushNotification> launchNotificationDelegate, Action<WordoxPushNotification> remoteNotificationDelegate)
	{
		_appContext = appContext;
		_notificationService = notificationService;
		_authService = authService;
		_launchNotificationDelegate = launchNotificationDelegate;
		_remoteNotificationDelegate = remoteNotificationDelegate;

		_notificationService.OnRemoteNotificationReceived += OnRemoteNotificationReceived;
		_notificationService.OnServiceError += OnNotificationServiceError;
		_notificationService.OnLaunchNotificationReceived += OnLaunchNotificationReceived;
		_notificationService.OnRegistrationStateChanged += OnStateChanged;

		_authService.onLoginSuccess += OnLoginSuccess;

		// Runs once at construction, so settings are sent at once if registration already finished
		// before this object existed.
		OnStateChanged();
	}

	public void Dispose()
	{
		_notificationService.OnRemoteNotificationReceived -= OnRemoteNotificationReceived;
		_notificationService.OnServiceError -= OnNotificationServiceError;
		_notificationService.OnLaunchNotificationReceived -= OnLaunchNotificationReceived;
		_notificationService.OnRegistrationStateChanged -= OnStateChanged;

		_authService.onLoginSuccess -= OnLoginSuccess;
	}

	private bool HasFirstLaunchNotification
	{
		get { return _notificationService.ApplicationLaunchNotification != null && !_firstLaunchNotifConsumed; }
	}

	private void PurgeFirstLaunchNotification()
	{
		_firstLaunchNotifConsumed = true;
	}

	public bool HandleLaunchNotification()
	{
		// Returns true only on the first call made while a launch notification is present. The
		// flag is set before dispatch, so a re-entrant call from the delegate sees the
		// notification as consumed.
		if (HasFirstLaunchNotification)
		{
			var notif = _notificationService.ApplicationLaunchNotification;
			PurgeFirstLaunchNotification();
			HandleAppLaunchNotification(notif);
			return true;
		}
		return false;
	}

	private void OnLoginSuccess(Player player)
	{
		// After login the local player id may now be positive, so the state is checked again and
		// settings can be sent if a token was already known.
		OnStateChanged();
	}

	private void OnStateChanged()
	{
		OnStateChanged(_appContext.localPlayerId, _notificationService.GetRegistrationStatus(), _notificationService.GetDeviceToken());
	}

	private void OnStateChanged(DevicePushRegistrationStatus status, string token)
	{
		OnStateChanged(_appContext.localPlayerId, status, token);
	}

	private void OnStateChanged(long playerId, DevicePushRegistrationStatus status, string token)
	{
		// A player id of 0 or less, or a null token, means nothing can be sent yet. Statuses other
		// than the three listed are ignored.
		if (playerId > 0 && token != null)
		{
			switch (status)
			{
				case DevicePushRegistrationStatus.REGISTERED:
				case DevicePushRegistrationStatus.UNREGISTERED:
				case DevicePushRegistrationStatus.REFUSED:
					UpdatePushSettings(playerId, token, _notificationService.IsAlertNotificationAllowed(),
					                   _notificationService.IsBadgeNotificationAllowed(),
					                   _notificationService.IsSoundNotificationAllowed());
					break;
			}
		}
	}

	private static void UpdatePushSettings(long playerId, string token, bool isAlertNotificationAllowed, bool isBadgeNotificationAllowed, bool isSoundNotificationAllowed)
	{
		Debug.LogFormat("[NotificationServicesDelegate] sending current push settings... (playerId={0} token={1} alerts={2})", playerId, token, isAlertNotificationAllowed);

		// Success and failure are only logged; nothing here retries a failed update.
		Svc<SvcNetworkServices>.Instance.UpdateAndroidPushSettings(playerId, token, isAlertNotificationAllowed,
		                                                           delegate
		                                                           {
			                                                           Debug.LogFormat("[NotificationServicesDelegate] push settings remotely updated");
		                                                           }, delegate(ErrorResponseDto errResponse)
		                                                              {
			                                                              Debug.LogErrorFormat("{0}", errResponse);
		                                                              });
	}

	private void HandleAppLaunchNotification(Notification push)
	{
		if (push == null)
			return;

		Debug.LogFormat("[NotificationServicesDelegate] application launched by notification: {0}", push.ToString());

		var notification = WordoxPushNotification.CreateBy(push);

		if (_launchNotificationDelegate != null)
			_launchNotificationDelegate(notification);
	}

	private void OnLaunchNotificationReceived(Notification push)
	{
		// Unlike HandleLaunchNotification, this path neither checks nor sets the consumed flag.
		HandleAppLaunchNotification(push);
	}

	private void OnNotificationServiceError(string err)
	{
		_notificationServiceErrorCount++;
		if (_notificationServiceErrorCount <= MAX_NOTIFICATIONS_REGISTRATION_RETRY_COUNT)
		{
			// The delay grows with each attempt: the first retry waits 2 to 6 s, the second 4 to
			// 12 s and the third 6 to 18 s. The fourth error stops retrying.
			var delay = Random.Range(2f, 6f) * _notificationServiceErrorCount;
			Debug.LogErrorFormat("[NotificationServicesDelegate] {0} ({1}) -> retry within {2} sec...", err, _notificationServiceErrorCount, delay);
			WordoxAppRoot.root.delayedAction(delay, delegate
			                                        {
				                                        _notificationService.RegisterForNotifications();
			                                        });
		}
		else
		{
			Debug.LogErrorFormat("[NotificationServicesDelegate] register for notifications has failed {0} times. stopping autoretry", _notificationServiceErrorCount);
		}
	}

	private void OnRemoteNotificationReceived(Notification push)
	{
		var msg = WordoxPushNotification.CreateBy(push);

		// Null results and unknown types are logged and dropped, so the remote delegate only
		// receives recognised notifications.
		if (msg == null || msg.IsUnknownType())
		{
			Debug.LogWarningFormat("[NotificationServicesDelegate] skipping unknown notification type: {0}", msg != null ? msg.ToString() : "null");
		}
		else
		{
			Debug.LogFormat("[NotificationServicesDelegate] handle remote notification: {0}", msg.ToString());

			if (_remoteNotificationDelegate != null)
				_remoteNotificationDelegate(msg);
		}
	}
}
}

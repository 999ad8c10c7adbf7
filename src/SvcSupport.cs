/*
 * Integrates the Helpshift support SDK. Start creates the UnityEvents and a listener GameObject,
 * whose name Init passes to the SDK in the install config; the listener's methods raise those
 * events. Init obtains the SDK, links it to push-notification registration and installs it.
 * Methods that use the SDK do nothing, or return false or 0, while _support is null. Support
 * screens receive a metadata dictionary built from the player, inventory, time sync and current
 * game. Push notifications are recognised by their origin value and handed to the SDK by issue id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using com.selrilio.core.services;
using UnityEngine;
using UnityEngine.Events;
using wordox.model;

/// <summary>
/// Singleton service dedicated to support (FAQ / conversations)
/// </summary>
public class SvcSupport : Svc<SvcSupport>
{
	private const string GAME_OBJECT_NAME = "SvcSupportListener";

	/// <summary>
	/// A notification counts as a support notification when the value under this key equals
	/// HELPSHIFT_ORIGIN.
	/// </summary>
	private const string PUSH_ORIGIN_KEY = "origin";
	private const string HELPSHIFT_ISSUE = "issue_id";
	private const string HELPSHIFT_ORIGIN = "helpshift";

	private const string HELPSHIFT_YES = "yes";
	private const string HELPSHIFT_NO = "no";

	private const string HELPSHIFT_GAME_OBJECT_KEY = "unityGameObject";

	/// <summary>
	/// Null until Init succeeds; every null check below relies on this.
	/// </summary>
	private Helpshift.HelpshiftSdk _support;

	/// <summary>
	/// UnityEvent that triggers when receiving in app notification count
	/// </summary>
	public NotificationCountEvent OnDidReceiveInAppNotificationCount { get; private set; }

	/// <summary>
	/// UnityEvent that triggers when receiving notification count
	/// </summary>
	public NotificationCountEvent OnDidReceiveNotificationCount { get; private set; }

	/// <summary>
	/// UnityEvent that triggers when receiving notification
	/// </summary>
	public NotificationEvent OnDidReceiveNotification { get; private set; }

	/// <summary>
	/// First call on service, instanciate the events and the listener object
	/// </summary>
	public override void Start()
	{
		base.Start();

		OnDidReceiveNotification = new NotificationEvent();
		OnDidReceiveNotificationCount = new NotificationCountEvent();
		OnDidReceiveInAppNotificationCount = new NotificationCountEvent();
		// Start must run before Init and before any notification handling, because the events stay
		// null until this point.
		new GameObject{ name = GAME_OBJECT_NAME }.AddComponent<SupportBehavior>();
	}

	public void Init()
	{
		try
		{
			// If getInstance throws, Init returns with _support still null, which leaves the whole
			// service inert.
			_support = Helpshift.HelpshiftSdk.getInstance();
		}
		catch (Exception)
		{
			return;
		}

		unity.uCommons.notifications.INotificationService notifService = ServiceRepository.GetService<unity.uCommons.notifications.INotificationService>();
		notifService.OnRegistrationStateChanged += handleRegistrationStateChanged;
		// If the device is already registered, its token is sent now; later registrations arrive
		// through handleRegistrationStateChanged.
		if (notifService.GetRegistrationStatus() == unity.uCommons.notifications.DevicePushRegistrationStatus.REGISTERED)
		{
			_support.registerDeviceToken(notifService.GetDeviceToken());
		}

		Dictionary<string, object> config = Svc<SvcConfigManager>.Instance.HelpshiftConfig;
		// The listener name is added to the shared config only for install, and is removed from
		// that dictionary afterwards in either case.
		if (!config.ContainsKey(HELPSHIFT_GAME_OBJECT_KEY))
		{
			config.Add(HELPSHIFT_GAME_OBJECT_KEY, GAME_OBJECT_NAME);
		}

		_support.install(ConfigManager.HELPSHIFT_APIKEY, ConfigManager.HELPSHIFT_DOMAIN, ConfigManager.HELPSHIFT_APPID, config);

		if (config.ContainsKey(HELPSHIFT_GAME_OBJECT_KEY))
		{
			config.Remove(HELPSHIFT_GAME_OBJECT_KEY);
		}
	}

	/// <summary>
	/// Triggered when push notification service has a new status
	/// </summary>
	/// <param name="status"></param>
	/// <param name="regid"></param>
	private void handleRegistrationStateChanged(unity.uCommons.notifications.DevicePushRegistrationStatus status, string regid)
	{
		if (_support == null)
		{
			return;
		}

		// Other statuses are ignored, and no token is withdrawn.
		if (status == unity.uCommons.notifications.DevicePushRegistrationStatus.REGISTERED)
		{
			_support.registerDeviceToken(regid);
		}
	}

	/// <summary>
	/// Return YES if the notification data comes from Helpshift
	/// </summary>
	/// <returns><c>true</c>, if support notification was ised, <c>false</c> otherwise.</returns>
	/// <param name="notificationUserInfo">Notification user info.</param>
	private bool IsSupportNotification(IDictionary notificationUserInfo)
	{
		//Check if notification contains origin = helpshift
		if (notificationUserInfo.Contains(PUSH_ORIGIN_KEY))
		{
			object origin = notificationUserInfo[PUSH_ORIGIN_KEY];
			// A key that is present but holds null is not treated as a support notification.
			if (origin != null && HELPSHIFT_ORIGIN.Equals(origin.ToString()))
			{

				var outputLog = new StringBuilder();
				foreach (var key in notificationUserInfo.Keys)
				{
					outputLog.AppendFormat("{0}:{1} & ", key.ToString(), notificationUserInfo[key]);
				}

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Get number of notification on helpshift
	/// </summary>
	/// <returns>The support count.</returns>
	public int GetSupportCount()
	{
		if (_support == null)
		{
			return 0;
		}
		return _support.getNotificationCount(false);
	}

	/// <summary>
	/// Gets the support count - trigger the callback OnDidReceiveNotificationCount
	/// </summary>
	public void UpdateSupportCount()
	{
		if (_support == null)
		{
			return;
		}
		_support.getNotificationCount(true);
	}

	private bool LaunchedByNotification(IDictionary notifData)
	{
		if (_support == null)
		{
			return false;
		}

		//Check if helpshift notification and start conversation
		if (IsSupportNotification(notifData))
		{
			_support.handlePushNotification(notifData[HELPSHIFT_ISSUE].ToString());
			return true;
		}

		return false;
	}

	/// <summary>
	/// Handle support notification
	/// </summary>
	public bool CheckSupportNotification(IDictionary notifData)
	{
		if (_support == null)
		{
			return false;
		}
		if (IsSupportNotification(notifData))
		{
			// After handing the issue to the SDK, raises the notification event with the raw data,
			// then the count event with the current count as text.
			_support.handlePushNotification(notifData[HELPSHIFT_ISSUE].ToString());
			OnDidReceiveNotification.Invoke(notifData);
			Svc<SvcSupport>.Instance.OnDidReceiveNotificationCount.Invoke(GetSupportCount().ToString());
			return true;
		}

		return false;
	}

	private Dictionary<string, object> CreateDefaultMetaData()
	{
		// A new dictionary is built on each call; missing values are replaced by placeholders such
		// as notFb, noFb or no date.
		var customMetadata = new Dictionary<string, object>();
		customMetadata.Add("User FriendCode", AppContext.instance.localPlayer.publicId);
		customMetadata.Add("User Language", AppContext.instance.userSettings.gameLocale);
		customMetadata.Add("Bundle Version", ConfigManager.BUNDLE_VERSION);
		// Device time and synchronised time are both UTC and formatted the same way, so the two
		// can be compared side by side.
		customMetadata.Add("Device Timestamp", DateTime.UtcNow.ToShortDateString() + " " + DateTime.UtcNow.ToShortTimeString());
		customMetadata.Add("Timesync Timestamp", Svc<SvcTimeSync>.Instance.UtcNow.ToShortDateString() + " " + Svc<SvcTimeSync>.Instance.UtcNow.ToShortTimeString());
		customMetadata.Add("Facebook", AppContext.instance.localPlayer.FbId != null ? AppContext.instance.localPlayer.FbId : "notFb");
		// Only records whether an access token exists; the token itself is not included.
		customMetadata.Add("Facebook Token", AppContext.instance.localPlayer.fbAccessToken != null ? HELPSHIFT_YES : "noFb");
		customMetadata.Add("Inventory Coins", Svc<SvcPlayerInventory>.Instance.coinsCount.ToString());
		customMetadata.Add("Inventory Jokers", Svc<SvcPlayerInventory>.Instance.jokerCount.ToString());
		customMetadata.Add("Daily Bonus", SvcDailyBonus.Instance.GetNextDate() != null ? SvcDailyBonus.Instance.GetNextDate() : "no date");

		// TryGetService is used, so a missing notification service is reported as No service.
		var notifService = ServiceRepository.TryGetService<unity.uCommons.notifications.INotificationService>();
		if (notifService != null)
		{
			customMetadata.Add("Notification", notifService.GetRegistrationStatus().ToString());
		}
		else
		{
			customMetadata.Add("Notification", "No service");
		}
		
		GameContext game = AppContext.instance.gameContext;
		// Game fields are added only when the context, its DTO and its info are all present;
		// otherwise a single Current Game entry reads none.
		if (game != null && game.gameDto != null && game.gameDto.info != null)
		{
			customMetadata.Add("Current Game Id", game.gameDto.info.id.ToString());
			customMetadata.Add("Current Game Locale", game.gameDto.info.locale);
			customMetadata.Add("Current Game type", game.gameDto.info.type.ToString());
			// Daily games omit the player ids; for other games a null publicId is reported as an
			// empty string.
			if (game.gameDto.info.type != wordox.model.dto.GameTypeDto.DAILY)
			{
				customMetadata.Add("Current Game Player 1", game.gameDto.info.player1.publicId == null ? "" : game.gameDto.info.player1.publicId);
				customMetadata.Add("Current Game Player 2", game.gameDto.info.player2.publicId == null ? "" : game.gameDto.info.player2.publicId);
			}
		}
		else
		{
			customMetadata.Add("Current Game", "none");
		}

		return customMetadata;
	}

	public void ShowFAQ()
	{
		if (_support == null)
		{
			return;
		}
		// Of the screens here, only ShowFAQ sets the user identifier before opening.
		_support.setUserIdentifier(AppContext.instance.localPlayer.publicId);
		var customMetadata = CreateDefaultMetaData();

		var config = new Dictionary<string, object>();
		config.Add("hs-custom-metadata", customMetadata);

		foreach (var item in Svc<SvcConfigManager>.Instance.HelpshiftFaqConfig)
		{
			// Null values from HelpshiftFaqConfig are skipped; a key equal to hs-custom-metadata
			// would make Add throw.
			if (item.Value != null)
			{
				config.Add(item.Key, item.Value);
			}
		}

		_support.showFAQs(config);
	}

	public void ReportMissingWord()
	{
		if (_support == null)
		{
			return;
		}
		var config = new Dictionary<string, object>();
		config.Add("hs-custom-metadata", CreateDefaultMetaData());

		_support.showFAQSection(Svc<SvcConfigManager>.Instance.HelpshiftDictionnaySection, config);
	}

	public void ReportProfile(string text)
	{
		if (_support == null)
		{
			return;
		}
		var config = CreateDefaultMetaData();

		var hsConfig = new Dictionary<string, object>();
		hsConfig.Add("hs-custom-metadata", config);
		// The given text prefills the conversation, followed by a newline.
		hsConfig.Add("conversationPrefillText", text + "\n");
		_support.showConversation(hsConfig);
	}

	public void ShowHOFFaq()
	{
		if (_support == null)
		{
			return;
		}
		var config = new Dictionary<string, object>();
		config.Add("hs-custom-metadata", CreateDefaultMetaData());

		_support.showFAQSection(Svc<SvcConfigManager>.Instance.HelpshiftHOFSection, config);
	}

	public override void OnApplicationPause(bool isPaused)
	{
		// The count is refreshed only on resume.
		if (!isPaused)
		{
			UpdateSupportCount();
		}
	}

	public class NotificationEvent : UnityEvent<IDictionary>
	{
	}

	public class NotificationCountEvent : UnityEvent<string>
	{
	}

	/// <summary>
	/// Listener receiving the callbacks sent by the support SDK
	/// </summary>
	private class SupportBehavior : MonoBehaviour
	{
		public void didReceiveInAppNotificationCount(string count)
		{
			Svc<SvcSupport>.Instance.OnDidReceiveInAppNotificationCount.Invoke(count);
		}

		public void didReceiveNotificationCount(string count)
		{
			Svc<SvcSupport>.Instance.OnDidReceiveNotificationCount.Invoke(count);
		}

		public void helpshiftSessionEnded(string message)
		{
			// Ending a support session triggers a new count request.
			Svc<SvcSupport>.Instance.UpdateSupportCount();
		}

		public void helpshiftSessionBegan(string message)
		{
		}

		public void newConversationStarted(string message)
		{
		}

		public void userRepliedToConversation(string newMessage)
		{
		}

	}
}

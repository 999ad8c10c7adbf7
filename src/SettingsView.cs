/*
 * Drives the options screen. refreshView fills every slider and entry from the app context, user
 * preferences and services while _isUserAction is cleared, and the UI handlers act only while that
 * flag is set. Service events for notification registration, play-services login and recovery
 * availability are subscribed in OnAwake, InitPlayServices and InitRecovery, removed in OnDestroy,
 * and each handler re-syncs its controls. The no-ads purchase runs through the required
 * InAppController: it is enabled on first use, the code waits for initialization, shows a priced
 * popup, buys, then re-syncs the slider. Language changes update the locale settings and
 * relocalize child components.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using unity.uCommons.notifications;
using unity.uCommons.store;
using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.services;
using wordox.utils;

/// <summary>
/// Class to handle all actions in "Options" screen.
/// </summary>
[RequireComponent(typeof(InAppController))]
public class SettingsView : WordoxViewManager
{
	[Header("debug")]
	[SerializeField]
	private Text _buildInfo;
	[SerializeField]
	private Button _buildInfoButton;
	[SerializeField]
	private GameObject[] _debugLanguageEntries;

	[Header("Sign out")]
	[SerializeField]
	private RawImageLoader _avatarImage;
	[SerializeField]
	private Text _playerName;
	[SerializeField]
	private GameObject _facebookAssociation;

	[Header("options")]
	[SerializeField]
	private ImprovedSlider _notificationAndroid;
	[SerializeField]
	private GameObject _notificationEntryIOS;
	[SerializeField]
	private GameObject _notificationEntryAndroid;
	[SerializeField]
	private ImprovedSlider _noAds;
	[SerializeField]
	private GameObject _noAdsContainer;
	[SerializeField]
	private ImprovedSlider _facebook;
	[SerializeField]
	private ImprovedSlider _soundEffect;
	[SerializeField]
	private ImprovedSlider _remoteAi;
	[SerializeField]
	private Button _gameCenter;
	[SerializeField]
	private ImprovedSlider _googlePlay;
	[SerializeField]
	private Button _achievements;
	[SerializeField]
	private GameObject _googlePlayEntry;
	[SerializeField]
	private Animator _showLanguageAnimator;
	[SerializeField]
	private Toggle[] _languageEntries;
	[SerializeField]
	private GameObject _languageTick;
	/// <summary>
	/// False while code sets control values. Handlers that check it return early, so those changes
	/// are not treated as user input.
	/// </summary>
	private bool _isUserAction;

	[SerializeField]
	[Header("Recovery")]
	private ImprovedSlider _recovery;
	[SerializeField]
	private GameObject _recoveryContainer;

	[Header("Visibility")]
	[SerializeField]
	private ImprovedSlider _hof;
	[SerializeField]
	private GameObject _hofContainer;
	[SerializeField]
	private ImprovedSlider _suggestions;
	/// <summary>
	/// Starts true. It takes the last initialization result and is set false when the "stopads"
	/// product is missing. Once false, later clicks only reset the no-ads slider and show no popup.
	/// </summary>
	private bool _inAppControllerNotInitedOrInitedAndSuccess = true;

	/// <summary>
	/// Animator parameter hashes, computed once and shared by all instances.
	/// </summary>
	private static int SHOW_LANGUAGE = Animator.StringToHash("ShowLanguage");
	private static int CHANGE_LANGUAGE = Animator.StringToHash("ChangeLanguage");

	protected override void OnStart()
	{
		// Runs before refreshView, whose InitHofPresence requests the config options data.
		Svc<SvcConfigOptions>.Instance.RemoveData();
		bool debugActive = Svc<SvcConfigManager>.Instance.DebugToolsEnabled;

		for (int i = 0; i < _debugLanguageEntries.Length; ++i)
		{
			_debugLanguageEntries[i].SetActive(debugActive);
		}

		refreshView();

		setInitialized(true);
	}

	protected override void OnAwake()
	{
		// Paired with the removal in OnDestroy.
		_notificationService.OnRegistrationStateChanged += onNotificationsRegistrationStateChanged;

		checkAndAddDebugInfos();
	}

	protected override void OnDestroy()
	{
		_notificationService.OnRegistrationStateChanged -= onNotificationsRegistrationStateChanged;

		DestroyPlayServices();
		Svc<SvcPlayerRecovery>.Instance.onRecoveryEnableChange -= _onRecoveryEnableChange;
		base.OnDestroy();
	}

	private void refreshView()
	{
		// Every Init call below runs with the guard cleared, and it is set back once all controls
		// hold their stored values.
		_isUserAction = false;

		SetLanguage(AppContext.instance.userSettings.locale);
		InitFacebookToggle();
		InitSoundEffect();
		InitNotification();
		InitPlayServices();
		InitStopAds(false);
		InitRemoteAi();
		InitRecovery();
		InitSignOut();
		InitHofPresence();
		InitSuggestions();
		_isUserAction = true;
	}

	/// <summary> Event from UI button </summary>
	public void OnStopPubsClicked()
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionStopAds();

		Svc<SvcSound>.Instance.OnClick();

		// The controller is enabled only on the first click. Later clicks reuse the stored
		// initialization result instead of waiting again.
		InAppController iac = GetComponent<InAppController>();
		Svc<SvcSpinner>.Instance.showSpinner("NoAds", false, false);
		if (iac.enabled == false)
		{
			iac.enabled = true;
			iac.onInAppInitialized += onInAppInitialized;
		}
		else
		{
			onInAppInitialized(_inAppControllerNotInitedOrInitedAndSuccess, InAppController.UserPopupStatus.NO_POPUP);
		}
	}

	private void InitStopAds(bool forceOwned = false)
	{
		// The no-ads row is hidden once the item is owned. forceOwned shows it as owned whatever
		// the app context says.
		bool noAdsOwned = forceOwned || AppContext.instance.isStopAdsEnabled;
		_noAdsContainer.SetActive(!noAdsOwned);
		_noAds.InitValue(noAdsOwned);
	}

	/// <summary>
	/// Re-applies the slider value with the guard cleared, so the slider callback does not start
	/// another purchase.
	/// </summary>
	private void ReInitStopAds(bool forceOwned = false)
	{
		this._isUserAction = false;
		InitStopAds(forceOwned);
		this._isUserAction = true;
	}

	/// <summary>
	/// Unsubscribes itself, so it handles one initialization. When called directly from
	/// OnStopPubsClicked, the removal has no subscription to drop.
	/// </summary>
	private void onInAppInitialized(bool success, InAppController.UserPopupStatus status)
	{
		Svc<SvcSpinner>.Instance.hideSpinner("NoAds", false, true);
		InAppController iac = GetComponent<InAppController>();
		iac.onInAppInitialized -= onInAppInitialized;
		// Unity reports a destroyed component as null. This stops the handler if the view was
		// destroyed while it waited.
		if (this == null)
		{
			return;
		}
		_inAppControllerNotInitedOrInitedAndSuccess = success;
		Debug.Log(String.Format("onInAppInitialized: success={0} p.status={1}", success, status));

		if (success)
		{
			var isp = iac.GetFeatureItem("stopads");
			if (isp != null)
			{
				// The buy callback subscribes to the purchase results before calling purchaseItem,
				// then shows the spinner again until one of them fires. The close callback only
				// resets the slider.
				Svc<SvcPopup>.Instance.ShowNoAdsPopup(isp.localizedPrice,
					() =>
					{
						//purchase item 
						iac.onInAppPurchaseSuccess += onInAppPurchaseSuccess;
						iac.onInAppPurchaseFailed += onInAppPurchaseFailed;

						iac.purchaseItem(isp);

                        Svc<SvcPopup>.Instance.CloseNoAdsPopup(true);

                        Svc<SvcSpinner>.Instance.showSpinner("NoAds", false, false);
						return;
					},
					() =>
					{
						//close popup
                        Svc<SvcPopup>.Instance.CloseNoAdsPopup(false);
						ReInitStopAds();
						return;
					}
				);
			}
			else // no product infos
			{
				_inAppControllerNotInitedOrInitedAndSuccess = false;
				ReInitStopAds();
			}
		}
		else
		{
			ReInitStopAds();
		}
	}

	/// <summary>
	/// Both purchase handlers drop their two subscriptions, so each purchase attempt is handled
	/// once.
	/// </summary>
	private void onInAppPurchaseSuccess(IStoreProduct item, InAppController.UserPopupStatus st)
	{
		Svc<SvcSpinner>.Instance.hideSpinner("NoAds", false, true);
		InAppController iac = GetComponent<InAppController>();
		iac.onInAppPurchaseSuccess -= onInAppPurchaseSuccess;
		iac.onInAppPurchaseFailed -= onInAppPurchaseFailed;

		// Forces the owned state so the row hides right after the purchase.
		ReInitStopAds(true);
	}

	private void onInAppPurchaseFailed(IStoreProduct item, string msg, object err, InAppController.UserPopupStatus st)
	{
		Svc<SvcSpinner>.Instance.hideSpinner("NoAds", false, true);
		InAppController iac = GetComponent<InAppController>();
		iac.onInAppPurchaseSuccess -= onInAppPurchaseSuccess;
		iac.onInAppPurchaseFailed -= onInAppPurchaseFailed;

		ReInitStopAds();
	}

	public override void onWordoxLoginFailed(AuthService.LoginErrorType type, ErrorResponseDto errRespDto)
	{
		base.onWordoxLoginFailed(type, errRespDto);

		// Resets the Facebook slider to off under the guard after a failed login.
		_isUserAction = false;
		_facebook.InitValue(false);
		_isUserAction = true;
	}

	public override void onWordoxLoginSuccess()
	{
		// A successful login reloads the whole Settings scene, which rebuilds every control.
		application.switchToLevel("Settings", ViewConstants.ForceReload);
	}

	public void OnFacebookLogInOrOutClick()
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionFacebookAssociate();

		Svc<SvcSound>.Instance.OnClick();

		// Only association is handled here. With Facebook already linked, the click is logged and
		// ignored.
		if (AppContext.instance.localPlayer.hasIdAndFBToken())
		{
			Debug.LogError("Player has already Facebook connected then do nothing");
			return;
		}

		Svc<SvcFacebookAssociate>.Instance.CheckAssociate();
	}

	void InitFacebookToggle()
	{
		_facebookAssociation.SetActive(!AppContext.instance.localPlayer.hasIdAndFBToken());
		_facebook.InitValue(AppContext.instance.localPlayer.hasIdAndFBToken());
	}

	public void OnSoundEffectToggle(bool toggleValue)
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionSounds(toggleValue);

		SoundUtils.getInstance().isSoundEffectEnabled = toggleValue;
		Svc<SvcSound>.Instance.OnPopupButtonClick();
	}

	void InitSoundEffect()
	{
		_soundEffect.InitValue(SoundUtils.getInstance().isSoundEffectEnabled);
	}

	public void OnRemoteAiToggle(bool v)
	{
		if (!_isUserAction)
		{
			return;
		}

		UserPreferenceUtils.setRemoteAiEnabled(v);
		Svc<SvcSound>.Instance.OnPopupButtonClick();
	}

	void InitRemoteAi()
	{
		_remoteAi.InitValue(UserPreferenceUtils.isRemoteAiEnabled());
	}

	public void OnNotificationsToggle(bool togglevalue)
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionNotifications(togglevalue);

		Svc<SvcSound>.Instance.OnClick();

		// Turning on registers and turning off unregisters, and each waits on the spinner. If
		// unregistering is not allowed, the slider is set back to the service state with no
		// spinner.
		if (togglevalue)
		{
			_notificationService.RegisterForNotifications();
		}
		else if (_notificationService.CanUnregister())
		{
			_notificationService.UnregisterForNotifications();
		}
		else
		{
			_isUserAction = false;
			InitNotification();
			_isUserAction = true;
			return;
		}

		Svc<SvcSpinner>.Instance.showSpinner("notificationsStateChange", false, false);
	}

	public void OnNotificationsClick()
	{
        if (!_isUserAction)
        {
            return;
        }

		WordoxEvents.OptionNotifications(true);

		Svc<SvcSound>.Instance.OnClick();
		//OS specific popup will appear only in case of not asked yet for IOS
		_notificationService.RegisterForNotifications();

		// Registration is asked for on every click. Example: on the first click the flag is unset,
		// so it is only recorded. Later clicks show the in-app notification popup.
		if (UserPreferenceUtils.isNotificationOSPopupShow())
		{
			Svc<SvcPopup>.Instance.ShowNotificationPopup(() =>
			{
				Svc<SvcPopup>.Instance.CloseNotificationPopup();
				return;
			});
		}
		else
		{
			UserPreferenceUtils.setNotificationOSPopupShow();
		}
	}

	/// <summary>
	/// Completes the toggle flow by hiding its spinner, updating push availability and re-reading
	/// the registration state.
	/// </summary>
	void onNotificationsRegistrationStateChanged(DevicePushRegistrationStatus status, string regid)
	{
		Svc<SvcSpinner>.Instance.hideSpinner("notificationsStateChange", false, false);

		Svc<SvcParse>.Instance.ChangePushAvailability();
		InitNotification();
	}

	void InitNotification()
	{
		// The Android entry also shows in the macOS editor. The iOS entry shows on iPhone only
		// while the status is NOT_ASKED, REFUSED or ASKING.
		_notificationEntryAndroid.gameObject.SetActive(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor);
		_notificationEntryIOS.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer && (_notificationService.GetRegistrationStatus() == DevicePushRegistrationStatus.NOT_ASKED || _notificationService.GetRegistrationStatus() == DevicePushRegistrationStatus.REFUSED || _notificationService.GetRegistrationStatus() == DevicePushRegistrationStatus.ASKING));

		Debug.LogFormat("IOSNotification setting view : {0}", _notificationService.GetRegistrationStatus());

		// The Android slider value is read only when its entry is visible.
		if (_notificationEntryAndroid.gameObject.activeSelf)
		{
			_notificationAndroid.InitValue(_notificationService.IsAlertNotificationAllowed());
		}
	}

	void SocialLogStatusChanged(bool arg0)
	{
		SetUpAchievementsAndLeaderBoard();
	}

	protected void SetUpAchievementsAndLeaderBoard()
	{
		// Leaderboard button visibility follows leaderboard access, and the achievements button
		// follows the login state.
		_gameCenter.gameObject.SetActive(Svc<SvcPlayServices>.Instance.IsLeaderBoardAccessible());
		_achievements.gameObject.SetActive(Svc<SvcPlayServices>.Instance.isLoggedIn);
	}

	public void OnGameCenterClick()
	{
		Svc<SvcSound>.Instance.OnClick();
		Svc<SvcPlayServices>.Instance.ShowLeaderBoardUI();
	}

	public void OnAchievementsClick()
	{
		Svc<SvcSound>.Instance.OnClick();
		Svc<SvcPlayServices>.Instance.ShowAchievementsUI();
	}

	public void OnGooglePlayToggle(bool togglevalue)
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionGooglePlay(togglevalue);
		if (togglevalue)
		{
			Svc<SvcPlayServices>.Instance.Connect(true);
		}
		else
		{
			Svc<SvcPlayServices>.Instance.Logout();
		}
	}

	/// <summary>
	/// Listener for the play-services login status. The guard stops the slider update from calling
	/// OnGooglePlayToggle.
	/// </summary>
	public void InitGooglePlayToggle(bool loggedIn)
	{
		_isUserAction = false;
		_googlePlay.InitValue(loggedIn);
		_isUserAction = true;
	}

	private void InitPlayServices()
	{
		SetUpAchievementsAndLeaderBoard();

		// On Android the Google Play row is shown and the Game Center button hidden after
		// SetUpAchievementsAndLeaderBoard. The listeners added here are removed in
		// DestroyPlayServices.
		if (Application.platform == RuntimePlatform.Android)
		{
			_googlePlayEntry.SetActive(true);
			Svc<SvcPlayServices>.Instance.onLogStatusChanged.AddListener(InitGooglePlayToggle);
			_googlePlay.InitValue(Svc<SvcPlayServices>.Instance.isLoggedIn);
			_gameCenter.gameObject.SetActive(false);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			_googlePlayEntry.SetActive(false);
		}
		Svc<SvcPlayServices>.Instance.onLogStatusChanged.AddListener(SocialLogStatusChanged);
	}

	private void DestroyPlayServices()
	{
		Svc<SvcPlayServices>.Instance.onLogStatusChanged.RemoveListener(SocialLogStatusChanged);

		if (Application.platform == RuntimePlatform.Android)
		{
			Svc<SvcPlayServices>.Instance.onLogStatusChanged.RemoveListener(InitGooglePlayToggle);
		}
	}


	public void OpenLanguage()
	{
		PlayValidateAnimation(AppContext.instance.userSettings.locale);
		// Toggles the list open or closed from the animator's current value.
		_showLanguageAnimator.SetBool(SHOW_LANGUAGE, !_showLanguageAnimator.GetBool(SHOW_LANGUAGE));
	}

	public void OnLanguageClicked(string locale)
	{
		if (!_isUserAction)
		{
			return;
		}

		// Re-clicking the current locale skips the update and only moves the tick and closes the
		// list.
		if (locale != AppContext.instance.userSettings.locale)
		{
			WordoxEvents.OptionChangeLanguage(LocaleUtils.getNameByLocaleCode(locale));

			if (SetLanguage(locale))
			{
				// Passing true includes inactive children, so hidden panels are relocalized too.
				var localizedComponents = GetComponentsInChildren<UGuiLocalize>(true);
				for (int i = localizedComponents.Length - 1; i >= 0; --i)
				{
					localizedComponents[i].Localize();
				}

				_showLanguageAnimator.SetTrigger(CHANGE_LANGUAGE);
			}
			SvcHallOfFame.Refresh();
		}


		Svc<SvcSound>.Instance.OnClick();
		PlayValidateAnimation(locale);
		_showLanguageAnimator.SetBool(SHOW_LANGUAGE, false);
	}

	void PlayValidateAnimation(string languageName)
	{
		// Entries are matched by GameObject name against the locale code. With no match the tick
		// stays where it is.
		int length = _languageEntries != null ? _languageEntries.Length : 0;
		for (int i = 0; i < length; ++i)
		{
			if (_languageEntries[i].name == languageName)
			{
				_languageTick.transform.position = _languageEntries[i].transform.position;
			}
		}
	}

	bool SetLanguage(string locale)
	{

		// Stops at the first match from the end by setting i to -1.
		for (int i = _languageEntries.Length - 1; i >= 0; --i)
		{
			bool truthValue = _languageEntries[i].name.Equals(locale);
			if (truthValue)
			{
				_languageEntries[i].isOn = true;
				i = -1;
			}
		}

		// force debug-locale doesn't change language
		if (!AppGlobals.SPECIAL_DEBUG_LOCALES.Contains(locale))
		{
			AppContext.instance.userSettings.locale = locale;
		}

		// Returns true only when gameLocale changes, which is when callers relocalize. Example:
		// the locale already equals gameLocale, so it returns false.
		if (AppContext.instance.userSettings.gameLocale != locale)
		{
			AppContext.instance.userSettings.gameLocale = locale;
			return true;
		}
		return false;
	}

	private void InitRecovery()
	{
		if (_recoveryContainer == null || _recovery == null)
		{
			Debug.LogError("There is no recovery game object into the settings view!");
			return;
		}
		// Hidden until the recovery service reports availability through _onRecoveryEnableChange.
		_recoveryContainer.SetActive(false);
		_recovery.InitValue(false);
		// Removing before adding keeps a single subscription even if this runs more than once.
		Svc<SvcPlayerRecovery>.Instance.onRecoveryEnableChange -= _onRecoveryEnableChange;
		Svc<SvcPlayerRecovery>.Instance.onRecoveryEnableChange += _onRecoveryEnableChange;
		Svc<SvcPlayerRecovery>.Instance.checkRecoveryAvailable();
	}

	public void OnRecoveryClicked()
	{
		if (!_isUserAction)
		{
			return;
		}

		// Set back to off, because recovery is started by a click and not kept as a setting.
		_recovery.isOn = false;
		Svc<SvcPlayerRecovery>.Instance.onClickRecovery();
	}

	private void _onRecoveryEnableChange(bool enable)
	{
		_recoveryContainer.SetActive(enable);
	}

	private void checkAndAddDebugInfos()
	{
		// build string so that we can find back the right commits easily
		string _debugInfos = $"v.{ConfigManager.BUNDLE_VERSION}";

		if (Svc<SvcConfigManager>.Instance.DebugToolsEnabled)
		{
			// append client userId and playerId
			AppContext ctx = AppContext.instance;
			// User and install ids are added only when debug tools are on. The version is always
			// shown.
			_debugInfos += $", user={ctx.localUserId}, install={ctx.localPlayerId}";
		}
		_buildInfo.text = _debugInfos;
	}

	public void onBuildInfoLongPress()
	{
		if (Svc<SvcConfigManager>.Instance.DebugToolsEnabled)
		{
			// Available only with debug tools. After confirmation it clears local data, logs out
			// and resets the app context.
			application.showConfirmationCanvasPopup("Would you really reset all local data and logout ?", null, delegate()
			{
				_authService.logoutWithClear();
				AppContext.instance.reset();
			}, null);
		}
	}

	public void OnSignOut()
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionDisconnect();

		// Runs before logout, while the local player data is still loaded.
		AppContext.instance.localPlayer.SaveLocalPlayerImgName();
		_authService.logout();
	}

	void InitSignOut()
	{
		_playerName.text = AppContext.instance.localPlayer.name;

		string url = AppContext.instance.localPlayer.pictureUrl;
		// Empty or null URLs leave the avatar image unchanged.
		if (!string.IsNullOrEmpty(url))
		{
			_avatarImage.LoadFromUrl(url);
		}


	}

	public void OnHOFPresenceToggle(bool toggleValue)
	{
		if (!_isUserAction)
		{
			return;
		}

		WordoxEvents.OptionWordoxTV(toggleValue);
		if (toggleValue)
		{
			// The callback re-applies the requested value under the guard and does not read
			// result.
			Svc<SvcHallOfFame>.Instance.IncludeMeInHallOfFame((result) =>
			{
				_isUserAction = false;
				_hof.InitValue(true);
				_isUserAction = true;
			});
		}
		else
		{
			Svc<SvcHallOfFame>.Instance.ExcludeMeFromHallOfFame((result) =>
			{
				_isUserAction = false;
				_hof.InitValue(false);
				_isUserAction = true;
			});
		}
	}

	private void InitHofPresence()
	{
		if (_hofContainer == null || _hof == null)
		{
			return;
		}

		// Hidden until the config arrives. The failure callback is empty, so the row stays hidden
		// if the data never comes.
		_hofContainer.SetActive(false);
		Svc<SvcConfigOptions>.Instance.GetDataNowOrLater(
		(config) =>
		{
			_hof.InitValue(config.isSelectableInHallOfFame);
			_hofContainer.SetActive(true);
		},
		() =>
		{
		}
		, false);
	}

	private void InitSuggestions()
	{
		if (_suggestions == null)
		{
			return;
		}

		_suggestions.InitValue(Svc<SvcGameSuggestions>.Instance.ShowSuggestions);
	}

	/// <summary>
	/// Unlike the other handlers, this one does not check _isUserAction.
	/// </summary>
	public void OnSuggestionsToggle(bool toggleValue)
	{
		Svc<SvcGameSuggestions>.Instance.ShowSuggestions = toggleValue;
		WordoxEvents.OptionSuggestions(toggleValue);
	}
}

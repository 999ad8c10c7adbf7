/*
 * Acts as the app's persistent root object: it starts the service layer, runs the login and
 * version checks, and routes view changes, popups, push notifications and pause/resume events to
 * the services that handle them. Awake builds the view loader, Start keeps the object alive across
 * scenes and starts service init, and the init callback wires auth and notification handlers
 * before startup begins. A notification that launched the app is stored in _startNotif and applied
 * once, after the splash slider finishes. Most other methods are thin wrappers over the popup,
 * spinner and network services, or over the view loader that keeps level history.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using com.selrilio.core.services;
using commons.utils.extensions;
using DG.Tweening;
using network;
using unity.uCommons.notifications;
using wordox.globals;
using wordox.common;
using wordox.game;
using wordox.managers;
using wordox.model;
using wordox.model.dto;
using wordox.model.push;
using wordox.utils;
using wordox.services;
using wordox.services.analytics;
using wordox.services.chat;
using wordox.services.gameLauncher;
using wordox.game.util;

/// <summary>
/// One instance per running app is assumed: Awake overwrites the static root reference with
/// whichever instance woke last.
/// </summary>
[AddComponentMenu("Wordox/Views/WordoxAppRoot")]
public class WordoxAppRoot : MonoBehaviour 
{
    /// <summary>
    /// These keys let show, contains and close calls address the same popup, so the no-network
    /// popup is never stacked twice.
    /// </summary>
    const string POPUP_MAINTENANCE_KEY = "popup503";
    const string POPUP_NETWORK0_KEY = "popupNetwork0";

    [SerializeField] GameObject _viewCanvasRootObject;
    [SerializeField] GameObject _splash;
    
    AnalyticsService _analyticsService;
    AuthService _authService;
    IErrorResponseHandler _errorResponseHandler;
    NotificationServicesDelegate _notifDelegate;
    ViewLoaderManager _viewLoaderDelegate;
    GameLauncherService _gameLauncherService;
    ChatRoomService _svcChat;

    /// <summary>
    /// Pause bookkeeping: _appPaused filters out repeated pause or resume events, and the start
    /// time is read from realtimeSinceStartup so the measured pause length is not affected by
    /// Time.timeScale.
    /// </summary>
    bool _appPaused;
    float _lastAppPauseStartTime;
    float _lastAppPauseDuration;
    /// <summary>
    /// Set when a notification launches the app; consumed and cleared by _applyStartNotification
    /// once the splash finishes.
    /// </summary>
    WordoxPushNotification _startNotif;

    static WordoxAppRoot s_appRoot;
    /// <summary>
    /// Set by SetApplicationVersionNotSupported and cleared on the next resume, which then closes
    /// all popups and re-checks login instead of taking the normal resume path.
    /// </summary>
    bool _applicationVersionNotSupported = false;

    /// <summary>
    /// Returns null only when the loader is missing, which can happen only before Awake has run.
    /// </summary>
    public GameObject currentViewGameObject
    {
        get
        {
            return (_viewLoaderDelegate == null) ? null : _viewLoaderDelegate.currentViewGameObject;
        }
    }

    /// <summary>
    /// Runs before Start, so the static root and the view loader exist before any other component's
    /// Start can reach them.
    /// </summary>
    void Awake()
    {
        s_appRoot = this;
        Application.targetFrameRate = 30;
        Time.fixedDeltaTime = 1.0f;   //1 Update / (n Update)

        _viewLoaderDelegate = new ViewLoaderManager(null, _viewCanvasRootObject);
    }

    /// <summary>
    /// The splash stays visible until RemoveSplash hides it; onInitReady is handed to
    /// ServicesRoot.Init and continues startup once the services are ready.
    /// </summary>
    void Start()
    {
        _splash.SetActive(true);
        DontDestroyOnLoad(gameObject);
        ServicesRoot.Init(onInitReady);

        // Config sub svc
        Svc<SvcParse>.Instance.Init(); 
        Svc<SvcFramerate>.Instance.Init();
        Svc<SvcSound>.Instance.Init();
    }

    /// <summary>
    /// Unsubscribes from the auth and context events so they don't keep calling back into a
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        removeHandlers();
        Debug.LogFormat("Destroyed");
    }

    public static WordoxAppRoot root
    {
        get
        {
            return s_appRoot;
        }
    }

    public ViewLoaderManager ViewLoaderManager
    {
        get
        {
            return _viewLoaderDelegate;
        }
    }

    /// <summary>
    /// The delegate is stored on the view loader, not here, so setting it before Awake would fail
    /// because the loader doesn't exist yet.
    /// </summary>
    public IWordoxAppDelegate appDelegate
    {
        get { return _viewLoaderDelegate.appDelegate; }
        set
        {
            _viewLoaderDelegate.appDelegate = value;
        }
    }

    public GameLauncherService gameLauncher
    {
        get
        {
            return _gameLauncherService;
        }
    }

    public AuthService authService
    {
        get
        {
            return _authService;
        }
    }

    /// <summary>
    /// Order matters: the services must be fetched before the notification delegate is built,
    /// because it takes _authService. Handlers are attached before beginStartup so that login
    /// success or failure raised by the login check reaches handleLoginSuccess or
    /// handleLoginFailed.
    /// </summary>
    void onInitReady()
    {
        _authService = ServiceRepository.GetService<AuthService>();
        _analyticsService = ServiceRepository.GetService<AnalyticsService>();
        _svcChat = ServiceRepository.GetService<ChatRoomService>();
        _notifDelegate = new NotificationServicesDelegate(
                AppContext.instance, 
                ServiceRepository.GetService<INotificationService>(),
                _authService, 
                onAppLaunchedByNotification, 
                onRemoteNotificationReceived);

        _errorResponseHandler = new ErrorResponseHandler();
        _gameLauncherService = new GameLauncherService(onResponseError);
        addHandlers();
        beginStartup();
    }

    public IErrorResponseHandler errorResponseHandler
    {
        get
        {
            return _errorResponseHandler;
        }
    }

    public INotificationServicesDelegate notificationServicesDelegate
    {
        get
        {
            return _notifDelegate;
        }
    }

    /// <summary>
    /// Returns true only when a logged-in user runs a bundle version different from the stored one.
    /// Example: stored "1.2", bundle "1.3", user logged in: the new version is saved, pending
    /// requests are flushed, spinners are cleared and Login is force-reloaded. With no user logged
    /// in the version is saved and false is returned, so the next run does not count as an update.
    /// </summary>
    private bool checkForVersionUpdate()
    {
        string appBundleVersion = UserData.GetString("settings.APP_BUNDLE_VERSION", null);
        if (_authService.isUserLogged)
        {
			if (appBundleVersion == null || !appBundleVersion.Equals(ConfigManager.BUNDLE_VERSION))
            {
                Debug.LogFormat("Detected version update from: {0} => relogin needed", appBundleVersion);
                UserData.SetString("settings.APP_BUNDLE_VERSION", ConfigManager.BUNDLE_VERSION);
                Svc<SvcNetwork>.Instance.Flush();        // flush all pending request
                Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);
                switchToLevel("Login", ViewConstants.ForceReload);
                return true;
            }
        }
        else
        {
            // simply record the app bundle version so that it's not interpreted as an update
			UserData.SetString("settings.APP_BUNDLE_VERSION", ConfigManager.BUNDLE_VERSION);
        }
        return false;
    }

    /// <summary>
    /// Does nothing until onInitReady has fetched the analytics service. The first-run flag is read
    /// before it is cleared, so only the first session ever is reported as a new user.
    /// </summary>
    private void startAnalyticsSession()
    {
        if (_analyticsService == null)
        {
            return;
        }

        bool newUser =  UserPreferenceUtils.isMyFirstRun();
        if (UserPreferenceUtils.isMyFirstRun())
        {
            UserPreferenceUtils.setDoneFirstRun();
        }

        string userId = System.Convert.ToString(AppContext.instance.localUserId);
        _analyticsService.startKontagentSession(ConfigManager.KONTAGENT_API_KEY, userId, newUser);
        // Dots become underscores before the version is sent, e.g. "2.4.1" is sent as "2_4_1".
        string version = ConfigManager.BUNDLE_VERSION.Replace(".", "_");
        _analyticsService.sendDeviceInformation(version);
        Debug.LogFormat("analytics session started");
    }

    public void beginStartup()
    {
        // Short-circuit: the version check runs only when the config flag is on, and when it
        // forces a Login reload the normal login check is skipped.
        if (Svc<SvcConfigManager>.Instance.ForceLoginOnAppUpdate && checkForVersionUpdate())
        {
            Debug.LogFormat("version update check enabled - force login");
        }
        else
        {
            checkLoginStatus();
        }
    }

    /// <summary>
    /// Starts the splash removal coroutine, which then applies any pending launch notification.
    /// </summary>
    public void beginView()
    {
        StartCoroutine(RemoveSplash());
    }

    /// <summary>
    /// After a 0.3 s wait the splash slider runs its callback; the launch notification is applied
    /// there, before the login intro, so that its view switch happens first.
    /// </summary>
    public IEnumerator RemoveSplash()
    {
        yield return new WaitForSeconds(0.3f);
            ServicesRoot.mainInstance.splashController.SliderReducee(delegate{
            _applyStartNotification();
            GameObject currentView = currentViewGameObject;
            LoginView loginView = currentView.GetComponent<LoginView>();
            if (loginView != null)
            {
                loginView.RunIntro();
            }
        },true);
    }

    /// <summary>
    /// Any existing "Exit" popup is closed first so only one confirmation is ever shown; confirming
    /// quits the app, cancelling just closes the popup.
    /// </summary>
    public void quit()
    {
        Svc<SvcPopup>.Instance.ClosePopupImmediatlyIfExist("Exit");
        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup( "Exit", LocaleUtils.Get("Txt.Popup.Title.Confirmation"), LocaleUtils.Get("Txt.Popup.Message.QuitApp"), delegate {
            Debug.LogFormat("user closed application");
            Application.Quit();
        }, null, delegate {
            Svc<SvcPopup>.Instance.ClosePopup("Exit");
        });
    }

    /// <summary>
    /// Every other switchToLevel overload ends up here, and from here in the view loader, which
    /// also keeps the level history used by GoBack.
    /// </summary>
    public void switchToLevel(string name, Action<string> loadFailedHandler, 
                              Dictionary<string, string> initParams, 
                              params ViewConstants.LoadOption[] opts)
    {
        _viewLoaderDelegate.switchToLevel(name, loadFailedHandler, initParams, opts);
        return;
    }

    public void switchToLevel(string name, Dictionary<string, string> initParams, 
                              params ViewConstants.LoadOption[] opts)
    {
        switchToLevel(name, null, initParams, opts);
        return;
    }

    public void switchToLevel(string name, string initParamsStr,
                              params ViewConstants.LoadOption[] opts)
    {
        // The parameter string is turned into a dictionary by AsParamsDict before loading.
        switchToLevel(name, null, initParamsStr.AsParamsDict(null), opts);
        return;
    }

    public void switchToLevel(string name, params ViewConstants.LoadOption[] opts)
    {
        // The casts are needed because bare nulls would match more than one overload; they select
        // the four-argument version.
        switchToLevel(name, (Action<string>)null, (Dictionary<string, string>)null, opts);
        return;
    }

    public string getPreviousLevelName()
    {
        return _viewLoaderDelegate.getPreviousLevelName();
    }

    public string getCurrentLevelName()
    {
        return _viewLoaderDelegate.currentLevelName;
    }

    /// <summary>
    /// Clears spinners so nothing hides the popup; the flag makes the next resume reset auth and
    /// re-check login.
    /// </summary>
    public void SetApplicationVersionNotSupported()
    {
        Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);
        _applicationVersionNotSupported = true;
        showUpdateVersionPopup();
    }

    public void ShowMaintenancePopup()
    {
        Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);

        // Uses a blocker popup, closed only through HideMaintenancePopup with the same key.
        Svc<SvcPopup>.Instance.ShowBlockerErrorMesagePopup(POPUP_MAINTENANCE_KEY, 
                                                            LocaleUtils.Get("Txt.Popup.Title.NetworkError"), 
                                                            LocaleUtils.GetErrorServerMaintenance());
    }

    public void HideMaintenancePopup()
    {
        Svc<SvcPopup>.Instance.ClosePopup(POPUP_MAINTENANCE_KEY, valid: true);
    }

    /// <summary>
    /// If the popup is already open, the new OnRetry callback is dropped and the first one stays in
    /// place.
    /// </summary>
    public void ShowNoNetworkPopup(UnityAction OnRetry)
    {
        Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);

        if (!Svc<SvcPopup>.Instance.ContainsPopup(POPUP_NETWORK0_KEY))
        {
            Svc<SvcPopup>.Instance.ShowRetryPopup( POPUP_NETWORK0_KEY,
                LocaleUtils.Get("Txt.Popup.Title.GenericError"), 
                LocaleUtils.Get("Error_NET_UNREACHABLE"), OnRetry);
        }
    }

    public void HideNoNetworkPopup()
    {
        Svc<SvcPopup>.Instance.ClosePopup(POPUP_NETWORK0_KEY, valid: true);
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns.
    /// Example: paused at 100 s and resumed at 400 s gives a 300 s pause, which is compared with
    /// the flush and player-start thresholds from the config.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (!_appPaused)
            { 
                _appPaused = true;
                _lastAppPauseStartTime = Time.realtimeSinceStartup;

                if (_analyticsService != null)
                {
                    _analyticsService.onEndSession();
                    Debug.LogFormat("analytics session stopped");
                }
            }
        }
        else
        {
            if (_appPaused)
            {
                _appPaused = false;
                _lastAppPauseDuration = Time.realtimeSinceStartup - _lastAppPauseStartTime;

                // Long pauses flush the pending network requests and retry them.
                if (_lastAppPauseDuration > Svc<SvcConfigManager>.Instance.NetworkMaxAppPauseDurationBeforeFlush)
                {
                    Svc<SvcNetwork>.Instance.FlushAndRetry();
                    Debug.LogFormat("invalidating context infos");
                }

                // Only for a logged-in user; the player-start call is sent only after a pause
                // longer than its own threshold, and a failure there is only logged.
                if (_authService != null && _authService.isUserLogged)
                {
                    SvcOmniata.Instance.OmLoad();
                    if (_lastAppPauseDuration > Svc<SvcConfigManager>.Instance.PlayerStartAppPauseDuration)
                    {
                        Svc<SvcNetworkServices>.Instance.PlayerStart(response => {
                            Debug.Log("started");
                        }, errResponse => {
                            Debug.LogWarning("started failed, don't care");
                        });
                    }
                }

                // An id above zero is taken to mean a known local user, so a new analytics session
                // starts on resume.
                if (AppContext.instance.localUserId > 0)
                {
                    startAnalyticsSession();
                }

                Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);

                // The version-not-supported path resets auth and returns early, so
                // appDelegate.OnPaused is not called on this resume.
                if (_applicationVersionNotSupported)
                {
                    _applicationVersionNotSupported = false;
                    Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
                    if (_authService != null)
                    {
                        _authService.reset();
                        _authService.checkLoginStatus();
                    }
                    return;
                }
                else
                {
                    // When a launch notification is handled the method also returns early, and the
                    // app delegate is not told about the resume.
                    if (_notifDelegate != null && _notifDelegate.HandleLaunchNotification())
                    {
                        return;
                    }
                    Debug.LogFormat("current player: {0}", AppContext.instance.localPlayer);
                }
            }
        }
        // Reached on every pause event and on resumes that took neither early return; the delegate
        // gets the current paused state.
        if(appDelegate != null)
        {
            appDelegate.OnPaused(_appPaused);
        }
    }

    /// <summary>
    /// Called from onInitReady only, once _authService has been fetched.
    /// </summary>
    void addHandlers()
    {
        _authService.onLogoutSuccess += onLogoutSuccess;
        _authService.onLoginSuccess += handleLoginSuccess;
        _authService.onLoginFailed += handleLoginFailed;
        AppContext.instance.OnLocalPlayerChanged += handleOnLocalPlayerChanged;
        AppContext.instance.userSettings.OnChanged += handleAppContextUserSettingsChanged;
    }

    /// <summary>
    /// The null check covers the case where the object is destroyed before onInitReady ran; the
    /// context events are removed either way.
    /// </summary>
    void removeHandlers()
    {
        if (_authService != null)
        {
            _authService.onLogoutSuccess -= onLogoutSuccess;
            _authService.onLoginSuccess -= handleLoginSuccess;
            _authService.onLoginFailed -= handleLoginFailed;
        }
        AppContext.instance.userSettings.OnChanged -= handleAppContextUserSettingsChanged;
        AppContext.instance.OnLocalPlayerChanged -= handleOnLocalPlayerChanged;
    }

    /// <summary>
    /// Only locale changes send player data (the locale) to the server; other setting kinds are ignored.
    /// </summary>
    void handleAppContextUserSettingsChanged(UserSettings.SettingKind kind)
    {
        switch (kind)
        {
            case UserSettings.SettingKind.LOCALE:
                updatePlayerData();
                break;
        }
    }

    /// <summary>
    /// Passes true to the daily-bonus refresh, whereas a daily-bonus push passes false.
    /// </summary>
    void handleOnLocalPlayerChanged()
    {
        SvcDailyBonus.Instance.Refresh(true);
    }

    /// <summary>
    /// The level history is cleared even when the link is then ignored. With no logged-in user it
    /// returns false; otherwise only the "invite" method returns true.
    /// </summary>
    public bool onAppLaunchedByDeeplink(string method, List<string> parameters)
    {
        bool deeplinkSucceeded = false;
        bool userLoggedIn = _authService.isUserLogged;

        Debug.LogFormat("onAppLaunchedByDeeplink : {0} {1}", method, parameters);
        _viewLoaderDelegate.clearLevelHistory();

        if(!userLoggedIn)
        {
            Debug.LogWarningFormat("ignored deeplink : user not logged");
            return deeplinkSucceeded;
        }
        switch (method)
        {
            case "invite":
                deeplinkSucceeded = true;
                break;
        }
        return deeplinkSucceeded;
    }

    /// <summary>
    /// The stored notification is cleared before it is processed, so an exception cannot make it
    /// run again. Branches are checked in order: not logged in, wrong user, same game already on
    /// the Gameboard, auto-skip, then any game id of zero or more. Example: a notification for game
    /// 42 while the Home view is shown fetches the game list, then loads and starts game 42.
    /// </summary>
    private void _applyStartNotification()
    {
        if (_startNotif == null)
        {
            return;
        }
        WordoxPushNotification notif = _startNotif;
        _startNotif = null;

        var context = AppContext.instance;
        // -1 means no game is loaded, so the Gameboard branch cannot match a real game id.
        long gameId = context != null && context.gameContext != null ? context.gameContext.gameId : -1;

        bool userLoggedIn = _authService.isUserLogged;
        try 
        {
            _viewLoaderDelegate.clearLevelHistory();

            if(!userLoggedIn)
            {
                Debug.LogWarningFormat("ignored notification : user not logged");
            }
            else if(notif.UserId != context.localUserId)
            {
                Debug.LogWarningFormat("ignored notification : user invalid {0} {1}", notif.UserId, context.localUserId);
            }
            else if("Gameboard" == getCurrentLevelName() && notif.GameId == gameId)
            {
                SvcPlayerGames.Refresh(); 
                appDelegate.OnRemoteNotification(notif);
            }
            else if (notif is AutoSkipPushNotification)
            {
                AutoSkipPushNotification autoskip = (AutoSkipPushNotification)notif;
                Svc<SvcPlayerGames>.Instance.OnAutoSkip(autoskip.GameId, autoskip.isActivePlayer, autoskip.playMoveUnixUtcTimestamp);
            }
            else if(notif.GameId >= 0)
            {
                Svc<SvcSpinner>.Instance.showSpinner("gameList");
                // The spinner is hidden on both success and failure; on failure the user stays on
                // the current view.
                Svc<SvcPlayerGames>.Instance.GetDataNowOrLater( delegate (ListGameResponseDto respDto) {
					Svc<SvcSpinner>.Instance.hideSpinner("gameList");
                    Svc<SvcPlayerGames>.Instance.data = respDto;
                    gameLauncher.loadGameAndStart(notif.GameId);
                }, delegate() {
                    Debug.LogError("cannot get game list, goto home");
					Svc<SvcSpinner>.Instance.hideSpinner("gameList");
                });
            }
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("onAppLaunchedByNotification : {0}", e.AsString());
        }
    }
    
    /// <summary>
    /// Only stores the notification and moves to Home or Login; RemoveSplash applies it later
    /// through _applyStartNotification.
    /// </summary>
    void onAppLaunchedByNotification(WordoxPushNotification notif)
    {
        _startNotif = notif;

        bool userLoggedIn = _authService.isUserLogged;
        if(userLoggedIn)
        {
            GoBackTo("Home");
        }
        else
        {
            switchToLevel("Login");
        }
    }

    /// <summary>
    /// Ignored unless a user is logged in and the notification is addressed to the local user. Each
    /// known notification type refreshes only its own data, any other type refreshes the game list,
    /// and the app delegate then receives every accepted notification.
    /// </summary>
    void onRemoteNotificationReceived(WordoxPushNotification notif)
    {
        Debug.LogWarningFormat("onRemoteNotificationReceived: "+notif.ToString());

        var context = AppContext.instance;

        bool userLoggedIn = _authService.isUserLogged;
        if(!userLoggedIn || notif.UserId != context.localUserId)
        {
            Debug.LogWarningFormat("ignored notification : user not logged or invalid");
            return;
        }
        
        if(notif is AutoSkipPushNotification)
        {
            Debug.LogFormat("autoskip notification received");
            AutoSkipPushNotification autoskip = (AutoSkipPushNotification)notif;
            Svc<SvcPlayerGames>.Instance.OnAutoSkip(autoskip.GameId, autoskip.isActivePlayer, autoskip.playMoveUnixUtcTimestamp);
        }
        else if (notif is GiftPushNotification)
        {
            Debug.LogFormat("gift notification received -> invalidate count");
            SvcPlayerGifts.Refresh();
        }
        else if (notif is DailyBonusPushNotification)
        {
            Debug.LogFormat("dailybonus notification received -> invalidate count");
            SvcDailyBonus.Instance.Refresh(false);
        }
        else if (notif is ChatBlockedPushNotification)
        {
            Debug.LogFormat("ChatBlockedPushNotification notification received");
            ChatBlockedPushNotification chatBlock = notif as ChatBlockedPushNotification;
            // Only the loaded game's room, if a game is loaded, takes the blockers.
            if (AppContext.instance.gameContext?.gameDto?.info.roomId == chatBlock.RoomId)
            {
                _svcChat.data.SetBlockers(chatBlock.LstBlockerId, null);
            }
        }
        else
        {
            SvcPlayerGames.Refresh();
        }

        if(appDelegate != null)
        {
            appDelegate.OnRemoteNotification(notif);
        }
    }


    /// <summary>
    /// Results come back through the onLoginSuccess and onLoginFailed events attached in
    /// addHandlers.
    /// </summary>
    public void checkLoginStatus()
    {
        if (_authService != null)
        {
            Debug.LogFormat("checking login status...");
            _authService.checkLoginStatus();
        }
        else
        {
            Debug.LogErrorFormat("no auth service available!");
        }
    }

    /// <summary>
    /// Popups are closed immediately before navigating so none stays on top of the previous view.
    /// </summary>
    public void GoBack()
    {
        Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
		_viewLoaderDelegate.goBack();
    }

    public void GoBackTo(string oNameLevel)
    {
        Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
        _viewLoaderDelegate.goBackTo(oNameLevel);
    }

    public void clearLevelHistory()
    {
        _viewLoaderDelegate.clearLevelHistory();
    }

    /// <summary>
    /// The coroutine runs on this component, so the action is skipped if the object is destroyed or
    /// deactivated before the delay ends.
    /// </summary>
    public void delayedAction(float delay, Action action)
    {
        StartCoroutine(waitAndExec(delay, action));
    }

    IEnumerator waitAndExec(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    /// <summary>
    /// Navigates only when the permission state is GRANTED; in any other state nothing happens.
    /// </summary>
    public void showFacebookBuddies()
    {
        Svc<SvcFacebook>.Instance.CheckPartyWithFacebookFriendPermission(delegate(SvcFacebook.FacebookPermissionState granted) {
            if(granted == SvcFacebook.FacebookPermissionState.GRANTED)
            {
                switchToLevel("PartyWithFbFriends");
            }
        });
    }

    // to call each time settings is updated or player connect
    void updatePlayerData()
    {
        // Skipped when there is no valid local player; a server error goes to the shared error
        // handler.
        if (!Player.isValid(AppContext.instance.localPlayer))
        {
            return;
        }
        Svc<SvcNetworkServices>.Instance.UpdatePlayerData(
            AppContext.instance.localPlayer.playerId,
            AppContext.instance.userSettings.locale,
            (resp)=> {
                Debug.LogFormat("player data remotely updated");
            },
            onResponseError
        );
    }

    /// <summary>
    /// Like updatePlayerData, but success also refreshes the player's game list.
    /// </summary>
    void updateRemoteData()
    {
        if (!Player.isValid(AppContext.instance.localPlayer))
        {
            return;
        }
        Svc<SvcNetworkServices>.Instance.UpdateData(
            AppContext.instance.localPlayer.playerId,
            AppContext.instance.userSettings.locale,
            (resp) => {
                // force update notificaton
                SvcPlayerGames.Refresh();
                Debug.LogFormat("player data remotely updated");
            },
            onResponseError
        );
    }

    /// <summary>
    /// The half-second delay lets spinners and other popups settle before the popup shows; OK
    /// closes it and opens the store page.
    /// </summary>
    void showUpdateVersionPopup()
    {
        delayedAction(0.5f, delegate(){
            showInformationCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.NewVersion"), delegate{
                Application.OpenURL(AppGlobals.marketUrl());
            } );
        });
    }

    /// <summary>
    /// When a launch notification is handled, that view is used instead of Home and the history is
    /// kept.
    /// </summary>
    public void switchToEntryView()
    {
        if (!_notifDelegate.HandleLaunchNotification()) {
            switchToLevel("Home");
            clearLevelHistory();
        }
    }

    // event handlers start
    void onLogoutSuccess()
    {
        // Clears cached context and daily-bonus state and closes tracking sessions before
        // force-reloading Login, so the next user starts with fresh data.
        Debug.LogFormat("onLogoutSuccess");
        AppContext.instance.invalidateCaches();
        SvcDailyBonus.Instance.ResetDate();
        _analyticsService.onEndSession();
        Svc<SvcAdjust>.Instance.Logout();
        Svc<SvcFacebookEvents>.Instance.Logout();
        switchToLevel("Login", ViewConstants.ForceReload);
    }

    void handleLoginSuccess(Player pl)
    {
        // The previous analytics session is ended before a new one starts, so one session never
        // spans two users.
        AppContext.instance.invalidateCaches();
		SvcDailyBonus.Instance.Refresh(true);

        _analyticsService.onEndSession();
        startAnalyticsSession();

        string userId = pl.userId.ToString();
        SvcOmniata.Instance.AppDidLaunch(userId);
        Svc<SvcAdjust>.Instance.Login(userId);
        Svc<SvcFacebookEvents>.Instance.Login(userId);

        // A missing access token counts as a simple login, any token as a social login.
        if (pl.fbAccessToken == null)
        {
            WordoxEvents.simpleLogin();
        }
        else
        {
            WordoxEvents.facebookLogin();
        }

        updateRemoteData();

        // Failure of the player-start call is only logged and does not block the login.
        Svc<SvcNetworkServices>.Instance.PlayerStart(response => {
            Debug.Log("started");
        }, errResponse => {
            Debug.LogWarning("started failed, don't care");
        });

        if(appDelegate != null)
        {
            appDelegate.onWordoxLoginSuccess();
        }

        Svc<SvcParse>.Instance.RegisterPushForPlayer(pl);
    }

    void handleLoginFailed(AuthService.LoginErrorType type, ErrorResponseDto errRespDto)
    {
        // Failures are only forwarded; nothing happens when no app delegate is set.
        if(appDelegate != null)
        {
            appDelegate.onWordoxLoginFailed(type, errRespDto);
        }
    }

    void onUpdatePushSettingsSuccess(DefaultResponseDto updatePlayerResponseDto)
    {
        Debug.LogFormat("Push settings update success");
    }
    // event handlers end

    void onResponseError(ErrorResponseDto errRespDto)
    {
        // Shared error callback for network calls here and for the game launcher built in
        // onInitReady.
        _errorResponseHandler.handleError(errRespDto);
    }

    public void showFacebookConnectErrorPopup(string errCode)
    {
        // The error text is looked up from the "Error_FBConnect_" prefix plus the given code.
        showErrorCanvasPopup(LocaleUtils.GetErrorWithPrefixAndCode("Error_FBConnect_", errCode));
    }

    public void showAdsPopup(string url)
    {
        // Only logs a warning; the url is not used.
        Debug.LogWarningFormat("wordox ads coming soon");
    }

    public void showInformationCanvasPopup(string text, UnityAction onOk)
    {
        showInformationCanvasPopup(LocaleUtils.Get("Txt.Popup.Title.Message"), text, onOk);
    }

    /// <summary>
    /// The key is built from the title, e.g. "Message" gives "info_Message", so two popups with the
    /// same title share a key.
    /// </summary>
    public void showInformationCanvasPopup(string title, string text, UnityAction onOk)
    {
        string key = string.Format("info_{0}", title);
        Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup(key, title, text, delegate {
            Svc<SvcPopup>.Instance.ClosePopup(key);
            if(onOk != null)
            {
                onOk.Invoke();
            }
        });
    }

    public void showConfirmationCanvasPopup(string title, string text, UnityAction onCancel, UnityAction onOk, string popupKey=null)
    {
        // An empty or null popupKey falls back to "confirm_" plus the title.
        string key = string.IsNullOrEmpty(popupKey) ? string.Format("confirm_{0}", title) : popupKey;
        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(key, title, text, delegate {
            // ok
            Svc<SvcPopup>.Instance.ClosePopup(key);
            if(onOk != null)
            {
                onOk.Invoke();
            }
        }, null, delegate {
            // cancel
            Svc<SvcPopup>.Instance.ClosePopup(key, false);
            if(onCancel != null)
            {
                onCancel.Invoke();
            }
        });
    }

    public void showConfirmationCanvasPopup(string text, UnityAction onCancel, UnityAction onOk, string popupKey=null)
    {
        showConfirmationCanvasPopup(LocaleUtils.Get("Txt.Popup.Title.Confirmation"), text, onCancel, onOk, popupKey);
    }

    /// <summary>
    /// Spinners are cleared first so the error popup is not hidden behind them; the key is "error_"
    /// plus the title.
    /// </summary>
    public void showErrorCanvasPopup(string title, string text, UnityAction onOk)
    {
        string key = string.Format("error_{0}", title);
        Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);
        Svc<SvcPopup>.Instance.ShowErrorMesagePopup(key, title, text, delegate {
            Svc<SvcPopup>.Instance.ClosePopup(key);
            if(onOk != null)
            {
                onOk.Invoke();
            }
        });
    }

    public void showErrorCanvasPopup(string text, UnityAction onOk)
    {
        showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Title.GenericError"), text, onOk);
    }

    public void showErrorCanvasPopup(string text)
    {
        showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Title.GenericError"), text, null);
    }

    /// <summary>
    /// Same pattern as the error popup with a "retry_" key; the callback runs after the popup
    /// closes.
    /// </summary>
    public void showRetryCanvasPopup(string title, string text, UnityAction onRetry)
    {
        string key = string.Format("retry_{0}", title);
        Svc<SvcSpinner>.Instance.removeAllSpinners(immediate: true);

        Svc<SvcPopup>.Instance.ShowRetryPopup(key, title, text, delegate {
            Svc<SvcPopup>.Instance.ClosePopup(key);
            if(onRetry != null)
            {
                onRetry.Invoke();
            }
        });
    }

    public void showRetryCanvasPopup(string text, UnityAction onRetry)
    {
        showRetryCanvasPopup(LocaleUtils.Get("Txt.Popup.Title.RetryError"), text, onRetry);
    }
}

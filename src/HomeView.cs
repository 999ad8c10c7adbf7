/*
 * Runs the home screen, which holds four tabbed sub-panels (party, profile, hall of fame, more)
 * and two gift side panels. Each panel is created from its prefab the first time it is needed and
 * is afterwards only activated or deactivated. The ActivateSubpanel methods take a toggle's isOn
 * state and go through _showPanel to swap the current panel, then store the tab name under the
 * "onPanel" init parameter, the same key parseInitParam reads to choose the tab opened when the
 * view reaches RUNNING. Service events keep the two gift badges current, push notifications lead
 * to the matching refresh, and the listeners added in OnAwake are removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using wordox.model.push;
using wordox.utils;
using wordox.model;
using wordox.game.util;
using UniRx;
using com.selrilio.core.services;
using unity.uCommons.notifications;
using wordox.managers;

public class HomeView : WordoxViewManager {
    public const string HOME_SUBPANEL_PARTY_NAME = "party";
    public const string HOME_SUBPANEL_PROFILE_NAME = "profile";
    public const string HOME_SUBPANEL_HOF_NAME = "halloffame";
    public const string HOME_SUBPANEL_MORE_NAME = "more";
    public const string HOME_SUBPANEL_GIFTS_NAME = "gifts";
    private const string PREFS_HOME_SUBPANEL = "prefs.home.subpanel";
    private const string POPUP_PROFILE_EXPLANATION_KEY = "POPUP_PROFILE_EXPLANATION_KEY";
    private static bool s_sendCrashLogsAsked = false;

    [SerializeField, Header("Headers")]
    private Toggle _tglPanelParty;

    [SerializeField]
    private Toggle _tglPanelProfile;

    [SerializeField]
    private Toggle _tglPanelHof;

    [SerializeField]
    private Toggle _tglPanelMore;

    [SerializeField]
    private RectTransform _rtGiftsBadgeLeft;

    [SerializeField]
    private RectTransform _rtGiftsBadgeRight;

    [SerializeField]
    private Text _txtGiftsBadgeLeft;

    [SerializeField]
    private Text _txtGiftsBadgeRight;

    [SerializeField]
    private GameObject _hofTutorialPrefab;

    [SerializeField]
    private GameObject _popupEloDisplayOnce;

    [SerializeField, Header("Prefabs")]
    private GameObject _prefabPartyPanel;

    [SerializeField]
    private GameObject _prefabProfileMe;

    [SerializeField]
    private GameObject _prefabGiftsPanel;

    [SerializeField]
    private GameObject _prefabGiftsPanelRight;

    [SerializeField]
    private GameObject _prefabHOFPanel;

    [SerializeField]
    private GameObject _prefabMorelPanel;

    [SerializeField, Header("Content")]
    private GameObject _content;

    [SerializeField]
    private GameObject _containerGift;

    [SerializeField]
    private GameObject _containerGiftRight;

    [Header("Panels")]
    private GameObject _panelParty;
    private GameObject _panelProfileMe;
    private GameObject _panelHOF;
    private GameObject _panelMore;
    private GameObject _panelGiftLeft;
    private GameObject _panelGiftRight;

    [Header("Controllers")]
    private CtrlerPartyPanel _ctrlerPartyPanel;
    private CtrlerGiftsPanelRight _giftsPanelRight;
    private CtrlerGiftsPanelLeft _giftsPanelLeft;
    private MyProfileController _profilPanel;
    private CtrlerPanelHallOfFame _ctrlerPanelHof;
    /// <summary>
    /// False only while SwitchToSubPanel assigns the toggles from code, so PlayNavToggleSound stays
    /// silent for those changes.
    /// </summary>
    private bool _isManualyNavToggle = true;


    private int _bmaskPanelsInited;
    /// <summary>
    /// Tab name taken from the "onPanel" init parameter; null or empty opens the party tab.
    /// </summary>
    private string _forcePanelActivate;

    private System.IDisposable _dailyBonusStateStream;

    /// <summary>
    /// The panel currently shown; _showPanel compares against it to skip reshowing, and
    /// OnApplicationPause uses it to tell whether the party panel is up.
    /// </summary>
    private GameObject _currentPanel;

    /// <summary>
    /// Sets the toggles so that only the named tab is on, and an unrecognised name turns all four
    /// off. The analytics event for the current games is sent here only when no name was given.
    /// </summary>
    public void SwitchToSubPanel(string subPanelName) {
        _isManualyNavToggle = false;
        string subpanel = string.IsNullOrEmpty(subPanelName) ? HOME_SUBPANEL_PARTY_NAME : subPanelName;
        _tglPanelParty.isOn = subpanel == HOME_SUBPANEL_PARTY_NAME;
        _tglPanelProfile.isOn = subpanel == HOME_SUBPANEL_PROFILE_NAME;
        _tglPanelHof.isOn = subpanel == HOME_SUBPANEL_HOF_NAME;
        _tglPanelMore.isOn = subpanel == HOME_SUBPANEL_MORE_NAME;
        _isManualyNavToggle = true;

        if (string.IsNullOrEmpty(subPanelName)) {
            WordoxEvents.HomeMenuCurrentGames();
        }
    }

    /// <summary>
    /// The badges are computed once before the listeners are attached, so they are right before any
    /// service event arrives.
    /// </summary>
    protected override void OnAwake() {
        _ApplyGiftsBadge();
        _AddSvcListeners();
        OnViewStateChanged += _HandleOnViewStateChanged;
    }

    /// <summary>
    /// Runs every physics step: while the static rewards flag stays set, StartChecking is called
    /// again on each step.
    /// </summary>
    private void FixedUpdate() {
        if (SvcLeagues.HAS_REWARDS_TO_SHOW) {
            Svc<SvcCheckBoon>.Instance.StartChecking(SvcCheckBoon.Boons.LeagueReward);
        }
    }

    /// <summary>
    /// Each call overwrites the field, and any key other than "onPanel" sets it to null, so the
    /// result depends on which key is parsed last; the method always returns true.
    /// </summary>
    protected override bool parseInitParam(string key, string val) {
        _forcePanelActivate = (key == "onPanel") ? val : null;

        return true;
    }

    /// <summary>
    /// Stops the boon checking started for the party panel or by FixedUpdate, then detaches the
    /// state handler and every service listener added in OnAwake.
    /// </summary>
    protected override void OnDestroy() {
        Svc<SvcCheckBoon>.Instance.StopChecking();
        base.OnDestroy();
        OnViewStateChanged -= _HandleOnViewStateChanged;
        _RemoveSvcListeners();
    }

    /// <summary>
    /// A failed init logs the user out, INITIALIZED consumes any pending launch URL, and RUNNING
    /// opens the remembered tab and requests the one-time Elo popup.
    /// </summary>
    private void _HandleOnViewStateChanged(WordoxViewManager view, ViewManagerState viewState) {
        switch (viewState) {
            case ViewManagerState.INIT_FAILED:
                _authService.logout();
                break;
            case ViewManagerState.INITIALIZED:
                if (Svc<SvcDeeplink>.Instance.HasLaunchUrlToConsume()) {
                    Svc<SvcDeeplink>.Instance.ConsumeLaunchUrl();
                }
                break;
            case ViewManagerState.RUNNING:
                _InitSubPanel();
                _DisplayOncePopupElo();
                break;
        }
    }

    private void _DisplayOncePopupElo() {
        Svc<SvcPopup>.Instance.ShowEloPopupOnce(() => {
            Svc<SvcPopup>.Instance.CloseEloPopupOnce();
        });
    }

    /// <summary>
    /// Runs each time the view is enabled while the local player is flagged new;
    /// _ShowNewPlayerPanel clears the flag so the panel appears only once.
    /// </summary>
    private void OnEnable() {
        if (AppContext.instance.localPlayer != null && AppContext.instance.localPlayer.IsPlayerNew) {
            _ShowNewPlayerPanel();
        }
    }

    /// <summary>
    /// The party panel is shown here before setInitialized, and any remembered tab is applied
    /// separately in _InitSubPanel on the RUNNING state.
    /// </summary>
    protected override void OnStart() {
        _showPanel(_prefabPartyPanel);
        setInitialized(true);

        _CheckPushActivationAndSendKtgTag();

        Svc<SvcHallOfFame>.Instance.CheckForPresencePopup();
    }

    /// <summary>
    /// Checking stops while the app is paused. On resume it restarts only if the party panel is the
    /// one shown, matching what _showPanel starts for that panel, and the push tag check runs
    /// again.
    /// </summary>
    private void OnApplicationPause(bool paused) {
        if (paused) {
            Svc<SvcCheckBoon>.Instance.StopChecking();
        } else {
            if (_panelParty == _currentPanel) {
                Svc<SvcCheckBoon>.Instance.StartChecking(SvcCheckBoon.Boons.RubyConvert);
            }
            _CheckPushActivationAndSendKtgTag();
        }
    }

    /// <summary>
    /// Chat pushes add one to the room's badge, but only once the party panel exists. Gift and
    /// daily bonus pushes refresh their services, reminders change nothing, and any other type
    /// refreshes the game list.
    /// </summary>
    public override void OnRemoteNotification(WordoxPushNotification notif) {
        if (notif is ChatPushNotification) {
            Debug.LogFormat("chat notification received");
            if (_ctrlerPartyPanel != null) {
                _ctrlerPartyPanel.AddToBadge((notif as ChatPushNotification).RoomId, 1);
            }
        } else if (notif is GiftPushNotification) {
            Debug.LogFormat("notification received -> need reload");
            SvcPlayerGifts.Refresh();
        } else if (notif is DailyBonusPushNotification) {
            SvcDailyBonus.Instance.Refresh(false);
        } else if (notif is RemindPushNotification) {
            Debug.LogFormat("RemindPushNotification received -> no reload");
        } else {
            SvcPlayerGames.Refresh();
        }
    }

    /// <summary>
    /// An open gift popup is closed first. Otherwise every side panel that is showing is hidden,
    /// and only when none was open does back switch to the party tab or, if that tab is already on,
    /// quit.
    /// </summary>
    public override void OnBackClicked() {
        if (Svc<SvcPopup>.Instance.IsGiftPopupOpened()) {
            Svc<SvcPopup>.Instance.CloseAllPopup();
            return;
        }

        bool sidePanelOpened = false;
        // A null side panel array is treated as empty.
        int tLen = _sidepanelToUseBack == null ? 0 : _sidepanelToUseBack.Length;

        for (int i = 0; i < tLen; ++i) {
            RectTransform target = _sidepanelToUseBack[i];
            // The gifts panels are instantiated under their containers, so the panel is looked up below the target.
            ISidePanel panel = target.GetComponentInChildren(typeof(ISidePanel)) as ISidePanel;
            if (panel != null && panel.IsShowed) {
                sidePanelOpened = true;
                panel.Hide();
            }
        }

        if (!sidePanelOpened) {
            if (_tglPanelParty.isOn) {
                application.quit();
            } else {
                _tglPanelParty.isOn = true;
            }
        }
    }

    public void SwitchToView(string nameView) {
        WordoxAppRoot.root.switchToLevel(nameView);
    }

    /// <summary>
    /// Ignores the toggle turning off. When the panel is already current, _showPanel returns false
    /// and neither the event nor the init parameter changes.
    /// </summary>
    public void ActivateSubpanelParty(bool isOn) {
        if (!isOn)
            return;
        if (!_showPanel(_prefabPartyPanel))
            return;
        WordoxEvents.HomeMenuCurrentGames();

        ViewLoaderManager.Instance.CurrentLevel.initParams["onPanel"] = HOME_SUBPANEL_PARTY_NAME;
    }

    public void ActivateSubpanelGiftRight() {
        _showGiftPanelRight();
    }

    public void ActivateSubpanelGiftLeft() {
        _showGiftPanelLeft();

    }

    /// <summary>
    /// The explanation popup appears once ever, tracked in user preferences, and shows even when
    /// the profile panel is already current; Init runs each time the tab becomes current.
    /// </summary>
    public void ActivateSubpanelProfile(bool isOn) {
        if (!isOn)
            return;
        if (!UserPreferenceUtils.haveSeenMyProfile()) {
            UserPreferenceUtils.setHaveSeenMyProfile();
            Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup(POPUP_PROFILE_EXPLANATION_KEY, LocaleUtils.Get("Txt.Popup.Profile.Title"),
                                                                LocaleUtils.Get("Txt.Popup.Profile.Explanation"), () => {
                                                                    Svc<SvcPopup>.Instance.ClosePopupImmediatlyIfExist(POPUP_PROFILE_EXPLANATION_KEY);
                                                                });
        }
        if (!_showPanel(_prefabProfileMe))
            return;
        ViewLoaderManager.Instance.CurrentLevel.initParams["onPanel"] = HOME_SUBPANEL_PROFILE_NAME;
        MyProfileController profilPanel = _currentPanel.GetComponent<MyProfileController>();
        profilPanel.Init(_HandleInitedProfilPanel);
    }

    public void ActivateSubpanelHof(bool isOn) {
        if (!isOn)
            return;
        if (!_showPanel(_prefabHOFPanel))
            return;

        // While the tutorial is not marked done, an instance is parented to the hall of fame panel
        // and keeps its local layout.
        if (!HallOfFameTutorial.IsHofTutorialDone) {
            Transform hofTutoTr = Instantiate(_hofTutorialPrefab).transform;
            hofTutoTr.SetParent(_panelHOF.transform, false);
        }

        CtrlerPanelHallOfFame _ctrlerPanelHof = _currentPanel.GetComponent<CtrlerPanelHallOfFame>();
        _ctrlerPanelHof.Init(_HandleInitedPanelHof);
        WordoxEvents.HomeMenuHOF();
        ViewLoaderManager.Instance.CurrentLevel.initParams["onPanel"] = HOME_SUBPANEL_HOF_NAME;
    }

    public void ActivateSubpanelMore(bool isOn) {
        if (!isOn)
            return;
        if (!_showPanel(_prefabMorelPanel))
            return;
        WordoxEvents.HomeMenuMore();
        ViewLoaderManager.Instance.CurrentLevel.initParams["onPanel"] = HOME_SUBPANEL_MORE_NAME;
    }

    /// <summary>
    /// Plays the click only for a toggle turning on through user navigation, not for the
    /// assignments made in SwitchToSubPanel.
    /// </summary>
    public void PlayNavToggleSound(bool selected) {
        if (selected && _isManualyNavToggle) {
            Svc<SvcSound>.Instance.OnPanelHomeClick();
        }
    }

    private void _InitSubPanel() {
        SwitchToSubPanel(_forcePanelActivate);
    }

    /// <summary>
    /// Deactivates rather than destroys the panel, so it keeps its state and _showPanel reuses it.
    /// </summary>
    private void _hideCurrentPanel() {
        if (_currentPanel == null) {
            return;
        }
        _currentPanel.SetActive(false);
    }

    /// <summary>
    /// The tag is sent at most once, guarded by a preference flag; the notification service is
    /// fetched on each call but used only when sending.
    /// </summary>
    private void _CheckPushActivationAndSendKtgTag() {
        _notificationService = ServiceRepository.TryGetService<INotificationService>();
        if (UserPreferenceUtils.CanSendKtgPushTag()) {
            WordoxEvents.CheckNotifications(_notificationService.IsAlertNotificationAllowed());
            UserPreferenceUtils.SetKtgPushTagSended();
        }
    }

    /// <summary>
    /// The panel is created under its container and given this view's Animator on first use only;
    /// later calls look the controller up again, and Init and Show run on every call.
    /// </summary>
    private void _showGiftPanelRight() {
        CtrlerGiftsPanelRight giftsPanelRight = null;
        if (_panelGiftRight == null) {
            _panelGiftRight = Instantiate(_prefabGiftsPanelRight);
            _panelGiftRight.transform.SetParent(_containerGiftRight.transform, false);
            giftsPanelRight = _panelGiftRight.GetComponent<CtrlerGiftsPanelRight>();
            giftsPanelRight.animatorOpenGifts = gameObject.GetComponent<Animator>();
        }
        if (giftsPanelRight == null) {
            giftsPanelRight = _panelGiftRight.GetComponent<CtrlerGiftsPanelRight>();
        }
        giftsPanelRight.Init(_HandleInitedGiftsPanel);
        giftsPanelRight.Show();
    }

    /// <summary>
    /// Same flow as the right panel, with the left prefab and container.
    /// </summary>
    private void _showGiftPanelLeft() {
        CtrlerGiftsPanelLeft giftsPanelLeft = null;
        if (_panelGiftLeft == null) {
            _panelGiftLeft = Instantiate(_prefabGiftsPanel);
            _panelGiftLeft.transform.SetParent(_containerGift.transform, false);
            giftsPanelLeft = _panelGiftLeft.GetComponent<CtrlerGiftsPanelLeft>();
            giftsPanelLeft.animatorOpenGifts = gameObject.GetComponent<Animator>();
        }
        if (giftsPanelLeft == null) {
            giftsPanelLeft = _panelGiftLeft.GetComponent<CtrlerGiftsPanelLeft>();
        }
        giftsPanelLeft.Init(_HandleInitedGiftsPanel);
        giftsPanelLeft.Show();
    }

    /// <summary>
    /// Maps a prefab to its cached panel, creating it under _content on first use, then hides the
    /// old panel and activates this one. Returns false without any change when the panel is already
    /// current, so callers skip their side effects.
    /// </summary>
    private bool _showPanel(GameObject prefab) {
        GameObject target = null;

        if (prefab == _prefabPartyPanel) {
            if (_panelParty == null) {
                _panelParty = _createPanel(prefab);
                _ctrlerPartyPanel = _panelParty.GetComponent<CtrlerPartyPanel>();
            }
            target = _panelParty;
            // Boon checking for the party panel starts on every request, even when that panel is
            // already current.
            Svc<SvcCheckBoon>.Instance.StartChecking(SvcCheckBoon.Boons.RubyConvert);
        } else if (prefab == _prefabProfileMe) {
            if (_panelProfileMe == null) {
                _panelProfileMe = _createPanel(prefab);
            }
            target = _panelProfileMe;

        } else if (prefab == _prefabHOFPanel) {
            if (_panelHOF == null) {
                _panelHOF = _createPanel(prefab);
            }
            target = _panelHOF;

        } else if (prefab == _prefabMorelPanel) {
            if (_panelMore == null) {
                _panelMore = _createPanel(prefab);
            }
            target = _panelMore;
        }

        if (_currentPanel == target)
            return false;
        _hideCurrentPanel();
        target.SetActive(true);
        _currentPanel = target;
        return true;
    }

    private GameObject _createPanel(GameObject prefab) {
        GameObject panelGo = Instantiate(prefab);
        // worldPositionStays false keeps the prefab's local layout under the content parent.
        panelGo.transform.SetParent(_content.transform, false);
        return panelGo;
    }

    /// <summary>
    /// Six UnityEvent listeners and one UniRx subscription all recompute the badges;
    /// _RemoveSvcListeners must mirror this list.
    /// </summary>
    private void _AddSvcListeners() {
        _dailyBonusStateStream = SvcDailyBonus.Instance.State.Subscribe(_ => {
            // UI change to DailyBonusState.Available -> Display update badge
            _ApplyGiftsBadge();
        });
        Svc<SvcPlayerGifts>.Instance.onPlayerDataChanged.AddListener(_ApplyGiftsBadge);
        Svc<SvcPlayerGifts>.Instance.onPlayerDataUpdated.AddListener(_ApplyGiftsBadge);

        Svc<SvcIncentiveAds>.Instance.onPlayerDataChanged.AddListener(_ApplyGiftsBadge);
        Svc<SvcIncentiveAds>.Instance.onPlayerDataUpdated.AddListener(_ApplyGiftsBadge);

        Svc<SvcReward>.Instance.onPlayerDataChanged.AddListener(_ApplyGiftsBadge);
        Svc<SvcReward>.Instance.onPlayerDataUpdated.AddListener(_ApplyGiftsBadge);
    }

    private void _RemoveSvcListeners() {

        // The subscription is disposed and set to null, so a second call skips it.
        if (_dailyBonusStateStream != null) {
            _dailyBonusStateStream.Dispose();
            _dailyBonusStateStream = null;
        }
        Svc<SvcPlayerGifts>.Instance.onPlayerDataChanged.RemoveListener(_ApplyGiftsBadge);
        Svc<SvcPlayerGifts>.Instance.onPlayerDataUpdated.RemoveListener(_ApplyGiftsBadge);

        Svc<SvcIncentiveAds>.Instance.onPlayerDataChanged.RemoveListener(_ApplyGiftsBadge);
        Svc<SvcIncentiveAds>.Instance.onPlayerDataUpdated.RemoveListener(_ApplyGiftsBadge);

        Svc<SvcReward>.Instance.onPlayerDataChanged.RemoveListener(_ApplyGiftsBadge);
        Svc<SvcReward>.Instance.onPlayerDataUpdated.RemoveListener(_ApplyGiftsBadge);
    }

    /// <summary>
    /// The left badge counts player gifts plus Facebook rewards. The right badge counts an
    /// available daily bonus, plus one each for remaining ad coins and ad jokers while incentive
    /// ads are active; for example, an available bonus with 2 ad coins and 0 jokers gives 2. Each
    /// badge is hidden when its count is zero.
    /// </summary>
    private void _ApplyGiftsBadge() {
        var count = Svc<SvcPlayerGifts>.Instance.count + Svc<SvcReward>.Instance.GetFacebookRewardCount();
        var dailyBonusCount = DailyBonusState.Available.Equals(SvcDailyBonus.Instance.State.Value) ? 1 : 0;
        if (Svc<SvcIncentiveAds>.Instance.IsActive()) {
            dailyBonusCount = dailyBonusCount + (Svc<SvcIncentiveAds>.Instance.data.availableAdsCoins > 0 && Svc<SvcIncentiveAds>.Instance.IsActive() ? 1 : 0)
                                               + (Svc<SvcIncentiveAds>.Instance.data.availableAdsJokers > 0 && Svc<SvcIncentiveAds>.Instance.IsActive() ? 1 : 0);
        }
        _txtGiftsBadgeRight.text = dailyBonusCount.ToString();
        _txtGiftsBadgeLeft.text = count.ToString();
        _rtGiftsBadgeRight.gameObject.SetActive(dailyBonusCount > 0);
        _rtGiftsBadgeLeft.gameObject.SetActive(count > 0);
    }

    /// <summary>
    /// The init callbacks only log the success flag.
    /// </summary>
    private void _HandleInitedProfilPanel(bool isSuccess) {
        Debug.LogFormat("HandleInitedProfilPanel success ? {0}", isSuccess);
    }

    private void _HandleInitedPanelHof(bool isSuccess) {
        Debug.LogFormat("HandleInitedPanelHof success ? {0}", isSuccess);
    }

    private void _HandleInitedPartyPanel(bool isSuccess) {
        Debug.LogFormat("HandleInitedPartyPanel success ? {0}", isSuccess);
    }

    private void _HandleInitedGiftsPanel(bool isSuccess) {
        Debug.LogFormat("HandleInitedGiftsPanel success ? {0}", isSuccess);
    }

    /// <summary>
    /// Loads the prefab from Resources, parents it under this view, then clears the new-player flag
    /// so that OnEnable does not show it again.
    /// </summary>
    private void _ShowNewPlayerPanel() {
        GameObject NewPlayerPopup = (GameObject)Instantiate(Resources.Load("prefabs/Home/PanelNewPlayer"));
        NewPlayerPopup.transform.SetParent(gameObject.transform, false);
        if (AppContext.instance.localPlayer != null) {
            AppContext.instance.localPlayer.IsPlayerNew = false;
        }
    }
}

/*
 * Drives the game board screen: it starts the session (chat badge, first-launch name prompt,
 * pending profile edits), routes the back button, and shows the board's popups while locking or
 * unlocking the board's canvas groups. Game facts such as the id, room and version are read on
 * each access from the current game context, so they always reflect the game loaded there. Push
 * notifications are filtered by view, game type, game id and version before they reload the game
 * or bump the chat badge. Start-up ends by calling `GameboardController.OnReady` unless the view
 * was opened with `unanimated=true`.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using network;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.game.util;
using wordox.globals;
using wordox.managers;
using wordox.model;
using wordox.model.dto;
using wordox.model.push;
using wordox.utils;

public class GameboardView : WordoxViewManager
{
    [SerializeField] private AbstractPlayingWord _playingWord;
    [SerializeField, Header("simple popup")] private GameObject _popupMessage;
    [SerializeField] private Text _popupMessageText;
    [SerializeField, Header("choice popup")] private GameObject _popupConfirmation;
    [SerializeField] private Text _popupConfirmationText;
    [SerializeField, Header("specific popup")] private GameObject _popupInitialPlay;
    [SerializeField] private GameObject _popupAfterVortex;
    [SerializeField] private GameObject _popupStarsInfos;
    [SerializeField] private GameObject _popupVortexInfos;
    [SerializeField] private GameObject _popupBadWord;
    [SerializeField] private Text _popupBadWordText;
    [SerializeField, Header("chat/menu")] private IceHDragAnimated _dragChat;
    [SerializeField] private GameboardFooterManager _footer;
    [SerializeField, Header("interation")] private List<CanvasGroup> _gameCanvasGroups;

    /// <summary>
    /// Set only from the "unanimated" init parameter; when true, the controller's `OnReady` is not
    /// called on view state changes.
    /// </summary>
    private bool _unanimated;
    /// <summary>
    /// Callback stored by `ShowPopupBadWord` and run once the bad-word popup is dismissed; each new
    /// bad-word popup replaces it.
    /// </summary>
    private UnityAction _onBadWord;
    [SerializeField, Header("logo")] private GameObject _logo;
    /// <summary>
    /// Faded to alpha 0 while the share screenshot is taken, so its content stays out of the
    /// picture, and restored to 1 afterwards.
    /// </summary>
    [SerializeField] private CanvasGroup _excludeLogo;

    // ------------------ init

    protected override int ScreenSleepTimeout {
        get {
            // Keeps the device screen from dimming or locking while the board is shown.
            return SleepTimeout.NeverSleep;
        }
    }

    protected override void OnAwake() {
        // Subscribed here and removed in `OnDestroy`, so state changes reach this view only while
        // it exists.
        this.OnViewStateChanged += HandleOnViewStateChanged;
    }

    protected override void OnStart() {
        if (_dragChat != null) {
            // Swiping right to the chat is allowed only when the game has a chat room.
            _dragChat.IsToGoRightActive = !String.IsNullOrEmpty(this.roomId);
        }

        this.setInitialized( true );
        WordoxEvents.ShowGameBoard();

        if (!String.IsNullOrEmpty(this.roomId)) {
            // Asks for the unread count of this room only; the result is applied in
            // `OnRefreshBadgesSuccess`.
            Svc<SvcNetworkServices>.Instance.GetChatUnreadMsgCount( AppContext.instance.localPlayerId, new List<String> { this.roomId.ToString() }, OnRefreshBadgesSuccess, OnRefreshBadgesError );
        }
    }

    protected void OnRefreshBadgesSuccess( ChatUnreadMessageCountResponseDto response ) {
        // Unity's `==` reports a destroyed object as null, so a reply that arrives after the view
        // is gone changes nothing.
        if ( this != null && response.count != null ) {
            // The response may hold counters for several rooms; only this game's room sets the
            // badge, and a missing entry leaves it unchanged.
            var roomCounter = response.count.Find( it => it.roomId == this.roomId );
            if ( roomCounter != null ) {
                _footer.ChatCount = roomCounter.count;
            }
        }
    }
    protected void OnRefreshBadgesError( ErrorResponseDto  errResponse ) {
        if ( this != null ) {
            WordoxAppRoot.root.errorResponseHandler.handleError( errResponse );
        }
    }

    protected override bool parseInitParam( string key, string val ) {
        if ( key == "unanimated" ) {
            // `TryParse` leaves `_unanimated` false when the value cannot be parsed, e.g. "True"
            // gives true but "yes" gives false; the key is still reported as handled.
            bool.TryParse( val, out _unanimated );
            return true;
        }
        // Any other key is left for other handlers.
        return false;
    }

    protected void HandleOnViewStateChanged(WordoxViewManager view, ViewManagerState viewState) {
        if (viewState == ViewManagerState.RUNNING) {
            // When the new-player screen was just seen, the flag is cleared instead and the
            // first-launch check waits until the next time the view runs.
            if (!UserPreferenceUtils.HasSeenNewPlayerScreen) {
                if (UserPreferenceUtils.isMyFirstGameLaunch()) {
                    // The name prompt appears only for players without a Facebook token who have
                    // never edited their nickname; the first launch is marked done either way, so
                    // this prompt is shown at most once.
                    if (!AppContext.instance.localPlayer.hasFBToken() && !UserPreferenceUtils.didEditNickName()) {
                        var popup = Svc<SvcPopup>.Instance.ShowPrefabPopup<PopupEditNameController>(PopupEditNameController.KEY, "prefabs/Popups/PopupEditNamePrefab");
                        popup.Configure(true);
                    }
                    UserPreferenceUtils.setDoneMyFirstGameLaunch();
                }
            } else {
                UserPreferenceUtils.HasSeenNewPlayerScreen = false;
            }

            // A picture or name edit still pending in the profile service reopens the player's own
            // profile; `IgnoreNextViewChange` is called first so the switch to the profile is not
            // treated as an ordinary view change.
            if (Svc<SvcProfile>.Instance.tempPicture != null || !string.IsNullOrEmpty(Svc<SvcProfile>.Instance.tempName)) {
                Svc<SvcProfile>.Instance.IgnoreNextViewChange();
                Svc<SvcProfile>.Instance.ShowMyProfile();
            }
        }

        // This runs for any state change received, not only `RUNNING`.
        if (!_unanimated) {
            GetComponent<GameboardController>().OnReady();
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        this.OnViewStateChanged -= HandleOnViewStateChanged;
    }

    public override void OnBackClicked() {
        // Open side panels take priority: the first back press closes every open panel, and only a
        // press with none open leaves the board.
        bool foundToHide = false;
        WordoxEvents.GameBoardGoBack();
        foreach (RectTransform sidePanel in _sidepanelToUseBack) {
            ISidePanel csp = sidePanel.gameObject.GetComponent(typeof(ISidePanel)) as ISidePanel;
            if (csp != null && csp.IsShowed) {
                foundToHide = true;
                csp.Hide();
            }
        }

        if (!foundToHide) {
            if (GetComponent<GameboardController>().showAds) {
                // The handler is attached before `Show` so a close event raised during the ad is
                // not missed.
                Svc<SvcInterstitialAds>.Instance.onIntertitialClosed += OnAdClosed;
                if (!Svc<SvcInterstitialAds>.Instance.Show(true)) {
                    // When no ad is shown, the same path runs at once, which detaches the handler
                    // and returns to Home.
                    this.OnAdClosed();
                }
            } else {
                application.GoBackTo("Home");
            }
        }
    }

    private void OnAdClosed() {
        // Detaching first keeps later ads from sending this view back to Home again.
        Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= OnAdClosed;
        application.GoBackTo("Home");
    }

    public void LoadOldGameboard() {
        // Forces the board level to load again even though it is the current level.
        WordoxAppRoot.root.switchToLevel("Gameboard", ViewConstants.ForceReload);
    }

    // ------------------ popup

    public void ShowPopupMessage(string popupKey, string message, UnityAction validAction) {
        // The popup is closed by its key before `validAction` runs, so the action can open another
        // popup without it being closed.
        Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup(popupKey, LocaleUtils.Get("Txt.PopupGameboard.Title.Message"), message, () => {
            Svc<SvcPopup>.Instance.ClosePopup(popupKey, true);
            validAction();
        });
    }

    public void ShowPopupConfirmation(string message, UnityAction validAction, UnityAction cancelAction) {
        ShowPopupConfirmation(LocaleUtils.Get("Txt.PopupGameboard.Title.Confirmation"), message, validAction, cancelAction);
    }

    public void ShowPopupConfirmation(string title, string message, UnityAction validAction, UnityAction cancelAction) {
        // Both buttons close the popup by the same fixed key, passing true for confirm and false
        // for cancel, before running their action.
        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("Gameboard_Confirmation", title, message, () => {
            Svc<SvcPopup>.Instance.ClosePopup("Gameboard_Confirmation", true);
            validAction();
        }, null, () => {
            Svc<SvcPopup>.Instance.ClosePopup("Gameboard_Confirmation", false);
            cancelAction();
        }, null);
    }

    public void ShowPopupInitialPlay() {
        WordoxEvents.ShowGameBoardCentralCellRule();
        // These informational popups pass true, so the board stays usable while they are open.
        _ShowPopup(_popupInitialPlay, true);
    }

    public void ShowPopupAfterVortex() {
        _ShowPopup(_popupAfterVortex, true);
    }

    public void ShowPopupStarsInfos() {
        _ShowPopup(_popupStarsInfos, true);
    }

    public void ShowPopupVortexInfos() {
        _ShowPopup(_popupVortexInfos, true);
    }

    public void ShowPopupBadWord(string message, UnityAction action = null) {
        _onBadWord = action;
        _popupBadWordText.text = message;
        // Uses the default `false`, so the board stays locked until `HidePopupBadWord` or
        // `HideCurrentPopup` unlocks it.
        _ShowPopup(_popupBadWord);
    }

    public void HidePopupBadWord() {
        // The popup is closed and the board unlocked before the stored callback runs.
        this.HideCurrentPopup();
        if (_onBadWord != null) {
            _onBadWord();
        }
    }

    public void HideCurrentPopup() {
        this.GetComponent<AnimableActivationComponent>().CloseCurrent();
        // Closing any popup always makes the board interactive again, whatever state it was opened
        // with.
        this.gameInteractable = true;
    }

    // specific below
    public bool gameInteractable {
        set {
            _gameCanvasGroups.ForEach((CanvasGroup cg) => {
                // Both flags are set together, so a locked group neither takes clicks nor passes
                // them to its children.
                cg.blocksRaycasts = cg.interactable = value;
           });
        }
    }

    private void _ShowPopup(GameObject popup, bool gameInteractable = false) {
        this.GetComponent<AnimableActivationComponent>().OpenPanel(popup.GetComponent<Animator>());
        // Applied after opening, so the popup's own input is not blocked by this lock.
        this.gameInteractable = gameInteractable;
    }

    // ------------------ game data

    private GameDataWithReplayResponseDto _gameDataDto {
        get {
            // Not cached: each read returns the game currently held by the app context.
            return AppContext.instance.gameContext.gameDto;
        }
    }

    private long gameId {
        get {
            return _gameDataDto.info.id;
        }
    }

    private String roomId {
        get {
            return _gameDataDto.info.roomId;
        }
    }

    private int gameVersion {
        get {
            return _gameDataDto.newState.version;
        }
    }

    // ------------------ notification

    public override void OnRemoteNotification( WordoxPushNotification notif ) {
        // if the view has been disabled or removed
        if ( this == null || application.appDelegate != this ) {
            Debug.Log( "received push notification. Not right view, do nothing" );
            return;
        }
        // Remote-AI games are ignored entirely, chat notifications included.
        if ( GameTypeDto.REMOTE_AI.Equals( _gameDataDto.info.type ) ) {
            Debug.Log( "received push notification on RemoveAI game, do nothing" );
            return;
        }
        if ( notif.GameId != this.gameId ) {
            Debug.LogFormat( "ignored push notification (game id not matched) : game.id={0} != {1}", notif.GameId, this.gameId );
            return;
        }

        Debug.LogFormat( "received push notification of type: {0}", notif.TypeId );

        if ( notif is PlayPushNotification || notif is WonPushNotification || notif is LostPushNotification || notif is RejectPushNotification || notif is AutoSkipPushNotification || notif is CancelPushNotification ) {
            // Only strictly older versions are dropped: with current version 6, a version 5 notice
            // is ignored while a version 6 or 7 notice reloads the game.
            if ( notif.GameVersion < this.gameVersion ) {
                Debug.LogFormat( "ignored push notification (old game version) : v={0} current={1}", notif.GameVersion, this.gameVersion );
                return;
            }
            this.GetComponent<GameboardController>().ReloadGame();
        }

        if ( notif is ChatPushNotification ) {
            var m = (notif as ChatPushNotification);
            Debug.LogFormat( "Chat notification received in game from user {0}, message/room id: {1}/{2}", m.SenderUserId, m.ChatMessageId, m.RoomId );
            // A chat message for another room is ignored; for this room the cached room data is
            // invalidated and the badge gains one.
            if ( m.RoomId == this.roomId ) {
                ServiceRepository.GetService<global::wordox.services.chat.ChatRoomService>().Invalidate();
                _footer.ChatCount++;
            }
        }

    }

    public void HandleButtonMyProfile() {
        // Both profile buttons do nothing in quick-rematch games.
        if (_gameDataDto.info.type != GameTypeDto.QUICK_REMATCH) {
            Svc<SvcProfile>.Instance.ShowMyProfile();
            WordoxEvents.GameBoardShowMyProfile();
        }
    }

    public void HandleButtonOpponentProfile() {
        if (_gameDataDto.info.type != GameTypeDto.QUICK_REMATCH) {
            // `playerIndex` 0 means the local player is `player1`, so the opponent is `player2`;
            // any other value picks `player1`.
            var info = _gameDataDto.info.playerIndex == 0 ? _gameDataDto.info.player2 : _gameDataDto.info.player1;
            // An opponent without a public id has no profile to open, so nothing happens.
            if (!string.IsNullOrEmpty(info.publicId)) {
                Svc<SvcProfile>.Instance.ShowProfile(info.publicId, info.name, false, true);
                WordoxEvents.GameBoardShowOpponentProfile();
            }
        }
    }

    public void nativeShare() {
        WordoxEvents.GameBoardShare();

        string screenshotKey = "share";
        // Any earlier screenshot under the same key is removed before a new one is taken.
        Screenshots.RemoveScreenshot(screenshotKey);

        // The logo is shown and the excluded group hidden only for the capture; the callback
        // reverses both before sharing.
        _logo.SetActive(true);
        _excludeLogo.alpha = 0;
        StartCoroutine(Screenshots.TakeScreenshot(screenshotKey, (Texture2D tex) => {
            _logo.SetActive(false);
            _excludeLogo.alpha = 1;

            // The share text is localized with the local player's public id; the completion
            // callback ignores the share result.
            Screenshots.NativeShareScreenshot(screenshotKey, LocaleUtils.Get("Txt.Share.Screenshot", AppContext.instance.localPlayer.publicId), (method) => {
            });
        }, 1f));
    }
}

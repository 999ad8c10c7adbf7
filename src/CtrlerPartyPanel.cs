/*
 * Drives the home screen's scrollable list of games. It builds entries for suggested opponents,
 * for games waiting on the local player, for games waiting on the opponent and for same-device
 * games, and rebuilds the whole list each time the suggestion service reports a refresh. Start
 * subscribes to the games service; its change events ask the suggestion service to refresh from
 * cached game data, and that service's refresh event calls SetGameList. An inclusion tester on the
 * scroll view drives a pull-to-refresh spinner: pulling scrubs the "Pull" animation, pulling past
 * the content requests a games refresh, and LateUpdate pins the content while the spinner plays.
 * Same-device games get a small display number that Awake loads from user preferences and
 * OnDestroy saves back, and a league/reward button follows the leagues service, polled every
 * physics step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.selrilio.core.preferences;
using commons.utils;
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.game.util;
using wordox.utils;
using network;
using com.selrilio.core.services;

[RequireComponent(typeof(ScrollRect))]
public class CtrlerPartyPanel : MonoBehaviour {

    /// <summary>
    /// Preference keys for the pass-and-play counter and the map from game id to number. OnDestroy
    /// writes both as strings and Awake reads them back.
    /// </summary>
    protected const string PREFS_HOME_PARTYPANEL_PASSPLAY_NUM_LAST = "prefs.home.lastPassplayPartyNumber";
    protected const string PREFS_HOME_PARTYPANEL_PASSPLAY_NUM_DICT = "prefs.home.dictPassplayPartyNumber";

    /// <summary>
    /// Tells HandlePlayClick and HandleRemindClick which list an entry came from. Only YOUR_MOVE
    /// changes what HandlePlayClick does.
    /// </summary>
    public enum MoveKind
    {
        YOUR_MOVE,
        THEIR_MOVE

    };

    /// <summary>
    /// Prefab cloned once per game by the ListGameItemDto overload of BuildGameEntry.
    /// </summary>
    [SerializeField]
    protected GameObject _tplListEntry = null;
    /// <summary>
    /// Prefab cloned once per suggested opponent by the SuggestionPlayer overload of
    /// BuildGameEntry.
    /// </summary>
    [SerializeField]
    protected GameObject _tplSuggestionEntry = null;
    [SerializeField]
    protected RectTransform _containerLstSuggestions = null;
    /// <summary>
    /// Each _rtToPlace...Before is a marker inside its container. A new entry takes the marker's
    /// sibling index, which pushes the marker down one place, so the next entry lands after the
    /// previous one and build order is kept.
    /// </summary>
    [SerializeField]
    protected RectTransform _rtToPlaceSuggestionsBefore = null;
    [SerializeField]
    protected RectTransform _containerLstMineTurn = null;
    [SerializeField]
    protected RectTransform _rtToPlaceMineTurnBefore = null;
    [SerializeField]
    protected RectTransform _containerLstTheirTurn = null;
    [SerializeField]
    protected RectTransform _rtToPlaceTheirTurnBefore = null;
    [SerializeField]
    protected RectTransform _containerLstSameDevice = null;
    [SerializeField]
    protected RectTransform _rtToPlaceSameDeviceBefore = null;
    /// <summary>
    /// Raises events as the pull-to-refresh handle moves relative to the list content. Awake
    /// subscribes to them, StartPullToRefresh and OnPTRefreshGoInside detach and re-attach them,
    /// and OnDestroy removes them.
    /// </summary>
    [SerializeField]
    protected IceScrollRectInclusionTester _sr_inclusion_tester = null;
    /// <summary>
    /// Its "Pull" state is scrubbed by normalized time while speed is 0. The "isRefreshing" bool
    /// starts and stops the spin.
    /// </summary>
    [SerializeField]
    protected Animator _animatorPullToRefreshSpinner = null;

    /// <summary>
    /// Background colours for each section's entries. Awake tints both edge images with
    /// _colorYourTurn.
    /// </summary>
    [SerializeField]
    protected Color _colorSuggestions;
    [SerializeField]
    protected Color _colorYourTurn;
    [SerializeField]
    protected Color _colorTheirTurn;
    [SerializeField]
    protected Color _colorSameDevice;
    [SerializeField]
    protected Image _imgUpColor;
    [SerializeField]
    protected Image _imgDownColor;

    /// <summary>
    /// Given a bottom height equal to the panel height minus the tester's height, both in Start and
    /// after every rebuild of the list.
    /// </summary>
    [SerializeField]
    protected ScrollContentFiller _contentFiller;
    /// <summary>
    /// Layout roots rebuilt at once after sections are shown or hidden, so their sizes are right in
    /// the same frame.
    /// </summary>
    [SerializeField]
    protected RectTransform[] _layoutGroup;

    /// <summary>
    /// This separator and the static new-game container are toggled in opposite ways by
    /// OnScrollRectContentPosition.
    /// </summary>
    [SerializeField]
    protected Image _newPartySeparatorImage;
    [SerializeField]
    protected GameObject _containerNewPartyStatic;

    [SerializeField]
    protected CtrlerButtonLeague _ctrlerButtonLeague;

    #region VARS
    protected UserPreferenceService _svcUserPrefs = null;
    /// <summary>
    /// Every entry currently built, suggestions and games alike. ClearGameList and RemovePartyEntry
    /// are the paths that unsubscribe and destroy them.
    /// </summary>
    protected List<CtrlerPlayerEntryList> _lstPartyListEntries = null;

    protected IceScrollRect _scrollrect = null;
    /// <summary>
    /// Lets Init run Awake itself if Unity has not called it yet.
    /// </summary>
    protected Boolean _isPassedThroughAwake = false;
    /// <summary>
    /// While true, UpdateScrollRect holds the content in place. OnAnmRefreshEnd and OnEnable clear
    /// it.
    /// </summary>
    protected Boolean _isAnmRefreshInPlay = false;                       // Ptr is in speed 1 state

    /// <summary>
    /// Centre x and top y of the handle rect, taken when the handle left the content.
    /// UpdateScrollRect clamps the content's y to this value.
    /// </summary>
    protected Vector2 posPtrBottom;

    // handle number for pass and play when user honors same device name as opponents
    protected long _lastPassplayPartyNumber;
    /// <summary>
    /// Keyed by game id as a string. Values are object because the map round-trips through
    /// MiniJSON, and the cast to long in GetPassplayNumber expects whole numbers.
    /// </summary>
    protected Dictionary<String, object> _dictPassplayPartyNumber;

    /// <summary>
    /// Last list passed to SetGameList. PurgeDictPassplayPartyNumber reads it to decide which
    /// numbers to keep.
    /// </summary>
    protected ListGameResponseDto _dto;
    #endregion

    /// <summary>
    /// Returns a stable number for a game id, assigning the next counter value the first time the
    /// id is seen. Example: with the counter at 4, new game "123" gets 5 and later calls return 5.
    /// Callers pass pass-and-play games taken from _dto, so the id just numbered survives the purge
    /// below.
    /// </summary>
    protected long GetPassplayNumber(string gameId)
    {
        if (!_dictPassplayPartyNumber.ContainsKey(gameId))
        {
            _dictPassplayPartyNumber[gameId] = ++_lastPassplayPartyNumber;
            // When the counter reaches 999 it restarts at 0 and the map is cut down to games still
            // listed, so the next new game gets 1.
            if (_lastPassplayPartyNumber >= 999)
            {
                _lastPassplayPartyNumber = 0;
                PurgeDictPassplayPartyNumber();
            }
        }
        return (long)_dictPassplayPartyNumber[gameId];
    }

    #region UNITY EVENTS        
    protected void Awake()
    {
        // The user preference service backs the pass-and-play numbers, which are loaded just
        // below.
        _svcUserPrefs = ServiceRepository.GetService<UserPreferenceService>(true);

        _isPassedThroughAwake = true;
        _scrollrect = GetComponent<IceScrollRect>();
        _lstPartyListEntries = new List<CtrlerPlayerEntryList>();

        // Fully outside triggers a refresh, fully inside re-arms the handlers, and partial overlap
        // scrubs the pull animation.
        _sr_inclusion_tester.OnGoTotallyOutsideContent += OnPTRefreshGoOutside;
        _sr_inclusion_tester.OnGoTotallyInsideContent += OnPTRefreshGoInside;
        _sr_inclusion_tester.OnStayPartiallyInsideContent += AnimatePull;
        _sr_inclusion_tester.OnGoPartiallyInsideContent += AnimatePull;

        // A missing value falls back to "0". The stored text is the counter's ToString from
        // OnDestroy.
        _lastPassplayPartyNumber = int.Parse(_svcUserPrefs.LoadValue(PREFS_HOME_PARTYPANEL_PASSPLAY_NUM_LAST) ?? "0");
        // Anything that does not deserialize to a JSON object gives null through "as", and the
        // next line replaces that null with an empty map.
        _dictPassplayPartyNumber = MiniJSON.Json.Deserialize(_svcUserPrefs.LoadValue(PREFS_HOME_PARTYPANEL_PASSPLAY_NUM_DICT)) as Dictionary<String, object>;
        _dictPassplayPartyNumber = _dictPassplayPartyNumber ?? new Dictionary<String, object>();

        // Falls back to the Image on this object when none is assigned.
        if (_imgUpColor == null)
        {
            _imgUpColor = GetComponent<Image>();
        }
        _imgUpColor.color = _colorYourTurn;
        _imgDownColor.color = _colorYourTurn;

        // Seeds the league/reward button from the leagues service. FixedUpdate keeps it in step
        // afterwards.
        IsLeaguesVisible = Svc<SvcLeagues>.Instance.HasCurrentLeague;
        IsRewardVisible = Svc<SvcLeagues>.Instance.WaitRewards;

        // Clear fake list items
        RefreshGameListUI(false);
    }
    protected void Start()
    {
        // Sizes the bottom filler before any list is built.
        _contentFiller.ForceBottomHeight((transform as RectTransform).rect.height -
                                         (_sr_inclusion_tester.transform as RectTransform).rect.height);

        // Subscribes before the first OnGameListChanges so that a refresh reported by the
        // suggestion service reaches SetGameList.
        Svc<SvcGameSuggestions>.Instance.OnSuggestionsRefreshed += OnSuggestedGamesChanges;
        // Builds at once only if game data is already available. Otherwise the listeners below
        // handle the first load.
        if (Svc<SvcPlayerGames>.Instance.IsAvailable)
        {
            OnGameListChanges();
        }

        Svc<SvcPlayerGames>.Instance.onPlayerDataChanged.AddListener(OnGameListChanges);
        Svc<SvcPlayerGames>.Instance.onPlayerDataUpdated.AddListener(OnGameListChanges);
    }
    protected void LateUpdate()
    {
        // Runs the scroll clamp every frame.
        UpdateScrollRect();
    }
    /// <summary>
    /// Polls the leagues service and calls a setter only when the state differs. A setter asked for
    /// true does nothing while no skin league exists, so the next step retries.
    /// </summary>
    protected void FixedUpdate()
    {
        if (Svc<SvcLeagues>.Instance.HasCurrentLeague && !IsLeaguesVisible)
        {
            IsLeaguesVisible = true;
        }
        else if (!Svc<SvcLeagues>.Instance.HasCurrentLeague && IsLeaguesVisible)
        {
            IsLeaguesVisible = false;
        }
        
        if (Svc<SvcLeagues>.Instance.WaitRewards && !IsRewardVisible)
        {
            IsRewardVisible = true;
        }
        else if (!Svc<SvcLeagues>.Instance.WaitRewards && IsRewardVisible)
        {
            IsRewardVisible = false;
        }
    }
    protected void OnDestroy()
    {
        // Detaches every handler attached in Awake and Start.
        _sr_inclusion_tester.OnGoTotallyOutsideContent -= OnPTRefreshGoOutside;
        _sr_inclusion_tester.OnGoTotallyInsideContent -= OnPTRefreshGoInside;
        _sr_inclusion_tester.OnStayPartiallyInsideContent -= AnimatePull;
        _sr_inclusion_tester.OnGoPartiallyInsideContent -= AnimatePull;
        Svc<SvcPlayerGames>.Instance.onPlayerDataChanged.RemoveListener(OnGameListChanges);
        Svc<SvcPlayerGames>.Instance.onPlayerDataUpdated.RemoveListener(OnGameListChanges);
        Svc<SvcGameSuggestions>.Instance.OnSuggestionsRefreshed -= OnSuggestedGamesChanges;

        // Saves the counter and map so numbers stay the same across sessions.
        _svcUserPrefs.SaveValue(PREFS_HOME_PARTYPANEL_PASSPLAY_NUM_LAST, _lastPassplayPartyNumber.ToString());
        _svcUserPrefs.SaveValue(PREFS_HOME_PARTYPANEL_PASSPLAY_NUM_DICT, MiniJSON.Json.Serialize(_dictPassplayPartyNumber));
    }
    protected void OnEnable()
    {
        // Parks the spinner paused at the start of "Pull" and releases the scroll rect, so no
        // pinned state outlives a disable during a refresh.
        _animatorPullToRefreshSpinner.speed = 0f;
        _animatorPullToRefreshSpinner.Play("Pull", -1, 0f);
        _scrollrect.enabled = true;
        _isAnmRefreshInPlay = false;
    }
    protected void OnDisable()
    {
        // Closes any entry left swiped open.
        for (int i = 0; i < _lstPartyListEntries.Count; i++)
        {
            _lstPartyListEntries[i].ForceSwipeClose();
        }
    }
    #endregion

    #region FUNCTIONS
    protected void PurgeDictPassplayPartyNumber()
    {
        // Keeps only map keys that match, as strings, the id of a PASS_AND_PLAY game in _dto's
        // yourMoves or theirMoves.
        _dictPassplayPartyNumber = _dictPassplayPartyNumber
            .Where(itDict => _dto.yourMoves.Any(itDto => itDto.id.ToString() == itDict.Key &&
                                                         itDto.type == GameTypeDto.PASS_AND_PLAY) ||
                             _dto.theirMoves.Any(itDto => itDto.id.ToString() == itDict.Key &&
                                                          itDto.type == GameTypeDto.PASS_AND_PLAY))
            .ToDictionary(itDict => itDict.Key, itDict => itDict.Value);
    }
    /// <summary>
    /// Calls cb with true whenever it is not null, after making sure Awake has run.
    /// </summary>
    public void Init(Action<bool> cb)
    {
        if (!_isPassedThroughAwake)
        {
            this.Awake();  // just to be sure _scrollrect and all these variables are initialized
        }
        /* ce hook est juste appelé par la version debug du décor de la maison pour accélérer les tests
           l'init se fait quoi qu'il arrive  définitivement grâce à trigger/switchPlayer*/
        if (cb != null)
            cb(true);
    }
    public void HandleNewGameClick()
    {
        // Records the analytics event, then switches to the "NewGame" level.
        WordoxEvents.GamesNewGame();

        WordoxAppRoot.root.switchToLevel("NewGame");
    }
    /// <summary>
    /// The handle has been pulled fully outside the content. This records where, starts the spinner
    /// (which detaches this handler so it fires once) and asks the games service to refresh.
    /// </summary>
    protected void OnPTRefreshGoOutside(Rect r1, Vector2 r2)
    {
        // Ignored while the component is disabled.
        if (!enabled)
            return;
        // Ptr graphic reached bottom of screen : si relachement, déclenche l'animation de spin
        posPtrBottom = new Vector2(r1.center.x, r1.yMax);
        StartPullToRefresh();

        WordoxEvents.GamesRefresh();
        SvcPlayerGames.Refresh();
    }
    /// <summary>
    /// The handle is fully back inside the content. This re-attaches the pull and trigger handlers
    /// that StartPullToRefresh removed.
    /// </summary>
    protected void OnPTRefreshGoInside(Rect r1, Vector2 r2)
    {
        if (!enabled)
            return;
        if (_scrollrect.IsDragging) // on ignore l'auto-scroll du ScrollRect lorsqu'il s'auto-resize
            return;
        Debug.Log("game/list add " + Time.frameCount);
        _sr_inclusion_tester.OnGoTotallyOutsideContent -= OnPTRefreshGoOutside;   // Resolve bug case where Ptr handle appear for one frame before AI message fill list (we droped use of invoke for this uncessary margin case)
        _sr_inclusion_tester.OnStayPartiallyInsideContent -= AnimatePull;
        _sr_inclusion_tester.OnGoPartiallyInsideContent -= AnimatePull;
        // Removing before adding keeps each handler subscribed exactly once, whether or not
        // StartPullToRefresh had detached it.
        _sr_inclusion_tester.OnGoTotallyOutsideContent += OnPTRefreshGoOutside;
        _sr_inclusion_tester.OnStayPartiallyInsideContent += AnimatePull;
        _sr_inclusion_tester.OnGoPartiallyInsideContent += AnimatePull;
    }
    /// <summary>
    /// Unsubscribes each entry's resign handler before destroying it. The pass-and-play number map
    /// is left untouched.
    /// </summary>
    protected void ClearGameList()
    {
        foreach (var entryCtrler in _lstPartyListEntries)
        {
            entryCtrler.OnResignGameSuccessEvent -= OnPartyCanceled;
            GameObject.Destroy(entryCtrler.gameObject);
        }

        _lstPartyListEntries.Clear();
    }
    protected void AnimatePull(Rect r1, Rect r2, Vector2 posRel)
    {
        // Maps the handle's overlap onto the paused animation. Example: r1.y = -60, r2.y = -90 and
        // height 60 give (−60 + 90) / 60 = 0.5, halfway through "Pull".
        _animatorPullToRefreshSpinner.Play("Pull", -1, (r1.y - r2.y) / Math.Abs(r1.height));
    }
    protected void StartPullToRefresh()
    {
        // Detaches scrubbing and the trigger so a lingering pull cannot restart the refresh while
        // the spinner plays.
        _sr_inclusion_tester.OnStayPartiallyInsideContent -= AnimatePull;
        _sr_inclusion_tester.OnGoPartiallyInsideContent -= AnimatePull;
        _sr_inclusion_tester.OnGoTotallyOutsideContent -= OnPTRefreshGoOutside;

        // Speed 1 lets the spin play, and the flag makes UpdateScrollRect take over the content.
        _animatorPullToRefreshSpinner.speed = 1f;
        _animatorPullToRefreshSpinner.SetBool("isRefreshing", true);
        _isAnmRefreshInPlay = true;
        Debug.Log("game/list removed " + Time.frameCount);
    }
    protected void StopPullToRefresh()
    {
        // Only clears the bool. Speed, scroll rect and flag are restored in OnAnmRefreshEnd.
        _animatorPullToRefreshSpinner.SetBool("isRefreshing", false);
    }
    /// <summary>
    /// Undoes StartPullToRefresh's state: pauses the animator, re-enables scrolling and clears the
    /// flag.
    /// </summary>
    public void OnAnmRefreshEnd()
    {
        _animatorPullToRefreshSpinner.speed = 0f;
        _scrollrect.enabled = true;
        _isAnmRefreshInPlay = false;
    }
    protected void UpdateScrollRect()
    {
        // Pour empêcher le scroll de s'arrêter net au relachement : on prend la "main" pendant l'animation d'entrée de la list d'infos
        if (_isAnmRefreshInPlay && !_scrollrect.IsDragging)
        {
            // On relache dès que position source est dépassée
            if (_scrollrect.content.transform.position.y >= posPtrBottom.y)
            {
                // Acts only while the spinner plays and the user is not dragging. Disabling the
                // scroll rect stops its motion, and the content is snapped to the recorded y.
                _scrollrect.enabled = false;
                _scrollrect.content.transform.position = new Vector3(_scrollrect.content.transform.position.x,
                                                                     posPtrBottom.y,
                                                                     _scrollrect.content.transform.position.z);
                // The position was set directly, so listeners are told by hand.
                _scrollrect.onValueChanged.Invoke(_scrollrect.normalizedPosition);
            }
        }
    }
    #endregion


    private CtrlerPlayerEntryList BuildGameEntry(SuggestionPlayer friend, RectTransform containerToPlaceIt, RectTransform rtToPlaceBefore, Color colorBg)
    {
        GameObject container = containerToPlaceIt.gameObject;         // DTO_REF DTO_SUGGESTPLAYER

        // SetParent with worldPositionStays false keeps the prefab's local layout inside the
        // container.
        GameObject goFriend = GameObject.Instantiate(_tplSuggestionEntry);
        CtrlerPlayerEntryList ctrFriend = goFriend.GetComponent<CtrlerPlayerEntryList>();
        ctrFriend.transform.SetParent(container.transform, false);

        // Modifications UI des entrées 
        friend.ConfigureEntry(ctrFriend);
        ctrFriend.transform.SetSiblingIndex(rtToPlaceBefore.GetSiblingIndex());
        ctrFriend.ColorBg = colorBg;
		ctrFriend.OnSkipSuggestionEvent += e =>
		{
            // A destroyed Unity object compares equal to null, so a skip after the panel is gone
            // does nothing.
            if (this == null)
            {
                return;
            }
			WordoxEvents.GamesNewSuggestion();
			// Plays the removal animation first. After it, the service skips this suggestion and
			// refreshes against the current game data.
			e.GetComponent<RemoveWithAnim>().Remove (() => 
			{
				Svc<SvcGameSuggestions>.Instance.SkipSuggestionAndRefresh(friend, Svc<SvcPlayerGames>.Instance.data);
			});
		};
        return ctrFriend;
    }

    private CtrlerPlayerEntryList BuildGameEntry(ListGameItemDto gameDto, RectTransform containerToPlaceIt, RectTransform rtToPlaceTurnBefore, Color colorBg, Boolean isYourTurn)
    {
        // Pass-and-play games always go to the same-device section, whichever turn list they came
        // from.
        GameObject container = gameDto.type == GameTypeDto.PASS_AND_PLAY ? _containerLstSameDevice.gameObject : containerToPlaceIt.gameObject;
        RectTransform rtToPlaceBefore = gameDto.type == GameTypeDto.PASS_AND_PLAY ? _rtToPlaceSameDeviceBefore : rtToPlaceTurnBefore;
        // DTO_REF ListGameItemDto  

        GameObject goGame = GameObject.Instantiate(_tplListEntry);
        CtrlerPlayerEntryList ctrGame = goGame.GetComponent<CtrlerPlayerEntryList>();
        ctrGame.transform.SetParent(container.transform, false);

        // Entries from their-moves are shown as waiting for the opponent.
        bool waitingForOpponent = !isYourTurn;
        ctrGame.SetWithDto(gameDto, waitingForOpponent);
        ctrGame.transform.SetSiblingIndex(rtToPlaceBefore.GetSiblingIndex());

        if (gameDto.type == GameTypeDto.PASS_AND_PLAY)
        {
            // Same-device games show a localized label built from their pass-and-play number in
            // place of an opponent name, plus the same-device colour.
            ctrGame.SetName(string.Format(Localization.instance.Get("Txt.Home.Party.ListEntry.WaitingLocal"), GetPassplayNumber(gameDto.id.ToString())));
            ctrGame.ColorBg = _colorSameDevice;
        }
        else
        {
            ctrGame.ColorBg = colorBg;
        }

        // catch back cancel or something to remove party from list
        ctrGame.OnResignGameSuccessEvent += OnPartyCanceled;
        return ctrGame;
    }

    /// <summary>
    /// Stores dto, destroys the old entries, and builds suggestions, then your-move games, then
    /// their-move games. It then updates section visibility and chat badges, stops the spinner and
    /// reports the game counts.
    /// </summary>
    protected void SetGameList(ListGameResponseDto dto, List<SuggestionPlayer> invitableFriends)
    {
        // DTO_REF DTO_LISTGAMERESPONSE (données listées pour HOME)
        _dto = dto;
        ClearGameList();

        bool hasGameSuggestion = false;
        bool hasAnyRealOpponent = false;
        bool hasAnyAiOpponent = false;
        int nbItems = 0;

        // Read once so both turn lists are filtered the same way.
        Boolean isRemoteAiEnabled = UserPreferenceUtils.isRemoteAiEnabled();
        #region BUILD SUGGESTIONS
        foreach (SuggestionPlayer invitableFriend in invitableFriends)
        {
            hasGameSuggestion = true;

			var ctrSuggestion = BuildGameEntry(invitableFriend, _containerLstSuggestions, _rtToPlaceSuggestionsBefore, _colorSuggestions);
			// Each iteration captures its own invitableFriend, so every button opens the bet
			// choice for its own suggestion.
			ctrSuggestion.SetBtnAction(() => 
			{
				WordoxEvents.GamesSuggestion();
				WordoxAppRoot.root.switchToLevel("BetChoice", invitableFriend.CreateBetChoiceParam());
			});



			_lstPartyListEntries.Add(ctrSuggestion);
        }
        #endregion
        #region BUILD REGULAR LIST
        // REMOTE_AI games are moved to the end of the list, or dropped when remote AI is disabled.
        foreach (ListGameItemDto gameDto in SortGames(dto.yourMoves, isRemoteAiEnabled))
        {
            nbItems++;
            // hasAnyRealOpponent is raised by FRIEND_CODE and FACEBOOK games, hasAnyAiOpponent by
            // PASS_AND_PLAY games.
            hasAnyRealOpponent |= (gameDto.type == GameTypeDto.FRIEND_CODE) || (gameDto.type == GameTypeDto.FACEBOOK);
            hasAnyAiOpponent |= (gameDto.type == GameTypeDto.PASS_AND_PLAY);

            //fix WOX-1604 she need to play first so the dtoyourmoves
			var ctrGame = BuildGameEntry(gameDto, _containerLstMineTurn, _rtToPlaceMineTurnBefore, _colorYourTurn, true);
			// ctrGame is declared inside the loop, so each click handler refers to its own entry.
			ctrGame.SetBtnAction(() => { HandlePlayClick(CtrlerPartyPanel.MoveKind.YOUR_MOVE, ctrGame); });
            _lstPartyListEntries.Add(ctrGame);
        }

        foreach (ListGameItemDto gameDto in SortGames(dto.theirMoves, isRemoteAiEnabled))
        {
            nbItems++;

            hasAnyRealOpponent |= (gameDto.type == GameTypeDto.FRIEND_CODE) || (gameDto.type == GameTypeDto.FACEBOOK);
            hasAnyAiOpponent |= (gameDto.type == GameTypeDto.PASS_AND_PLAY);

            var ctrGame = BuildGameEntry(gameDto, _containerLstTheirTurn, _rtToPlaceTheirTurnBefore, _colorTheirTurn, false);
            ctrGame.SetBtnAction(() => { HandlePlayClick(CtrlerPartyPanel.MoveKind.THEIR_MOVE, ctrGame); });
            // Only their-move entries get the remind action.
            ctrGame.SetBtnInsist(() => { HandleRemindClick(CtrlerPartyPanel.MoveKind.THEIR_MOVE, ctrGame); });
            _lstPartyListEntries.Add(ctrGame);

        }
        #endregion

        // Runs after every entry exists, because it counts _lstPartyListEntries.
        RefreshGameListUI(hasGameSuggestion);
        RefreshChatBadge();

        // Stop animation du spin et remonte l'opacité
        StopPullToRefresh();

        // nbItems counts games from both lists and leaves suggestions out.
        Svc<SvcParse>.Instance.ListGamesLoaded(hasAnyRealOpponent, hasAnyAiOpponent, nbItems);
    }

    /// AI SHOULD BE DISPLAY ALWAYS IN THIER_MOVE
    private static IEnumerable<ListGameItemDto> SortGames(List<ListGameItemDto> games, Boolean isRemoteAiEnabled = true)
    {
        // split game to AI / NO AI (until a better decision)
        List<ListGameItemDto> gamesOrder1 = new List<ListGameItemDto>();
        List<ListGameItemDto> gamesRemoteAi = new List<ListGameItemDto>();
        // A stable split that keeps the order inside each group. Example: [F1, AI1, F2] gives [F1,
        // F2, AI1], or [F1, F2] when remote AI is disabled.
        foreach (ListGameItemDto gameDto in games)
        {
            List<ListGameItemDto> gamesOrder = gameDto.type == GameTypeDto.REMOTE_AI ? gamesRemoteAi : gamesOrder1;
            gamesOrder.Add(gameDto);
        }
        IEnumerable<ListGameItemDto> games3 = isRemoteAiEnabled ? gamesOrder1.Concat(gamesRemoteAi) : gamesOrder1;
        return games3;
    }

    private void RefreshGameListUI(bool hasGameSuggestion)
    {
        // Entête de liste
        if (!hasGameSuggestion)
        {
            // The suggestion section is shown only if at least one suggestion was built.
            _containerLstSuggestions.gameObject.SetActive(false);
        }
        else
        {
            _containerLstSuggestions.gameObject.SetActive(true);
        }

        // Decides by each DTO's isActivePlayer rather than by the list the game came from.
        // Pass-and-play games and entries without a game DTO are left out.
        if (_lstPartyListEntries.Where(it => it.DtoListGameItem != null && it.DtoListGameItem.isActivePlayer && it.DtoListGameItem.type != GameTypeDto.PASS_AND_PLAY).Count() <= 0)
        {
            _containerLstMineTurn.gameObject.SetActive(false);
        }
        else
        {
            _containerLstMineTurn.gameObject.SetActive(true);
        }

        if (_lstPartyListEntries.Where(it => it.DtoListGameItem != null && !it.DtoListGameItem.isActivePlayer && it.DtoListGameItem.type != GameTypeDto.PASS_AND_PLAY).Count() <= 0)
        {
            _containerLstTheirTurn.gameObject.SetActive(false);
        }
        else
        {
            _containerLstTheirTurn.gameObject.SetActive(true);
        }

        // The same-device section is shown only if at least one pass-and-play entry exists.
        if (_lstPartyListEntries.Where(it => it.DtoListGameItem != null && it.DtoListGameItem.type == GameTypeDto.PASS_AND_PLAY).Count() <= 0)
        {
            _containerLstSameDevice.gameObject.SetActive(false);
        }
        else
        {
            _containerLstSameDevice.gameObject.SetActive(true);
        }

        // Resizes the filler and rebuilds the layouts after sections change, so heights are right
        // in the same frame.
        _contentFiller.ForceBottomHeight((transform as RectTransform).rect.height - 
                                         (_sr_inclusion_tester.transform as RectTransform).rect.height);

        foreach (RectTransform rtLayoutGroup in _layoutGroup)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rtLayoutGroup);
        }
    }
    public void HandlePlayClick(MoveKind kind, CtrlerPlayerEntryList entry)
    {
        WordoxEvents.GamesPlay();

        long gameId = entry.DtoListGameItem.id;
        GameTypeDto gameType = entry.DtoListGameItem.type;
        if(kind == MoveKind.YOUR_MOVE)
        {
            // Opening a your-move game re-allows the remind button for that game.
            Svc<SvcInsistButton>.Instance.AllowInsistForGame(gameId);
        }
        // A your-move game that is neither accepted nor owned by the local player is a received
        // challenge. If its locale differs from the user's game locale, a popup is shown instead
        // of launching.
        if (kind == MoveKind.YOUR_MOVE && !entry.IsAccepted() && !entry.DtoListGameItem.owner)
        {
            string additionalMessage = string.Empty;
            string opponentLanguage = LocaleUtils.GetSupportedLocaleCode(entry.DtoListGameItem.locale);
            string userLanguage = LocaleUtils.GetSupportedLocaleCode(wordox.model.AppContext.instance.userSettings.gameLocale);
            //if the opponent pick a different language from my gameLang
            if (!userLanguage.Equals(opponentLanguage, StringComparison.CurrentCultureIgnoreCase))
            {
                // Names the opponent's language in brackets inside the popup text.
                additionalMessage = "(" + LocaleUtils.Get("Txt.Popup.Message.ReminderOtherLanguage", LocaleUtils.GetLocaleNameByKey(entry.DtoListGameItem.locale)) + ")";
                // Confirming starts the game anyway; cancelling resigns the challenge. The return
                // below keeps the launch from running twice.
                WordoxAppRoot.root.showConfirmationCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.ChallengeOtherLanguageConfirm", entry.DtoListGameItem.opponentName, additionalMessage), () =>
                {
                    // The first callback resigns the game through the games service with no
                    // callback. The second starts it with the id and type read before the popup.
                    Svc<SvcPlayerGames>.Instance.ResignGame(entry.DtoListGameItem.id, null);
                },
                    () =>
                    {
                        WordoxAppRoot.root.gameLauncher.loadGameAndStart(gameId, gameType);
                    }, null);
                return; //abort launch
            }
        }
        WordoxAppRoot.root.gameLauncher.loadGameAndStart(gameId, gameType);
    }

    protected void HandleRemindClick(MoveKind kind, CtrlerPlayerEntryList itemCtr)
    {
        // Blocks further reminders for this game, then sends the alert as the local player.
        WordoxEvents.GamesInsist();

        Svc<SvcInsistButton>.Instance.BlockInsistForGame(itemCtr.DtoListGameItem.id, false);
        Svc<SvcNetworkServices>.Instance.AlertGame(wordox.model.AppContext.instance.localPlayer.playerId,
                                                    itemCtr.DtoListGameItem.id,
                                                    new OnSuccess<NudgeResponseDto>(OnAlertGameSuccess),
                                                    new OnServiceError<ErrorResponseDto>(OnResponseError));
    }
    /// <summary>
    /// Raised by an entry after its resign succeeded.
    /// </summary>
    protected void OnPartyCanceled(CtrlerPlayerEntryList entry)
    {
        RemovePartyEntry(entry);
    }
    protected void RemovePartyEntry(CtrlerPlayerEntryList entry)
    {
        // Drops the game's pass-and-play number, then unsubscribes and destroys the entry.
        _dictPassplayPartyNumber.Remove(entry.DtoListGameItem.id.ToString());
        _lstPartyListEntries.Remove(entry);
        entry.OnResignGameSuccessEvent -= OnPartyCanceled;
        GameObject.Destroy(entry.gameObject);

        // we need to hide empty tables
        if (_lstPartyListEntries.Count <= 0)
        {
            _containerLstSuggestions.gameObject.SetActive(false);
            _containerLstMineTurn.gameObject.SetActive(false);
            _containerLstTheirTurn.gameObject.SetActive(false);
        }
    }
    protected void RemovePartyEntry(long id)
    {
        // Matches by game id and skips entries without a game DTO.
        CtrlerPlayerEntryList entry = _lstPartyListEntries.Find(it => it.DtoListGameItem != null && it.DtoListGameItem.id == id);
        RemovePartyEntry(entry);
    }
    public void RefreshChatBadge()
    {
        // Does nothing when there is no data or both lists are empty.
        ListGameResponseDto dto = Svc<SvcPlayerGames>.Instance.data;
        if (dto == null || (dto.yourMoves.Count == 0 && dto.theirMoves.Count == 0))
        {
            return;
        }
        // Collects the non-empty room ids from both lists and asks for their unread message
        // counts.
        List<String> roomIds = dto.yourMoves.Where(it => !string.IsNullOrEmpty(it.roomId)).Concat(
                               dto.theirMoves.Where(it => !string.IsNullOrEmpty(it.roomId))).Select(it => it.roomId).ToList();

        Svc<SvcNetworkServices>.Instance.GetChatUnreadMsgCount(wordox.model.AppContext.instance.localPlayerId, roomIds,
                                                                    new OnSuccess<ChatUnreadMessageCountResponseDto>(OnRefreshBadgesSuccess),
                                                                    new OnServiceError<ErrorResponseDto>(OnRefreshBadgesError));
    }
    protected void OnRefreshBadgesSuccess(ChatUnreadMessageCountResponseDto response)
    {
        // Ignores a reply that arrives after the panel was destroyed.
        if (this == null)
        {
            return;
        }
        // Applies the counts to the your-turn and their-turn containers. A null response or count
        // list resets their badges to 0.
        AffectListGameChatCount(response?.count, _containerLstTheirTurn.gameObject);
        AffectListGameChatCount(response?.count, _containerLstMineTurn.gameObject);
    }
    /// <summary>
    /// Sets ChatCount on every child of the container that has an entry controller. Entries with no
    /// count list, no DTO, no room id or no matching room get 0. Example: counts [{room "a", 3}]
    /// give 3 to the entry in room "a" and 0 to the others.
    /// </summary>
    private void AffectListGameChatCount(List<ChatUnreadMessageCountDto> chatList, GameObject container)
    {
        int chatNumber = chatList != null ? chatList.Count : 0;
        foreach (Transform child in container.transform)
        {
            GameObject childGo = child.gameObject;

            CtrlerPlayerEntryList entry = childGo.GetComponent<CtrlerPlayerEntryList>();
            if (entry == null)
            {
                continue;
            }

            if (chatNumber <= 0 || entry.DtoListGameItem == null)
            {
                entry.ChatCount = 0;
                continue;
            }

            int chatUnreadForEntry = 0;
            if (chatNumber > 0 && entry.DtoListGameItem != null)
            {
                string entryRoomId = entry.DtoListGameItem.roomId;

                if (!string.IsNullOrEmpty(entryRoomId))
                {
                    ChatUnreadMessageCountDto chatUnread = chatList.Find(it => it.roomId == entryRoomId);
                    if (chatUnread != null)
                    {
                        chatUnreadForEntry = chatUnread.count;
                    }
                }
            }
            entry.ChatCount = chatUnreadForEntry;
        }
    }
    /// <summary>
    /// Ignores errors after destruction and passes the rest to the app's error handler.
    /// </summary>
    protected void OnRefreshBadgesError(ErrorResponseDto errResponse)
    {
        if (this == null)
        {
            return;
        }
        WordoxAppRoot.root.errorResponseHandler.handleError(errResponse);
    }
    /// <summary>
    /// Returns the first entry whose game has this room id, or null.
    /// </summary>
    protected CtrlerPlayerEntryList GetEntryByRoomId(string roomId)
    {
        return _lstPartyListEntries.Find(it => it != null && it.DtoListGameItem != null && it.DtoListGameItem.roomId == roomId);
    }
    /// <summary>
    /// Overwrites the badge. An empty room id or an unknown room does nothing.
    /// </summary>
    protected void SetBadge(string roomId, int count = 1)
    {
        if (string.IsNullOrEmpty(roomId))
        {
            return;
        }
        CtrlerPlayerEntryList entry = GetEntryByRoomId(roomId);
        if (entry != null)
        {
            entry.ChatCount = count;
        }
    }
    /// <summary>
    /// Adds to the badge's current count, with the same guards as SetBadge.
    /// </summary>
    public void AddToBadge(string roomId, int count = 1)
    {
        if (string.IsNullOrEmpty(roomId))
        {
            return;
        }
        CtrlerPlayerEntryList entry = GetEntryByRoomId(roomId);
        if (entry != null)
        {
            entry.ChatCount = entry.ChatCount + count;
        }
    }

    #region CALLBACKS
    /// <summary>
    /// Acts only when no games request is in flight and data exists. The suggestion service
    /// refreshes from that cached data, and its refresh event drives SetGameList.
    /// </summary>
    protected void OnGameListChanges()
    {
        if (!Svc<SvcPlayerGames>.Instance.HasActiveRequest &&
             Svc<SvcPlayerGames>.Instance.data != null)
        {
            /* Dans cet écran on utilise les suggestions du cache(l'appel se fait après chargement des parties)
             * Dans la scene de matchmaking le service Svc<SvcPlayerGames>.Instance.RefreshGameSuggestions(); est appelé 
             * lors de l'animation du bouton refresh*/
            Svc<SvcGameSuggestions>.Instance.RefreshSuggestions( Svc<SvcPlayerGames>.Instance.data);
        }
    }

    /// <summary>
    /// Rebuilds the list from the games and suggestions the service reports.
    /// </summary>
    private void OnSuggestedGamesChanges(ListGameResponseDto listGameResponseDto, List<SuggestionPlayer> invitableFriends)
    {
        SetGameList(listGameResponseDto, invitableFriends);
    }
    protected void OnAlertGameSuccess(NudgeResponseDto respDto)
    {
    }
    /// <summary>
    /// Ignores errors after destruction and passes the rest to the app's error handler.
    /// </summary>
    protected void OnResponseError(ErrorResponseDto errRespDto)
    {
        if (this == null)
        {
            return;
        }
        WordoxAppRoot.root.errorResponseHandler.handleError(errRespDto);
    }
    #endregion

    /// <summary>
    /// Takes a Vector2 like a scroll rect's value-changed event. When the content's anchored y is
    /// above 0, it shows the static new-game container and hides the separator.
    /// </summary>
    public void OnScrollRectContentPosition(Vector2 pos)
    {
        bool _isNewGameVisible = _scrollrect.content.anchoredPosition.y > 0;
        _containerNewPartyStatic.SetActive(_isNewGameVisible);
        _newPartySeparatorImage.enabled = !_isNewGameVisible;
    }
    
    /// <summary>
    /// Both flags share one button. Hiding one of them keeps the button active while the other is
    /// still true.
    /// </summary>
    private bool _isLeaguesVisible = false;
    private bool _isRewardVisible = false;
    /// <summary>
    /// Setting true takes effect only when a current skin league exists, and then skins the button
    /// as LEAGUE. When both flags are true, the last setter called decides the skin. Setting false
    /// hides the button unless the reward flag is set.
    /// </summary>
    private bool IsLeaguesVisible
    {
        get => _isLeaguesVisible;
        set
        {
            if (value)
            {
                if (Svc<SvcLeagues>.Instance.CurrentSkinLeague != null)
                {
                        _ctrlerButtonLeague.SetSkin(Svc<SvcLeagues>.Instance.CurrentSkinLeague, CtrlerButtonLeague.ButtonKind.LEAGUE);
                        _isLeaguesVisible = true;
                        _ctrlerButtonLeague.gameObject.SetActive(true);
                }
            }
            else
            {
                _isLeaguesVisible = false;
                _ctrlerButtonLeague.gameObject.SetActive(_isRewardVisible);
            }


        }
    }
    
    /// <summary>
    /// Mirrors IsLeaguesVisible with the REWARD skin. Setting false keeps the button shown while
    /// the league flag is set.
    /// </summary>
    private bool IsRewardVisible
    {
        get => _isRewardVisible;
        set
        {
            if (value)
            {
                if (Svc<SvcLeagues>.Instance.CurrentSkinLeague != null)
                {
                    _ctrlerButtonLeague.SetSkin(Svc<SvcLeagues>.Instance.CurrentSkinLeague, CtrlerButtonLeague.ButtonKind.REWARD);
                        _isRewardVisible = true;
                        _ctrlerButtonLeague.gameObject.SetActive(true);
                }
            }
            else
            {
                _isRewardVisible = false;
                _ctrlerButtonLeague.gameObject.SetActive(_isLeaguesVisible);
            }
        }
        
    }
    
}

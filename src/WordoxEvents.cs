/*
 * Turns game, shop, login, network and UI events into calls on several tracking back ends through
 * static methods only. Screen and button events go to SvcOmniata.Instance as a screen name alone
 * or a screen name plus an action. Milestones and purchases go to Svc<SvcAdjust> and
 * Svc<SvcFacebookEvents>, and the custom events are routed through the private eventWithKontagent
 * helper to the AnalyticsService found in ServiceRepository. The class keeps no instance state;
 * the only state carried between calls is the finished-games counter it stores in PlayerPrefs.
 * Toggle and tutorial labels are built by two small helpers, so the same label format is reused by
 * every screen that needs one.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using commons.utils.extensions;
using unity.uCommons.store;
using wordox.model;
using wordox.services.analytics;

public class WordoxEvents
{
	/// <summary>
	/// Public game-type labels, so callers can pass them as the action of NewGame; FriendCode and
	/// FavoritesOpponents are also used below as screen names of their own.
	/// </summary>
	public const string GAME_TYPE_RANDOM = "RandomOpponent";
	public const string GAME_TYPE_FACEBOOK_FRIENDS = "FacebookFriends";
	public const string GAME_TYPE_FRIEND_CODE = "FriendCode";
	public const string GAME_TYPE_PASS_AND_PLAY = "PassAndPlay";
	public const string GAME_TYPE_FAV_OPPONENTS = "FavoritesOpponents";
	public const string GAME_TYPE_LAST_OPPONENTS = "LastOpponents";

	// Screen View names
	private const string NEW_GAME = "NewGame";
	private const string GAMES = "Games";
	private const string GAME_BOARD = "Gameboard";
	private const string GAME_BURGER_MENU = "GameBurgerMenu";
	private const string MY_PROFILE = "MyProfile";
	private const string OPPONENT_PROFILE = "OpponentProfile";
	private const string OPTIONS = "Options";
	private const string MORE = "More";
	private const string OPPONENTS = "Opponents";
	private const string SHOP = "Shop";
	private const string INVENTORY = "Inventory";
	private const string GIFTS = "Gifts";
	private const string RIGHT_PANEL = "RightPanel";
	private const string LEFT_PANEL = "LeftPanel";
	private const string LEAGUE_HISTORY = "LeagueHistory";
	private const string END_OF_GAME = "EndOfGame";
	private const string TUTORIAL_STEP = "Tuto_Step";

	// Action names
	private const string SUGGESTION = "Suggestion";
	private const string NEW_SUGGESTION = "NewSuggestion";
	private const string LEAGUES = "Leagues";
	private const string REFRESH = "Refresh";
	private const string DELETE_GAME = "DeleteGame";
	private const string ZOOM = "Zoom";
	private const string FAVORITE = "Favorite";
	private const string PROBLEM = "Problem";
	private const string REPORT = "Report";
	private const string BLOCK = "Block";
	private const string CHAT = "Chat";
	private const string PLAY = "Play";
	private const string SHARE = "Share";
	private const string HELP = "Help";
	private const string RESIGN = "Resign";
	private const string SWIPE = "Swipe";
	private const string INSIST = "Insist";
	private const string DICTIONARY_RULES = "DictionaryRules";
	private const string LEVEL_HINT = "LevelHint";
	private const string CHANGE_INFOS = "ChangeInfos";
	private const string UPDATED_PICTURE = "UpdatedPicture";
	private const string UPDTED_NAME = "UpdatedName";
	private const string NEXT_GAME = "NextGame";

	// Option buttons
	private const string DISCONNECT = "Disconnect";
	private const string FACEBOOK_ASSOCIATION = "FacebookAssociation";
	private const string GOOGLE_PLAY = "GooglePlay";
	private const string ACHIEVEMENTS = "Achievements";
	private const string CHANGE_LANGUAGE = "ChangeLanguage";
	private const string SOUNDS = "Sounds";
	private const string SUGGESTIONS = "Suggestions";
	private const string NOTIFICATIONS = "Notifications";
	private const string STOP_PUB = "StopPub";
	private const string WORDOX_TV = "WordoxTV";
	private const string SUPPORT = "Support";
	private const string HOW_TO_PLAY = "HowToPlay";

	// HOF buttons
	private const string WATCH_GAME = "WatchGame";
	private const string HINT = "Hint";

	// Opponents buttons
	private const string FAVORITE_OPPONENTS = "FavoriteOpponents";
	private const string LAST_OPPONENTS = "LastOpponents";
	private const string REMOVE_FAVORITE = "RemoveFavorite";
	private const string ADD_FAVORITE = "AddFavorite";
	private const string PLAY_AGAIN = "PlayAgain";

	// More buttons
	private const string RESTORE = "Restore";

	// Popup buttons
	private const string CLOSE = "Close";
	private const string VALID = "Valid";

	// New Game buttons
	private const string SELECT = "Select";

	// Gift buttons
	private const string RECEIVE_GIFT = "ReceiveGift";
	private const string ASK_DAILY_BONUS = "AskDailyBonus";
	private const string SUCCESS_DAILY_BONUS = "SuccessDailyBonus";
	private const string ASK_VIDEO_COINS = "AskVideoCoins";
	private const string SUCCESS_VIDEO_COINS = "SuccessVideoCoins";
	private const string ASK_VIDEO_JOKERS = "AskVideoJokers";
	private const string SUCCESS_VIDEO_JOKERS = "SuccessVideoJokers";
	private const string ASK_GIFTS = "AskForGifts";
	private const string SEND_GIFTS = "SendGifts";
	private const string SENT_GIFTS = "SentGifts";
	private const string SENT_ASK_FOR_GIFTS = "SentAskForGifts";
	private const string SHOW_PROMO = "ShowPromo";

	// Toggle values
	private const string TOGGLE_ON = "ON";
	private const string TOGGLE_OFF = "OFF";

	/// <summary>
	/// PlayerPrefs key holding how many games the player has finished; PlayerPrefs persists it
	/// across app sessions, and gameFinishedEvent is the only method that reads or writes it.
	/// </summary>
	private const string _adjustGameEventKey = "AdjGameEvt";

    /// <summary>
    /// isCreatedGame only picks the "method" label (create or rematch); every call, paid or not,
    /// also sends the same SvcAdjust token pair and a "startgame" Facebook event.
    /// </summary>
    public static void gameCreatedEvent(GameContext game, bool isCreatedGame)
    {
        // SpentCredits is logged only for a paid game with a positive bet, so a paid game whose
        // bet is 0 sends no spend event here.
        if (game.gameIsPaid && game.gameBet > 0)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["coins"] = game.gameBet;
            parameters["type"] = game.gameType;
            parameters["method"] = isCreatedGame ? "create" : "rematch";
            // The bet is cast to float because it is passed as the event's value argument; it is
            // also kept in the parameters under "coins".
            Svc<SvcFacebookEvents>.Instance.LogEvent("SpentCredits", (float)game.gameBet, parameters);
        }

        // z2gbyc new-game-started
        Svc<SvcAdjust>.Instance.trackOneTimeEvent("z2gbyc", "jkj6ip");

        // Facebook new game start
        Svc<SvcFacebookEvents>.Instance.LogEvent("startgame", new Dictionary<string, object>());
    }

    public static void ShowGameBoard()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD);
	}

	public static void ShowGameBoardCentralCellRule()
	{
		SvcOmniata.Instance.TrackNavigation("CentralCellRuleShow");
	}

	public static void GameBoardGoBack()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, "Back");
	}

	public static void GameBoardShowMyProfile()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, MY_PROFILE);
	}

	public static void GameBoardShowOpponentProfile()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, OPPONENT_PROFILE);
	}

	public static void GameBoardShowChat()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, CHAT);
	}

	public static void GameBoardShare()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, SHARE);
	}

	public static void GameboardPlay()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, PLAY);
	}

	public static void GameboardSkip()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, "SkipTurn");
	}

	public static void GameboardShuffle()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, "Shuffle");
	}

	public static void GameboardOnNewGame()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, NEW_GAME);
	}

	public static void GameboardOnNextGame()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, NEXT_GAME);
	}

	public static void GameboardBurgerMenu()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BOARD, "OpenBurgerMenu");
	}

	/// <summary>
	/// Neither gameType nor replayGame is read; the result depends only on the stored counter. The
	/// first finish (no key yet) sends the level-1 events and stores 1; each later finish adds 1,
	/// so the fifth finish reads 4, stores 5 and sends the 5-game events, and the 25th sends the
	/// 25-game events.
	/// </summary>
	public static void gameFinishedEvent(GameType gameType, bool replayGame)
	{
		if (UnityEngine.PlayerPrefs.HasKey(_adjustGameEventKey))
		{
			int gameCount = UnityEngine.PlayerPrefs.GetInt(_adjustGameEventKey);
			// The counter is written back before the milestone checks, so every finish is counted
			// even when no milestone event fires.
			gameCount++;
			UnityEngine.PlayerPrefs.SetInt(_adjustGameEventKey, gameCount);
			// Only the exact values 5 and 25 trigger an event; counts in between or above 25 are
			// stored silently.
			if (gameCount == 5)
			{
				// Player has finished enough games, to complete level_5game_
				Svc<SvcAdjust>.Instance.trackOneTimeEvent("5xm2ys", "n4pw2g"); // level 5 games
				Svc<SvcFacebookEvents>.Instance.LogEvent("Level_5games", new Dictionary<string, object>());
			}
			else if (gameCount == 25)
			{
				// Player has finished enough games, to complete level_25game_
				Svc<SvcAdjust>.Instance.trackOneTimeEvent("bravr9", "kyv9nh"); // level 25 games
				Svc<SvcFacebookEvents>.Instance.LogEvent("Level_25games", new Dictionary<string, object>());
			}
		}
		else
		{
			// This branch runs only while the key is missing, which makes it the first-finish
			// path; storing 1 afterwards sends later calls into the counting branch.
			Svc<SvcAdjust>.Instance.trackOneTimeEvent("kykvg1", "v1rxzu"); // level 1 games
			Svc<SvcFacebookEvents>.Instance.LogEvent("Level_1game", new Dictionary<string, object>());

			// Store in Prefs that a first game was finished
			UnityEngine.PlayerPrefs.SetInt(_adjustGameEventKey, 1);
		}
	}

	/// <summary>
	/// A joined game sends the same SvcAdjust token pair as gameCreatedEvent, so created and joined
	/// games are reported as the same start event.
	/// </summary>
	public static void gameJoinedEvent(GameContext game)
	{
		// Here only gameIsPaid is checked, so a paid game with a bet of 0 still logs SpentCredits
		// with a value of 0.
		if (game.gameIsPaid)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["coins"] = game.gameBet;
			parameters["type"] = game.gameType;
			parameters["method"] = "join";
			Svc<SvcFacebookEvents>.Instance.LogEvent("SpentCredits", (float)game.gameBet, parameters);
		}
		// z2gbyc new-game-joined -> Debut_dun_jeu
		Svc<SvcAdjust>.Instance.trackOneTimeEvent("z2gbyc", "jkj6ip");
	}

	// Joker Spent, 1 joker = 1 coin
	public static void jokerUsedEvent()
	{
		// The value is a float 1 in both the parameters and the event value, matching one coin per
		// joker.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["joker"] = 1f;
		Svc<SvcFacebookEvents>.Instance.LogEvent("SpentCredits", 1f, parameters);
	}

	////////////////////
	/// In game actions
	////////////////////

	public static void InGameEvent(string eventName, string type)
	{
		// eventName and type pass straight through as the event name and st2; the fixed "InGame"
		// becomes st3.
		eventWithKontagent(eventName, type, "InGame");
	}

	////////////////////
	/// EndOfGame actions
	////////////////////

	public static void EndOfGame()
	{
		SvcOmniata.Instance.TrackNavigation(END_OF_GAME);
	}

	public static void EndOfGameShare()
	{
		SvcOmniata.Instance.TrackNavigation(END_OF_GAME, SHARE);
	}

	public static void EndOfGameClose()
	{
		SvcOmniata.Instance.TrackNavigation(END_OF_GAME, CLOSE);
	}

	public static void EndOfGameAddFavorite(bool toggleValue)
	{
		// The toggle state is appended to the action name, so turning the favorite on logs
		// "FavoriteON" and turning it off logs "FavoriteOFF".
		SvcOmniata.Instance.TrackNavigation(END_OF_GAME, _AddToggleValue(FAVORITE, toggleValue));
	}

	public static void EndOfGamePlayAgain()
	{
		SvcOmniata.Instance.TrackNavigation(END_OF_GAME, PLAY_AGAIN);
	}

	////////////////////
	/// GameBurgerMenu actions
	////////////////////

	public static void GameBurgerMenuMyProfile()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BURGER_MENU, MY_PROFILE);
	}

	public static void GameBurgerMenuOpponentProfile()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BURGER_MENU, OPPONENT_PROFILE);
	}

	public static void GameBurgerMenuHelp()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BURGER_MENU, HELP);
	}

	public static void GameBurgerMenuResign()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BURGER_MENU, RESIGN);
	}

	public static void GameBurgerMenuDictionaryRules()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_BURGER_MENU, DICTIONARY_RULES);
	}

	////////////////////
	/// Chat actions
	////////////////////
	/// Kontagent Conversation Sent

	public static void ChatSendMessage()
	{
		// One message is reported twice: once as an Omniata navigation under the Chat screen, and
		// once as a custom event with no st2, st3 "Sent" and value "1".
		SvcOmniata.Instance.TrackNavigation(CHAT, "Send");
		eventWithKontagent("ChatRoom", null, "Sent", "1");
	}
	////////////////////
	/// Games actions
	////////////////////

	public static void GamesPlay()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, PLAY);
	}

	public static void GamesDelete()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, DELETE_GAME);
	}

	public static void GamesSwipe()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, SWIPE);
	}

	public static void GamesInsist()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, INSIST);
	}

	/// <summary>
	/// Unlike the navigation helpers, this sends SvcAdjust trackEvent (not the one-time variant)
	/// together with a "Playword" Facebook event.
	/// </summary>
	public static void PlaywordAcquEvent()
	{
		Svc<SvcAdjust>.Instance.trackEvent("3s9dol", "kp0kgy");
		Svc<SvcFacebookEvents>.Instance.LogEvent("Playword", new Dictionary<string, object>());
	}

	public static void GamesRefresh()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, REFRESH);
	}

	public static void GamesSuggestion()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, SUGGESTION);
	}

	public static void GamesNewSuggestion()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, NEW_SUGGESTION);
	}

	public static void GamesLeagues()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, LEAGUES);
	}

	public static void GamesNewGame()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES, NEW_GAME);
	}

	////////////////////
	/// Ads Actions
	////////////////////

	/// <summary>
	/// Kontgent
	/// </summary>
	/// <param name="eventName">Event name: AdsShow, AdsCancel, AdsError</param>
	/// <param name="st3">provider ID (supsersonic, gdevelop, admob, fairbid</param>
	/// <param name="value">error code</param>
	public static void AdsEvents(string eventName, string st3, string value = null)
	{
		// st2 is fixed to "Ads" and st3 carries the provider; when value is null, the "v" key is
		// left out of the parameters.
		eventWithKontagent(eventName, "Ads", st3, value);
	}

	////////////////////
	/// Shop actions
	////////////////////

	public static void ShopFromInventory(ProductContentType type)
	{
		// The enum name becomes the action label via ToString, so the action is whatever the
		// ProductContentType member is named.
		SvcOmniata.Instance.TrackNavigation(INVENTORY, type.ToString());
	}

	public static void Shop()
	{
		SvcOmniata.Instance.TrackNavigation(SHOP);
	}

	public static void RightPanelShop()
	{
		SvcOmniata.Instance.TrackNavigation(RIGHT_PANEL, SHOP);
	}

	////////////////////
	/// LeftPanel actions
	////////////////////

	public static void LeftPanelClickApp(string appName)
	{
		// appName is logged as the action verbatim; the caller decides the label.
		SvcOmniata.Instance.TrackNavigation(LEFT_PANEL, appName);
	}

	////////////////////
	/// More actions
	////////////////////

	public static void MoreDictionary()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, DICTIONARY_RULES);
	}

	public static void MoreSupport()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, SUPPORT);
	}

	public static void MoreHowToPlay()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, HOW_TO_PLAY);
	}

	public static void MoreOptions()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, OPTIONS);
	}

	public static void MoreOpponents()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, OPPONENTS);
	}

	public static void MoreShop()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, SHOP);
	}

	public static void MoreLeagueHistory()
	{
		SvcOmniata.Instance.TrackNavigation(MORE, LEAGUE_HISTORY);
	}
	////////////////////
	/// Opponents actions
	////////////////////

	public static void OpponentsFavorite()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENTS, FAVORITE_OPPONENTS);
	}

	public static void OpponentsLast()
	{
		// The literal equals the LAST_OPPONENTS constant, so this action label matches the one
		// used by NewGameLastOpponentsSelect.
		SvcOmniata.Instance.TrackNavigation(OPPONENTS, "LastOpponents");
	}

	public static void OpponentsProfile()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENTS, OPPONENT_PROFILE);
	}

	public static void OpponentsAddFavorite()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENTS, ADD_FAVORITE);
	}

	public static void OpponentsRemoveFavorite()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENTS, REMOVE_FAVORITE);
	}

	////////////////////
	/// Opponent profile actions
	////////////////////

	public static void OpponentProfile()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE);
	}

	public static void OpponentProfilePlay()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE, PLAY);
	}

	public static void OpponentProfileZoom()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE, ZOOM);
	}

	public static void OpponentProfileFavorite(bool toggleValue)
	{
		// Same toggle label format as EndOfGameAddFavorite, but under the OpponentProfile screen.
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE, _AddToggleValue(FAVORITE, toggleValue));
	}

	public static void OpponentProfileProblem()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE, PROBLEM);
	}

	public static void OpponentProfileReport()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE, REPORT);
	}

	public static void OpponentProfileBlock()
	{
		SvcOmniata.Instance.TrackNavigation(OPPONENT_PROFILE, BLOCK);
	}

	////////////////////
	/// Options actions
	////////////////////

	public static void OptionDisconnect()
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, DISCONNECT);
	}

	public static void OptionFacebookAssociate()
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, FACEBOOK_ASSOCIATION);
	}

	public static void OptionAchievements()
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, ACHIEVEMENTS);
	}

	public static void OptionStopAds()
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, STOP_PUB);
	}

	public static void OptionChangeLanguage(string language)
	{
		// The three-argument overload carries the chosen language as an extra value after the
		// action.
		SvcOmniata.Instance.TrackNavigation(OPTIONS, CHANGE_LANGUAGE, language);
	}

	public static void OptionGooglePlay(bool toggleValue)
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, _AddToggleValue(GOOGLE_PLAY, toggleValue));
	}

	/// <summary>
	/// Sends a custom event (st2 "Setting", st3 "Notification", value "1") before the Omniata
	/// action NotificationsON or NotificationsOFF.
	/// </summary>
	public static void OptionNotifications(bool toggleValue)
	{
		// Kontagent
		eventWithKontagent(toggleValue ? "SetOn" : "SetOff", "Setting", "Notification", "1");

		SvcOmniata.Instance.TrackNavigation(OPTIONS, _AddToggleValue(NOTIFICATIONS, toggleValue));
	}

	public static void OptionSounds(bool toggleValue)
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, _AddToggleValue(SOUNDS, toggleValue));
	}

	public static void OptionWordoxTV(bool toggleValue)
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, _AddToggleValue(WORDOX_TV, toggleValue));
	}

	public static void OptionSuggestions(bool toggleValue)
	{
		SvcOmniata.Instance.TrackNavigation(OPTIONS, _AddToggleValue(SUGGESTIONS, toggleValue));
	}

	/// <summary>
	/// Sends only the custom event, with no st2 and no Omniata navigation, which is how it differs
	/// from OptionNotifications.
	/// </summary>
	public static void CheckNotifications(bool toggleValue)
	{
		eventWithKontagent(toggleValue ? "SetOn" : "SetOff", null, "Notification", "1");
	}

	////////////////////
	/// Navigation actions
	////////////////////

	public static void Navigation(string currentView, string nextView)
	{
		// Check if currentView is duplicated
		string cloneKeyword = "(Clone)";
		int index = currentView.IndexOf(cloneKeyword);
		// A name without "(Clone)" gets -1 and is logged unchanged.
		if (index >= 0)
		{
			currentView = currentView.Substring(0, index);
		}
		SvcOmniata.Instance.TrackNavigation(currentView, nextView);
	}

	////////////////////
	/// HomeMenu actions
	////////////////////

	public static void HomeMenuProfile()
	{
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE);
	}

	public static void HomeMenuCurrentGames()
	{
		SvcOmniata.Instance.TrackNavigation(GAMES);
	}

	public static void HomeMenuMore()
	{
		SvcOmniata.Instance.TrackNavigation(MORE);
	}

	public static void HomeMenuHOF()
	{
		SvcOmniata.Instance.TrackNavigation(WORDOX_TV);
	}

	////////////////////
	/// HallOfFame actions
	////////////////////

	public static void HOFTutorialStep(int tutorialStep)
	{
		// The step index becomes part of the action label; step 2 logs WordoxTV with "Tuto_Step2".
		SvcOmniata.Instance.TrackNavigation(WORDOX_TV, _GetTutorialStepName(tutorialStep));
	}

	public static void HOFHint()
	{
		SvcOmniata.Instance.TrackNavigation(WORDOX_TV, HINT);
	}

	public static void HOFWatchGame()
	{
		SvcOmniata.Instance.TrackNavigation(WORDOX_TV, WATCH_GAME);
	}

	public static void HOFOpponentProfile()
	{
		SvcOmniata.Instance.TrackNavigation(WORDOX_TV, OPPONENT_PROFILE);
	}

	////////////////////
	/// New game actions
	////////////////////

	public static void NewGame(string gameType)
	{
		// gameType is logged verbatim as the action; the public GAME_TYPE_ constants are labels a
		// caller can pass here.
		SvcOmniata.Instance.TrackNavigation(NEW_GAME, gameType);
	}

	public static void NewGameFriendCodeShare()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_TYPE_FRIEND_CODE, SHARE);
	}

	public static void NewGameFacebookFriendsSelect()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_TYPE_FACEBOOK_FRIENDS, SELECT);
	}

	public static void NewGameFavoritesOpponentsSelect()
	{
		SvcOmniata.Instance.TrackNavigation(GAME_TYPE_FAV_OPPONENTS, SELECT);
	}

	public static void NewGameLastOpponentsSelect()
	{
		// This uses the LastOpponents label as the screen name, the same way the two methods above
		// use their game-type labels.
		SvcOmniata.Instance.TrackNavigation(LAST_OPPONENTS, SELECT);
	}

	public static void Bet(int value)
	{
		// The amount is folded into the action label; a bet of 50 logs screen "Bet" with action
		// "Bet50".
		SvcOmniata.Instance.TrackNavigation("Bet", string.Format("Bet{0}", value));
	}

	////////////////////
	/// Tutorial actions
	////////////////////

	public static void tutorialPlayEvent(int tutorialPageIndex)
	{
		// The tutorial page index is turned into the screen name itself (page 0 gives
		// "Tuto_Step0"), with the button pressed as the action.
		SvcOmniata.Instance.TrackNavigation(_GetTutorialStepName(tutorialPageIndex), "PlayButton");
	}

	public static void gotoTutorialPageEvent(int tutorialPageIndex)
	{
		// With no action argument, this logs only the arrival on the tutorial step's screen.
		SvcOmniata.Instance.TrackNavigation(_GetTutorialStepName(tutorialPageIndex));
	}

	public static void skipTutorial(int tutorialPageIndex)
	{
		SvcOmniata.Instance.TrackNavigation(_GetTutorialStepName(tutorialPageIndex), CLOSE);
	}

	public static void tutorialClickedEvent(string previousScreenName)
	{
		// The caller supplies the screen the tutorial was opened from; the action is always
		// HowToPlay.
		SvcOmniata.Instance.TrackNavigation(previousScreenName, HOW_TO_PLAY);
	}

	////////////////////
	/// Popup actions
	////////////////////

	public static void ShowPopup(string popupName)
	{
		SvcOmniata.Instance.TrackNavigation(popupName);
	}

	public static void ClosePopup(string popupName)
	{
		SvcOmniata.Instance.TrackNavigation(popupName, CLOSE);
	}

	public static void ValidPopup(string popupName)
	{
		SvcOmniata.Instance.TrackNavigation(popupName, VALID);
	}

    /// <summary>
    /// The popup name is the screen and the item label is the action, both passed through
    /// unchanged.
    /// </summary>
    public static void PopupShopBuyItemClick(string popupName, string item)
    {
        SvcOmniata.Instance.TrackNavigation(popupName, item);
    }

	/// <summary>
	/// Shop purchases with in game currency
	/// </summary>
	/// <param name="itemBought"></param>
	public static void virtualProductBoughtEvent(IStoreProduct itemBought)
	{
		if (itemBought.id.Contains("coins"))
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["ContentID"] = (itemBought.id);
			parameters["ContentType"] = "coins";
			parameters["Currency"] = (itemBought.currency);
			parameters["NumItems"] = (itemBought.quantity);
			parameters["Virtual"] = "1";
			Svc<SvcFacebookEvents>.Instance.LogEvent("Purchased", itemBought.price, parameters);
		}
		else if (itemBought.id.Contains("jokers"))
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["ContentID"] = (itemBought.id);
			parameters["ContentType"] = "jokers";
			parameters["Currency"] = (itemBought.currency);
			parameters["NumItems"] = (itemBought.quantity);
			parameters["Virtual"] = "1";
			Svc<SvcFacebookEvents>.Instance.LogEvent("Purchased", itemBought.price, parameters);
		}
	}

	/// <summary>
	/// Real-money purchase: after a null check it sends one SvcAdjust revenue event and then one
	/// Facebook "Purchased" event with Virtual "0". Both chains test the id for coins, then jokers,
	/// then stopads in the same order, so the two back ends always agree on the category.
	/// </summary>
	public static void productBoughtEvent(IStoreProduct itemBought)
	{
        if (itemBought == null)
        {
            UnityEngine.Debug.LogErrorFormat("[productBoughtEvent] itemBought is null");
            return;
        }

		// Adjust
		if (itemBought.id.Contains("coins"))
		{
			Svc<SvcAdjust>.Instance.trackRevenue(itemBought.price, itemBought.currency, "87ms6d", "ndn3qp"); //EVENT_PURCHASE_STANDALONE_COINS
		}
		else if (itemBought.id.Contains("jokers"))
		{
			Svc<SvcAdjust>.Instance.trackRevenue(itemBought.price, itemBought.currency, "rfm7hm", "w8emh5"); //EVENT_PURCHASE_STANDALONE_JOKERS
		}
		else if (itemBought.id.Contains("stopads"))
		{
			Svc<SvcAdjust>.Instance.trackRevenue(itemBought.price, itemBought.currency, "l8y9c0", "vxvodo"); // Purchase standalone StopAd
		}

		//Facebook logging
		if (itemBought.id.Contains("coins"))
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["ContentID"] = (itemBought.id);
			parameters["ContentType"] = "coins";
			parameters["Currency"] = (itemBought.currency);
			parameters["NumItems"] = (itemBought.quantity);
			parameters["Virtual"] = "0";
			Svc<SvcFacebookEvents>.Instance.LogEvent("Purchased", itemBought.price, parameters);
		}
		else if (itemBought.id.Contains("jokers"))
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["ContentID"] = (itemBought.id);
			parameters["ContentType"] = "jokers";
			parameters["Currency"] = (itemBought.currency);
			parameters["NumItems"] = (itemBought.quantity);
			parameters["Virtual"] = "0";
			Svc<SvcFacebookEvents>.Instance.LogEvent("Purchased", itemBought.price, parameters);
		}
		else if (itemBought.id.Contains("stopads"))
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["ContentID"] = (itemBought.id);
			parameters["ContentType"] = "stopads";
			parameters["Currency"] = (itemBought.currency);
			// A stop-ads purchase reports NumItems as the string "1" instead of the product
			// quantity that the coins and jokers branches use.
			parameters["NumItems"] = "1";
			parameters["Virtual"] = "0";
			Svc<SvcFacebookEvents>.Instance.LogEvent("Purchased", itemBought.price, parameters);
		}
	}

	////////////////////
	/// Restore events
	////////////////////

	/// <summary>
	/// Shop and More restore actions
	/// </summary>
	public static void restoreShopItemClicked()
	{
		SvcOmniata.Instance.TrackNavigation(SHOP, RESTORE);
	}

	////////////////////
	/// Videos events
	////////////////////

	public static void showRewardedVideo(string source)
	{
		// source goes into st3 under the fixed st2 "Paths"; no value is sent.
		eventWithKontagent("RewardedVideo", "Paths", source);
	}

	public static void rewardVideo(int reward, string source, string type)
	{
		// type is appended to the event name and the reward becomes the value; a reward of 20 with
		// type "Coins" sends "FinishViewVideoCoins" with v "20".
		eventWithKontagent("FinishViewVideo"+type, "Paths", source, reward.ToString());
	}

	////////////////////
	/// Advertising events
	////////////////////

	/// <summary>
	/// Omniata 
	/// </summary>
	/// <param name="adUnitName">Ad unit name: Starter, InGame, Coins, Jokers</param>
	public static void Advertising(string adUnitName)
	{
		// The ad unit name is passed through to SvcOmniata's advertising tracker, not its
		// navigation tracker.
		SvcOmniata.Instance.TrackAdvertising(adUnitName);
	}

	////////////////////
	/// Login events
	////////////////////

	public static void enterOnLogin()
	{
		// Every login path below pairs an SvcAdjust call with a Facebook event; this home-screen
		// entry uses the one-time variant.
		Svc<SvcAdjust>.Instance.trackOneTimeEvent("povxe7", "s4cr1i");

		Svc<SvcFacebookEvents>.Instance.LogEvent("Login_Home", new Dictionary<string, object>());
	}

	public static void facebookLogin()
	{
		// A Facebook login sends both a one-time SvcAdjust event and a repeating SvcAdjust event,
		// each with its own token pair.
		Svc<SvcAdjust>.Instance.trackOneTimeEvent("gh5n1q", "jlgr0b");
		Svc<SvcAdjust>.Instance.trackEvent("68m2e9", "c0a917");

		Svc<SvcFacebookEvents>.Instance.LogEvent("Login_FB", new Dictionary<string, object>());
	}

	public static void simpleLogin()
	{
		Svc<SvcAdjust>.Instance.trackEvent("btp3b6", "is6wev");

		Svc<SvcFacebookEvents>.Instance.LogEvent("Login_guest", new Dictionary<string, object>());
	}

	////////////////////
	/// Network events
	////////////////////

	public static void DisconnectedEvent()
	{
	}

	/// <summary>
	/// Kontagent event for every P31Net requests. Speed and result code
	/// </summary>    
	/// <param name="path">Request's path: inbox, login, friends, start etc.</param>
	/// <param name="time">Time needed for the response</param>
	/// <param name="result">Event name sent for the request's result</param>
	public static void LogRequest(string path, float time, string result)
	{
		// Nothing is sent unless the config flag debugNetRequestsLog is on.
		if (Svc<SvcConfigManager>.Instance.debugNetRequestsLog)
		{
			// The connection type at call time picks st2: carrier data gives "RequestData", local
			// network gives "RequestWifi", and anything else, including no connectivity, gives
			// "RequestNone".
			switch (UnityEngine.Application.internetReachability)
			{
				case UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork:
					// The "0" format drops the fraction and rounds to a whole number, so a time of
					// 1234.6 is sent as "1235".
					eventWithKontagent(result, "RequestData", path, time.ToString("0"));
					break;
				case UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork:
					eventWithKontagent(result, "RequestWifi", path, time.ToString("0"));
					break;
				default:
					eventWithKontagent(result, "RequestNone", path, time.ToString("0"));
					break;
			}
		}
	}

	public static void errorCodeEvent(string errorCode)
	{
		// The raw code is appended to the name, so "42" becomes the event "errorCode42" under st2
		// "Errors".
		string eventName = "errorCode" + errorCode;
		eventWithKontagent(eventName, "Errors");
	}

	public static void errorNullNetworkResponseEvent(int statusCode)
	{
		// The status code is appended in decimal, so 0 becomes "errorNullNetworkResponse0".
		string eventName = "errorNullNetworkResponse" + statusCode;
		eventWithKontagent(eventName, "Errors");
	}

	public static void serviceError(string errorCode, string service)
	{
        // Same naming as errorCodeEvent, with the service name added as st3.
        string eventName = "errorCode" + errorCode;
        eventWithKontagent(eventName, "Errors", service);
	}

	public static void networkError(string errorCode, string service)
	{
		// A code equal to the string "-406" returns before any event is built; every other code is
		// reported, for example "500" becomes "errorNullNetworkResponse500".
		if(errorCode == (-406).ToString())
		{
			return;
		}
        string eventName = "errorNullNetworkResponse" + errorCode;
        eventWithKontagent(eventName, "Errors", service);
	}

	public static void timeoutEvent()
	{
		eventWithKontagent("timeout", "Errors");
	}

	////////////////////
	/// Gifts events
	////////////////////

	public static void GiftsShow(string currentPanel)
	{
		// Check if currentPanel is duplicated
		string cloneKeyword = "(Clone)";
		int index = currentPanel.IndexOf(cloneKeyword);
		if (index >= 0)
		{
			currentPanel = currentPanel.Substring(0, index);
		}
		SvcOmniata.Instance.TrackNavigation(currentPanel, GIFTS);
	}

	public static void GiftsFacebook()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, FACEBOOK_ASSOCIATION);
	}

	public static void GiftsReceive()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, RECEIVE_GIFT);
	}

	public static void GiftsAskDailyBonus()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, ASK_DAILY_BONUS);
	}

	public static void GiftsSuccessDailyBonus()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, SUCCESS_DAILY_BONUS);
	}

	public static void GiftsAskVideo(ProductContentType type)
	{
		// Only COINS selects the coins label; any other ProductContentType value is logged as
		// AskVideoJokers.
		SvcOmniata.Instance.TrackNavigation(GIFTS, type.Equals(ProductContentType.COINS) ? ASK_VIDEO_COINS : ASK_VIDEO_JOKERS);
	}

	public static void GiftsAsk()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, ASK_GIFTS);
	}

	public static void GiftsSend()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, SEND_GIFTS);
	}

	public static void GiftsAskSent(int amount)
	{
		// The amount is sent as a third value after the action, in its decimal text form.
		SvcOmniata.Instance.TrackNavigation(GIFTS, SENT_ASK_FOR_GIFTS, amount.ToString());
	}

	public static void GiftsSent(int amount)
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, SENT_GIFTS, amount.ToString());
	}

	public static void GiftsPromo()
	{
		SvcOmniata.Instance.TrackNavigation(GIFTS, SHOW_PROMO);
	}

	////////////////////
	/// My Profile events
	////////////////////

	public static void MyProfile()
	{
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE);
	}

	public static void MyProfileLevelHint()
	{
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE, LEVEL_HINT);
	}

	public static void MyProfileShare()
	{
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE, SHARE);
	}

	public static void MyProfileChangeInfos()
	{
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE, CHANGE_INFOS);
	}

	public static void MyProfileUpdatedPicture()
	{
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE, UPDATED_PICTURE);
	}

	public static void MyProfileUpdatedName()
	{
		// The constant's identifier is spelled differently, but its value is "UpdatedName", and
		// that value is what gets logged.
		SvcOmniata.Instance.TrackNavigation(MY_PROFILE, UPDTED_NAME);
	}

	////////////////////
	/// Leagues events
	////////////////////

	public static void LeaguesRules()
	{
		SvcOmniata.Instance.TrackNavigation(LEAGUES, "Rules");
	}

	public static void LeaguesRewards()
	{
		SvcOmniata.Instance.TrackNavigation(LEAGUES, "Rewards");
	}

	public static void PopUpChangeName()
	{
		SvcOmniata.Instance.TrackNavigation("PopUpChangeName");
	}

	////////////////////
	/// Kontagent related
	////////////////////

	//eventName: custom event name ; st2 : context st1 : kt source id ; st3: campaign name
	private static void eventWithKontagent(string eventName, string st2 = null, string st3 = null, string v = null)
	{
		AnalyticsService analyticsService = ServiceRepository.TryGetService<AnalyticsService>();
		if (analyticsService == null)
		{
			UnityEngine.Debug.LogErrorFormat("analytics service not found. Event skipped");
			return;
		}

		// Each key is added at most once, so Dictionary.Add cannot throw on a duplicate here.
		Dictionary<string, string> parameters = new Dictionary<string, string>();

		string source = "WordoxFree";

		parameters.Add("st1", source);

		if (st2 != null)
			parameters.Add("st2", st2);
		if (st3 != null)
			parameters.Add("st3", st3);
		if (v != null)
			parameters.Add("v", v);

		// The color tag is Unity rich-text markup that highlights the line in the editor console;
		// the parameters are serialized by the toJson extension only for this log line.
		UnityEngine.Debug.Log(string.Format("<color=red>Upsight</color> : {0} {1}", eventName, parameters.toJson()));

		analyticsService.logEventWithKontagent(eventName, parameters);
	}

	/// <summary>
	/// Appends ON or OFF directly with no separator; for example, "Sounds" with false gives
	/// "SoundsOFF".
	/// </summary>
	private static string _AddToggleValue(string actionName, bool toggleValue)
	{
		return string.Format("{0}{1}", actionName, toggleValue ? TOGGLE_ON : TOGGLE_OFF);
	}

	/// <summary>
	/// Joins the Tuto_Step prefix and the index with no separator, so index 3 gives "Tuto_Step3".
	/// The same names are shared by the tutorial screens and the WordoxTV steps.
	/// </summary>
	private static string _GetTutorialStepName(int tutorialStepIndex)
	{
		return string.Format("{0}{1}", TUTORIAL_STEP, tutorialStepIndex);
	}

}

/*
 * Loads the app's remote configuration. Init asks SvcNetworkServices for a PropertiesDto for the
 * local player. On success, ParseDto copies its key/value entries into a dictionary and turns each
 * known key into a typed field that the rest of the game reads through getter-only properties.
 * Fields with an initializer keep their current value when their key is missing or unparsable,
 * while fields read without a fallback drop to default(T) on every parse. A failed request shows a
 * retry popup, and resuming the app before any success also retries. OnConfigChanged is raised
 * after each successful parse and before Initialised turns true.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using commons.utils.extensions;
using MiniJSON;
using wordox.model;
using network;
using wordox.model.dto;
using wordox.game.util;

/// <summary>
/// Derives from Svc&lt;SvcConfigManager&gt;, the same generic base whose Instance accessor this
/// class uses to reach the network and popup services.
/// </summary>
public class SvcConfigManager : Svc<SvcConfigManager>
{
	/// <summary>
	/// False while a request is outstanding or after a failure; set true only at the very end of a
	/// successful OnGetDataSuccess.
	/// </summary>
	private bool _initialised;
	/// <summary>
	/// Read-only view of the load state; it stays false during OnConfigChanged handlers because the
	/// flag is set after the event.
	/// </summary>
	public bool Initialised { get { return _initialised; } }
	
	/// <summary>
	/// Raw server values keyed by property name; rebuilt from scratch by each ParseDto and null
	/// until the first success, so TryGetProperty may only run after ParseDto has assigned it.
	/// </summary>
	private Dictionary<string, string> _properties;
	
	/// <summary>
	/// Starts the load; until the response arrives, every property returns its field initializer or
	/// the type's default value.
	/// </summary>
	public void Init() 
    {
		// Restores the net-request logging flag that ParseDto saved on an earlier run, so it is
		// set before this run's config request goes out; an absent PlayerPrefs key reads as 0,
		// giving false.
		_debugNetRequestsLog = PlayerPrefs.GetInt("debug.logging.netRequests") == 1;
        // Returns at once; the parsed values only appear once the success callback runs.
        getAppConfigFromServer();
	}

    /// <summary>
    /// Starts one asynchronous config request; results come back only through the two callbacks
    /// below, so nothing here changes the parsed values.
    /// </summary>
    void getAppConfigFromServer()
    {
        // Cleared first so OnApplicationPause sees the load as pending and can retry it if the app
        // is resumed before a success.
        _initialised = false;

        // The request is scoped to the local player id; the success delegate receives the
        // PropertiesDto, and the error delegate an ErrorResponseDto whose code and message feed
        // the retry path.
        Svc<SvcNetworkServices>.Instance.LoadConfig(AppContext.instance.localPlayerId,
 				delegate(PropertiesDto response)
            {
                OnGetDataSuccess(response);
            },
            delegate(ErrorResponseDto errResponse)
            {
                // Unpacks the error DTO so OnGetDataFailed only deals with the code and the
                // message.
                OnGetDataFailed(errResponse.code, errResponse.message);
            });
    }

    /// <summary>
    /// Initialized with an empty delegate so it can be raised without a null check even when nobody
    /// has subscribed; it fires once per successful load, including reloads after a retry.
    /// </summary>
    public event Action OnConfigChanged = delegate { };
    /// <summary>
    /// Parses first, then notifies, then marks ready, so OnConfigChanged handlers already see the
    /// new values but still read Initialised as false. If ParseDto throws, neither the event nor
    /// the flag is reached and the load stays pending.
    /// </summary>
    void OnGetDataSuccess(PropertiesDto response)
    {
		ParseDto(response);
        OnConfigChanged();

        // Only this line sets the flag to true, which stops OnApplicationPause from requesting
        // again.
        _initialised = true;
    }

    /// <summary>
    /// Logs the failure and offers a retry popup instead of giving up; fields keep whatever values
    /// they held before the failed request.
    /// </summary>
    private void OnGetDataFailed(string statusCode, object error)
    {
        LogError("onGetDataFailed. code={0}, err={1}", statusCode, error);
        // POP_GET_CONFIG_ERROR is the id OnRetryPressed later uses to close this same popup; the
        // title and body come from localized string keys.
        Svc<SvcPopup>.Instance.ShowRetryPopup(POP_GET_CONFIG_ERROR, LocaleUtils.Get("Txt.Popup.Title.GenericError"),
            LocaleUtils.Get("Error_NET_UNREACHABLE"), OnRetryPressed);
    }

    /// <summary>
    /// Shared id that ties the popup opened on failure to the one closed on retry.
    /// </summary>
    const string POP_GET_CONFIG_ERROR = "GetConfigError";
    /// <summary>
    /// Closes the error popup by its id and then requests again; if that request also fails,
    /// OnGetDataFailed opens the popup anew.
    /// </summary>
    void OnRetryPressed()
    {
        Svc<SvcPopup>.Instance.ClosePopup(POP_GET_CONFIG_ERROR, true);
        getAppConfigFromServer();
    }


    /// <summary>
    /// Retries on resume only when isPaused is false, meaning the app came back to the foreground,
    /// and _initialised is false, meaning no load has succeeded since the last request began.
    /// Pausing, or resuming after a success, does nothing beyond the base behaviour.
    /// </summary>
    public override void OnApplicationPause(bool isPaused)
    {
        base.OnApplicationPause(isPaused);

        if (!isPaused && !_initialised)
        {
            getAppConfigFromServer();
        }
    }

		
	
	/// <summary>
	/// Shorthand whose fallback is default(T): null for string, 0 for numbers, false for bool.
	/// Fields read this way lose their previous value whenever the key is absent or fails to
	/// convert.
	/// </summary>
	private T TryGetProperty<T>(string key) 
    {
		return TryGetProperty<T>(key, default(T));
	}
	
	/// <summary>
	/// Looks the key up in _properties and converts the raw string with Convert.ChangeType. A
	/// missing key returns defaultValue silently, and any conversion exception returns it after a
	/// warning. For example, "42" as int gives 42, "abc" as int logs and returns the fallback, and
	/// "300" as byte overflows and also returns the fallback. For bool only text that Boolean.Parse
	/// accepts converts, such as "true" or "False", so "1" falls back.
	/// </summary>
	private T TryGetProperty<T>(string key, T defaultValue) 
    {
		string value;
		// A missing key is not an error: it returns the fallback without logging.
		if(!_properties.TryGetValue(key, out value)) 
        {
			return defaultValue;
		}
		
		T inst = defaultValue;
		try 
        {
			// Convert.ChangeType parses numbers with the current culture, so a decimal value in
			// the stored text must use that culture's separator to convert.
			inst = (T)System.Convert.ChangeType(value, typeof(T));
		}
		catch(Exception error) 
        {
			// Logs the exception's text and hands back the fallback, so one bad property never
			// stops the rest of ParseDto.
			LogWarning("Parsing Error for property '{0}'.", TypeUtilExtensions.AsString(error));
			return defaultValue;
		}
		
		return inst;
	}
	
	
	
	/// <summary>
	/// Splits on commas, optionally trims each piece and drops empty ones, and keeps only the first
	/// occurrence of each value in its original order. Example: "a, b,,a ," gives ["a", "b"]. With
	/// trimSpaces false, " a" and "a" count as different values.
	/// </summary>
	private string[] splitAndDeDup(string str, bool trimSpaces = true, bool excludeEmpty = true) 
    {
        string[] splitStr = str.Split(new char[] {','});

		var list = new List<string>();
		foreach(var s in splitStr) 
        {
            var value = trimSpaces ? s.Trim() : s;
			
			// Runs after trimming, so a piece made only of spaces counts as empty when trimSpaces
			// is true.
			if(excludeEmpty && value.Length == 0) 
            {
				continue;
			}
			
			// Keeping first occurrences preserves input order, which becomes the order of
			// NetworkServerBaseUrls.
			if(!list.Contains(value)) 
            {
				list.Add(value);
			}
		}
		
		return list.ToArray();
	}
	
	/// <summary>
	/// Rebuilds every field from the DTO in one pass; _properties must be filled before any
	/// TryGetProperty call below. Fields read with their own value as fallback survive a missing
	/// key across reloads, while fields read without one are reset to default(T).
	/// </summary>
	private void ParseDto(PropertiesDto dto) 
    {
		_version = dto.version;
		// A new dictionary per parse, so keys from an earlier response do not linger; Add throws
		// ArgumentException if the DTO repeats a key, aborting the parse before OnConfigChanged.
		_properties = new Dictionary<string, string>();
		foreach(var entry in dto.entries) 
        {
			_properties.Add(entry.key, entry.value);
		}



		//Logging
		
		string strVal;
		// Maps the server's level names onto Unity LogType buckets. Names are compared
		// case-sensitively, and a missing key yields null, which lands in the default case.
		// Example: "WARN" gives LogType.Warning, while "warn" or no key gives LogType.Assert.
		strVal = TryGetProperty<string>("logging.level");
		switch(strVal) 
        {
		case "ALL":
		case "TRACE":
		case "DEBUG":
		case "INFO":
			_loggingLevel = LogType.Log;
			break;
		case "WARN":
			_loggingLevel = LogType.Warning;
			break;
		case "ERROR":
		case "FATAL":
			_loggingLevel = LogType.Error;
			break;
		default:
			// Any unknown or missing level name falls here.
			_loggingLevel = LogType.Assert;
			break;
		}
		
		//Network & API
		_netTimeoutSeconds = TryGetProperty<float>("network.timeout");
		// These network timings have no fallback, so an absent key sets them to 0.
		_netMaxAppPauseDurationBeforeFlush = TryGetProperty<float>("network.maxAppPauseDurationBeforeFlush");
		_playerStartAppPauseDuration = TryGetProperty<float>("network.playerStartAppPauseDuration");
		
		strVal = TryGetProperty<string>("network.server.baseUrls");
		// The compiled-in ConfigManager.GAME_SERVER_URL is put ahead of the server's
		// comma-separated list before de-duplication. Example: base "u1" and value "u2,u1" give
		// ["u1", "u2"]. A missing key concatenates null as an empty string, leaving ["u1"].
		_serverBaseUrls = splitAndDeDup(ConfigManager.GAME_SERVER_URL + "," + strVal);
		
		// No fallback: a missing store timeout becomes 0.
		_storeTimeoutSeconds = TryGetProperty<float>("network.store.timeout");


		//Ads
		_adsConfig = TryGetProperty<string>("advert.config", _adsConfig);

		// From here many reads pass the field itself as fallback, so its initializer, or the
		// previous load's value, stays when the key is absent or bad; advert.config above follows
		// the same rule.
		_waitForOpeningTime = TryGetProperty<float>("advert.waitForOpening", _waitForOpeningTime);
		_allowAdOnEndOfGame = TryGetProperty<bool>("advert.allowAdOnEndOfGame", _allowAdOnEndOfGame);

		//ADVERT
		_advertNativeEnabled = TryGetProperty<bool>("advert.native.enabled", _advertNativeEnabled);
		_minNbGamesForNativeAds = TryGetProperty<int>("advert.native.minGames", _minNbGamesForNativeAds);

		//FACEBOOK
		_facebookAppId = TryGetProperty<string>("facebook.appId");
        // The app id above has no fallback and becomes null when missing, while the invite limit
        // (initially 200) and the welcome coins keep their current values.
        _facebookInvitableLimit = TryGetProperty<int>("facebook.invitableLimit", _facebookInvitableLimit);
        _facebookWelcomeCoins = TryGetProperty<int>("facebook.welcome.coins", _facebookWelcomeCoins);

        // COUNTRY URL / SCREEN NAME / LOCALE
        _dictUrlsFanPageFacebook = new Dictionary<string, string>();
        // Each locale slot is added even when its key is missing, storing null, and
        // UrlsFanPageFacebook then returns that null for the locale. The dictionary is new on
        // every parse, so these Adds never collide on a reload.
        _dictUrlsFanPageFacebook.Add("en_US", TryGetProperty<string>("url.facebook.en_US"));
        _dictUrlsFanPageFacebook.Add("en_UK", TryGetProperty<string>("url.facebook.en_UK"));
        _dictUrlsFanPageFacebook.Add("fr_FR", TryGetProperty<string>("url.facebook.fr_FR"));
        _dictUrlsFanPageFacebook.Add("it_IT", TryGetProperty<string>("url.facebook.it_IT"));
        _dictUrlsFanPageFacebook.Add("es_ES", TryGetProperty<string>("url.facebook.es_ES"));
        _dictUrlsFanPageFacebook.Add("de_DE", TryGetProperty<string>("url.facebook.de_DE"));
        _dictUrlsFanPageFacebook.Add("pt_BR", TryGetProperty<string>("url.facebook.pt_BR"));

		//CACHE IMAGES
		_cacheImagesEnabled = TryGetProperty<bool>("cache.images.enabled", _cacheImagesEnabled);
		// Unlike its neighbours, this read has no fallback, so a missing count becomes 0.
		_cacheImagesSimultaneousCount = TryGetProperty<int>("cache.images.simultaneousCount");
		_cacheImagesSizeBytes = TryGetProperty<int>("cache.images.sizeBytes", _cacheImagesSizeBytes);
			
		
		//Debug
		_debugToolsEnabled = TryGetProperty<bool>("debug.tools.enabled");
		// Debug keys without fallback: missing values turn the flags off and set the dump size to
		// 0.
		_debugShowFramerateEnabled = TryGetProperty<bool>("debug.showfps");
		_debugMaxDumpSizeKB = TryGetProperty<int>("debug.logging.onDevice.maxDumpSizeKB");
		// Overwrites the value Init restored from PlayerPrefs; a missing key turns logging off.
		_debugNetRequestsLog = TryGetProperty<bool>("debug.logging.netRequests");
        // Persists the flag so the next Init can apply it before its own config request returns.
        PlayerPrefs.SetInt("debug.logging.netRequests", _debugNetRequestsLog ? 1 : 0);



		// Every time-sync setting falls back to default(T), so a missing URL is null and missing
		// counts and durations are 0.
		_timeSyncUrl = TryGetProperty<string>("timeSync.url");
		_timeSyncTryInterval = TryGetProperty<float>("timeSync.try.interval");
		_timeSyncTargetResolution = TryGetProperty<float>("timeSync.targetResolution");
		_timeSyncTolerance = TryGetProperty<float>("timeSync.tolerance");
		_timeSyncPauseDuration = TryGetProperty<float>("timeSync.pauseDuration");
		_timeSyncPauseReqCount = TryGetProperty<int>("timeSync.pauseReqCount");
		_timeSyncFailReqCount = TryGetProperty<int>("timeSync.failReqCount");



		//GAME
		_countdownIsVisible = TryGetProperty<bool>("game.countdownIsVisible");
		// Read as long, so fractional text such as "1.5" fails conversion and yields 0.
		_cancelPopupDelay = TryGetProperty<long>("game.cancelPopupDelay");

		//STORE RATING
		_ratingCondition = TryGetProperty<int>("rating.condition");
        // Both rating thresholds become 0 when their keys are missing.
        _ratingConditionAfterUpgrade = TryGetProperty<int>("rating.condition.after.upgrade");

		//Force login on version update
		_forceLoginOnAppUpdate = TryGetProperty<bool>("app.forceLoginOnVersionUpdate");

		//Help Gift Friends
		_guiCdPopupHelpGiftFriend = TryGetProperty<int>("gui.popup.helpGiftFriend.cooldown");

        //Ask Gift Friends
        _guiCdPopupAskGiftFriend = TryGetProperty<int>("gui.popup.askGiftFriend.cooldown");

        //POPUP WARNING GUEST ACCOUNT
		_guiPopupWarningGuestAccountFirst = TryGetProperty<int>("gui.popup.warningGuestAccount.First", _guiPopupWarningGuestAccountFirst);
		// Both guest-account values start at -1 and keep it when their keys are absent.
		_guiPopupWarningGuestAccountStep = TryGetProperty<int>("gui.popup.warningGuestAccount.Step", _guiPopupWarningGuestAccountStep);

		//GUI
		_contextualItemStep1 = TryGetProperty<int>("contextualItem.Step1");
		// The contextual item steps have no fallback and become 0 when missing.
		_contextualItemStep2 = TryGetProperty<int>("contextualItem.Step2");
		_contextualItemStep3 = TryGetProperty<int>("contextualItem.Step3");





		_limForFirstWordPopup = TryGetProperty<int>("limit.FirstWord.Popup");
		// Unlike limit.FirstWord.Popup just above, this value keeps its initializer of 3 when the
		// key is absent.
		_limForVortexFirstWordPopup = TryGetProperty<int>("limit.Vortex.FirstWord.Popup", _limForVortexFirstWordPopup);
		// Read as long; a missing key gives 0.
		_timeLeftLimitWithFriend = TryGetProperty<long>("limit.TimeLeft.Draw");


		//BLOG
		_dictUrlsBlog = new Dictionary<string, string>();
        // Same per-locale pattern as the fan-page dictionary, using the blog2 keys.
        _dictUrlsBlog.Add("en_US", TryGetProperty<string>("url.blog2.en_US"));
		_dictUrlsBlog.Add("en_UK", TryGetProperty<string>("url.blog2.en_UK"));
		_dictUrlsBlog.Add("fr_FR", TryGetProperty<string>("url.blog2.fr_FR"));
		_dictUrlsBlog.Add("it_IT", TryGetProperty<string>("url.blog2.it_IT"));
		_dictUrlsBlog.Add("es_ES", TryGetProperty<string>("url.blog2.es_ES"));
		_dictUrlsBlog.Add("de_DE", TryGetProperty<string>("url.blog2.de_DE"));
		_dictUrlsBlog.Add("pt_BR", TryGetProperty<string>("url.blog2.pt_BR"));
		
		//HTTPMANAGER
		_maxConnectionPerServer = TryGetProperty<byte>("besthttp.maxConnectionPerServer", _maxConnectionPerServer);
		_keepAliveDefaultValue = TryGetProperty<bool>("besthttp.keepAliveDefaultValue", _keepAliveDefaultValue);
		_isCachingDisabled = TryGetProperty<bool>("besthttp.isCachingDisabled", _isCachingDisabled);
		_maxConnectionIdleTime = TryGetProperty<double>("besthttp.maxConnectionIdleTime", _maxConnectionIdleTime);
		_isCookiesEnabled = TryGetProperty<bool>("besthttp.isCookiesEnabled", _isCookiesEnabled);
		_cookieJarSize = TryGetProperty<uint>("besthttp.cookieJarSize", _cookieJarSize);
		_enablePrivateBrowsing = TryGetProperty<bool>("besthttp.enablePrivateBrowsing", _enablePrivateBrowsing);
		_connectTimeout = TryGetProperty<double>("besthttp.connectTimeout", _connectTimeout);
        _requestTimeout = TryGetProperty<double>("besthttp.requestTimeout", _requestTimeout);
        
        //NETWORKSERVICES
		_defaultRetryMinValue = TryGetProperty<float>("retry.min", _defaultRetryMinValue);
		// Keeps the initial bounds of 10 and 30 when the keys are missing.
		_defaultRetryMaxValue = TryGetProperty<float>("retry.max", _defaultRetryMaxValue);
		_playerInventoryRefreshTimeNotif = TryGetProperty<double>("inventory.refresh.rate.notif", _playerInventoryRefreshTimeNotif);
		_playerInventoryRefreshTimeNoNotif = TryGetProperty<double>("inventory.refresh.rate.noNotif", _playerInventoryRefreshTimeNoNotif);
		// The games.refresh.rate.notif key feeds the field exposed as PlayerGamesRefreshTimeNotif.
		_playerGamesRefreshTime = TryGetProperty<double>("games.refresh.rate.notif", _playerGamesRefreshTime);
		_playerGamesRefreshTimeNoNotif = TryGetProperty<double>("games.refresh.rate.noNotif", _playerGamesRefreshTimeNoNotif);
		_playerStatsRefreshTime = TryGetProperty<double>("stats.refresh.rate", _playerStatsRefreshTime);
		_playerFriendsStatsRefreshTime = TryGetProperty<double>("friendsStats.refresh.rate", _playerFriendsStatsRefreshTime);
		_leagueRefreshTime = TryGetProperty<double>("league.refreshtime", _leagueRefreshTime);
		_leagueHistoryRefreshTime = TryGetProperty<double>("leaguehistoric.refreshtime", _leagueHistoryRefreshTime);
		_hallOfFameRefreshTime = TryGetProperty<double>("hallOfFame.refreshtime", _hallOfFameRefreshTime);
		_playerGiftsRefreshTime = TryGetProperty<double>("gifts.refresh.rate", _playerGiftsRefreshTime);
		_acceptingGiftBufferTime = TryGetProperty<double>("gifts.acceptBuffer.rate", _acceptingGiftBufferTime);

        // SOCIAL NETWORKS
        _dictScreenNamesTwitter = new Dictionary<string, string>();
        // Screen names carry literal per-locale fallbacks, so a missing key still stores a name
        // rather than null.
        _dictScreenNamesTwitter.Add("en_US", TryGetProperty<string>("twitter.name.en_US", "WordoxGame"));
        _dictScreenNamesTwitter.Add("en_UK", TryGetProperty<string>("twitter.name.en_UK", "WordoxGame"));
        _dictScreenNamesTwitter.Add("fr_FR", TryGetProperty<string>("twitter.name.fr_FR", "WordoxFR"));
        _dictScreenNamesTwitter.Add("it_IT", TryGetProperty<string>("twitter.name.it_IT", "WordoxIT"));
        _dictScreenNamesTwitter.Add("es_ES", TryGetProperty<string>("twitter.name.es_ES", "WordoxES"));
        _dictScreenNamesTwitter.Add("de_DE", TryGetProperty<string>("twitter.name.de_DE", "WordoxDE"));
        _dictScreenNamesTwitter.Add("pt_BR", TryGetProperty<string>("twitter.name.pt_BR", "WordoxPT"));

		//SHOP
        _specialShopCooldown = TryGetProperty<double>("shop.special.cooldown", _specialShopCooldown);
        // A discount given as a fraction such as "25.5" fails int conversion and keeps the current
        // value (initially 25).
        _specialShopDiscount = TryGetProperty<int>("shop.special.discount", _specialShopDiscount);
		_specialShopJokersTesting = TryGetProperty<float>("shop.special.abtesting.jokers", _specialShopJokersTesting);
		_specialShopCoinsTesting = TryGetProperty<float>("shop.special.abtesting.coins", _specialShopCoinsTesting);
		_shopExpireDuration = TryGetProperty<float>("shop.expiration.duration", _shopExpireDuration);

		//HELPSHIFT
		_helpshiftFaqConfig = DeserializeJSON("helpshift.faq.config");
        _helpshiftConfig = DeserializeJSON2("helpshift.config");
	    // The two section ids are kept as strings and keep "25" and "358" when their keys are
	    // absent.
	    _helpshiftDictionnaySection = TryGetProperty<string>("helpshift.faq.dictionnary", _helpshiftDictionnaySection);
		_helpshiftHOFSection = TryGetProperty<string>("helpshift.faq.hof", _helpshiftHOFSection);

		//FREE REWARDS
		_videoFreeRewards = TryGetProperty<float>("unityads.abtesting", _videoFreeRewards);
		_timeRefreshAds = TryGetProperty<double>("unityads.retrytime", _timeRefreshAds);

		//DailyBonusPopup
        _timeRefreshDailyBonus = TryGetProperty<double>("dailyBonus.retryTime", _timeRefreshDailyBonus);

		// These flags and refresh times start from their initializers and keep them when their
		// keys are missing.
		_replayKitActive = TryGetProperty<bool>("ReplayKit", _replayKitActive);
		_blackList = TryGetProperty<bool>("blacklist", _blackList);
		_timeRefreshHelpFriends = TryGetProperty<double>("refreshHelpFriendsList", _timeRefreshHelpFriends);
		_timeRefreshAskFriendsHelp = TryGetProperty<double>("refreshAskFriendsHelpList", _timeRefreshAskFriendsHelp);

        //Parse
        _parseCooldown = TryGetProperty<float>("parse.cooldown", _parseCooldown);
		
        _IncentiveAdAvailable = TryGetProperty<bool>("incentiveAdAvailable", _IncentiveAdAvailable);

		//USE ASSET BUNDLE
		_useAssetBundle = TryGetProperty<bool>("Skin.League.Use.RemoteBundle", _useAssetBundle);
		// The remote and local bundle flags are read independently and both start true.
		_useLocalAssetBundle = TryGetProperty<bool>("Skin.League.Use.LocalBundle", _useLocalAssetBundle);

		//CHAT HISTORIC
		_chatHistoric = TryGetProperty<bool>("chathistoric", _chatHistoric);

		//Elo Max Level
		int maxLevelServer = TryGetProperty<int>("Elo.MaxLevel.Server", _maxLevel);
		// The server can only lower the level cap, never raise it. With the initializer 9, a
		// server value of 7 gives 7 and 12 leaves 9. Because _maxLevel is also the fallback and
		// keeps the lowered value, a later load in the same run cannot raise it back.
		if (maxLevelServer < _maxLevel) {
			_maxLevel = maxLevelServer;
		}

		//League Pool MAX PLAYERS
		_leaguesPoolMaxNumber = TryGetProperty<int>("League.Pool.MaxPlayer", _leaguesPoolMaxNumber);


		//REWARDS GAME INVITATION
		_facebookGameInvitationRewardCoins = TryGetProperty<int>("reward.gameInvitation.coins", _facebookGameInvitationRewardCoins);
		// Invitation rewards start at 0 and keep their current values when their keys are missing.
		_facebookGameInvitationRewardJokers = TryGetProperty<int>("reward.gameInvitation.jokers", _facebookGameInvitationRewardJokers);


		//Friends Suggestion
		_gameSuggestionsRefreshDelay = TryGetProperty<long>("gamesuggestions.refreshdelayInSecs", _gameSuggestionsRefreshDelay);
		// The refresh delay is read as a whole number of seconds (long); the per-source limits
		// keep their initializers of 20 and 15 when absent.
		_gameSuggestionsMaxSuggestionsByDelay = TryGetProperty<int>("gamesuggestions.maxsuggestionsbydelay", _gameSuggestionsMaxSuggestionsByDelay);
		_facebookSuggestionsMaxSuggestionsByDelay = TryGetProperty<int>("gamesuggestions.maxfacebooksuggestionsbydelay", _facebookSuggestionsMaxSuggestionsByDelay);
		_favoritesSuggestionsMaxSuggestionsByDelay = TryGetProperty<int>("gamesuggestions.maxfavoritesuggestionsbydelay", _favoritesSuggestionsMaxSuggestionsByDelay);
		_lastsSuggestionsMaxSuggestionsByDelay = TryGetProperty<int>("gamesuggestions.maxlastsuggestionsbydelay", _lastsSuggestionsMaxSuggestionsByDelay);
		_invitableFriendsRefreshDelayInSeconds = TryGetProperty<double>("invitablefriends.refreshdelay", _invitableFriendsRefreshDelayInSeconds);

		//Remote AI Games
		_remoteAiGamesRefreshDelayInSeconds = TryGetProperty<int>("games.remoteai.refreshdelay", _remoteAiGamesRefreshDelayInSeconds);

		//AD NETWORK
		_urlCrazy8IOS = TryGetProperty<string>("url.crazy8.ios");
		// The external game URLs have no fallback and are null when their keys are missing.
		_urlCrazy8Android = TryGetProperty<string>("url.crazy8.android");

		_urlBeloteIOS = TryGetProperty<string>("url.belote.ios");
		_urlBeloteAndroid = TryGetProperty<string>("url.belote.android");
    }

	/// <summary>
	/// Reads a JSON object from one property and returns its top-level entries, with each value
	/// turned into a string via ToString. The default "{}" gives an empty dictionary when the key
	/// is missing. The stored text must parse to a JSON object, or helpshiftDict is null and the
	/// loop throws; a JSON null value would likewise throw at ToString.
	/// </summary>
	private Dictionary<string, string> DeserializeJSON(string key, string defaultValue = "{}")
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string helpshiftKHM = TryGetProperty<string>(key, defaultValue);
		// The as cast yields null for any result that is not a Dictionary<string, object>, such as
		// a JSON array or scalar.
		Dictionary<string, object> helpshiftDict = Json.Deserialize(helpshiftKHM) as Dictionary<string, object>;

		foreach (var item in helpshiftDict)
		{
			// Nested objects and arrays become their ToString text here, which does not rebuild
			// the original JSON.
			dict.Add(item.Key, item.Value.ToString());
		}

		return dict;
	}

    /// <summary>
    /// Same lookup and parsing as DeserializeJSON but copies values as deserialized, so nested
    /// objects stay dictionaries and arrays stay lists; the same JSON-object precondition applies.
    /// </summary>
    private Dictionary<string, object> DeserializeJSON2(string key, string defaultValue = "{}")
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        string helpshiftKHM = TryGetProperty<string>(key, defaultValue);
        Dictionary<string, object> helpshiftDict = Json.Deserialize(helpshiftKHM) as Dictionary<string, object>;

        foreach (var item in helpshiftDict)
        {
            dict.Add(item.Key, item.Value);
        }


        return dict;
    }

	/// <summary>
	/// Taken from the DTO on each parse; null before the first success.
	/// </summary>
	private string _version;
	public string Version { get { return _version; } }
	
	private LogType _loggingLevel;
	/// <summary>
	/// Set only by the logging.level switch in ParseDto.
	/// </summary>
	public LogType LoggingLevel { get { return _loggingLevel; } }

	private float _netTimeoutSeconds;
	public float NetworkTimeout { get { return _netTimeoutSeconds; } }

	private float _netMaxAppPauseDurationBeforeFlush;
	public float NetworkMaxAppPauseDurationBeforeFlush { get { return _netMaxAppPauseDurationBeforeFlush; } }
	
	private float _playerStartAppPauseDuration;
	public float PlayerStartAppPauseDuration { get { return _playerStartAppPauseDuration; } }
	
	private string[] _serverBaseUrls;
	/// <summary>
	/// Null until the first successful parse; afterwards it holds at least the entries from
	/// GAME_SERVER_URL and the server list.
	/// </summary>
	public string[] NetworkServerBaseUrls { get { return _serverBaseUrls; } }

	private float _storeTimeoutSeconds;
	public float NetworkStoreTimeout { get { return _storeTimeoutSeconds; } }

    private string _facebookAppId;
	public string FacebookAppId { get { return _facebookAppId; } }
    /// <summary>
    /// 200 stays in force unless the server sends a valid int.
    /// </summary>
    private int _facebookInvitableLimit = 200;
    public int FacebookInvitableLimit { get { return _facebookInvitableLimit; } }    
    private int _facebookWelcomeCoins;
	public int FacebookWelcomeCoins { get { return _facebookWelcomeCoins; } }
    
    private Dictionary<string, string> _dictUrlsFanPageFacebook;
    /// <summary>
    /// Indexed by the user's current locale. The lookup throws KeyNotFoundException for any locale
    /// outside the seven keys added in ParseDto, and NullReferenceException before the first parse.
    /// </summary>
    public string UrlsFanPageFacebook { get { return _dictUrlsFanPageFacebook[AppContext.instance.userSettings.locale]; } }

    private bool _cacheImagesEnabled = true;
    public bool WWWCacheImagesEnabled { get { return _cacheImagesEnabled; } }

	private int _cacheImagesSimultaneousCount;
	public int WWWMaxSimultaneousPictureDownloadCount { get { return _cacheImagesSimultaneousCount; } }
    
    private int _cacheImagesSizeBytes = 640000;
    /// <summary>
    /// Stored as int but exposed as long; the cast only widens.
    /// </summary>
    public long WWWCacheSizeMax { get { return _cacheImagesSizeBytes; } }
	
	private bool _debugToolsEnabled;
	/// <summary>
	/// True only when both the server flag and the compiled ConfigManager.DEBUG_ENABLED are true.
	/// </summary>
	public bool DebugToolsEnabled { get { return _debugToolsEnabled && ConfigManager.DEBUG_ENABLED; } }
	
	private bool _debugShowFramerateEnabled;
	public bool DisplayFPSEnabled { get { return _debugShowFramerateEnabled; } }
	
	private int _debugMaxDumpSizeKB;
	public int DebugMaxDumpSizeKB { get { return _debugMaxDumpSizeKB; } }

	private bool _debugNetRequestsLog;
	/// <summary>
	/// Set at Init from PlayerPrefs and again from the server in ParseDto.
	/// </summary>
	public bool debugNetRequestsLog { get { return _debugNetRequestsLog; } }
	
	private string _timeSyncUrl;
	public string TimeSyncUrl { get { return _timeSyncUrl; } }
	
	private float _timeSyncTryInterval;
	public float TimeSyncTryInterval { get { return _timeSyncTryInterval; } }

	private float _timeSyncTargetResolution;
	public float TimeSyncTargetResolution { get { return _timeSyncTargetResolution; } }
	
	private float _timeSyncTolerance;
	public float TimeSyncTolerance { get { return _timeSyncTolerance; } }
	
	private float _timeSyncPauseDuration;
	public float TimeSyncPauseDuration { get { return _timeSyncPauseDuration; } }
	
	private int _timeSyncPauseReqCount;
	public int TimeSyncPauseReqCount { get { return _timeSyncPauseReqCount; } }
	
	private int _timeSyncFailReqCount;
	public int TimeSyncFailReqCount { get { return _timeSyncFailReqCount; } }

	private float _defaultRetryMinValue = 10;
	public float defaultRetryMinValue { get { return _defaultRetryMinValue; } }

	private float _defaultRetryMaxValue = 30;
	public float defaultRetryMaxValue { get { return _defaultRetryMaxValue; } }

	private bool _countdownIsVisible;
	public bool CountdownIsVisible { get { return _countdownIsVisible; } }

	private long _cancelPopupDelay;
	public long CancelPopupDelay { get { return _cancelPopupDelay; } }

	private int _ratingCondition;
	public int RatingCondition { get { return _ratingCondition; } }

	private int _ratingConditionAfterUpgrade;
	public int RatingConditionAfterUpgrade { get { return _ratingConditionAfterUpgrade; } }

	private bool _forceLoginOnAppUpdate;
	public bool ForceLoginOnAppUpdate { get { return _forceLoginOnAppUpdate; } }

	private int _guiCdPopupHelpGiftFriend;
	public int GuiCdPopupHelpGiftFriend { get { return _guiCdPopupHelpGiftFriend; } }

    private int _guiCdPopupAskGiftFriend;
    public int GuiCdPopupAskGiftFriend { get { return _guiCdPopupAskGiftFriend; } }

	/// <summary>
	/// -1 is kept unless the server supplies a valid int.
	/// </summary>
	private int _guiPopupWarningGuestAccountFirst = -1;
	public int GuiPopupWarningGuestAccountFirst { get { return _guiPopupWarningGuestAccountFirst; } }

	private int _guiPopupWarningGuestAccountStep = -1;
	public int GuiPopupWarningGuestAccountStep { get { return _guiPopupWarningGuestAccountStep; } }

	private int _contextualItemStep1;
	public int ContextualItemStep1 { get { return _contextualItemStep1; } }
	private int _contextualItemStep2;
	public int ContextualItemStep2 { get { return _contextualItemStep2; } }
	private int _contextualItemStep3;
	public int ContextualItemStep3 { get { return _contextualItemStep3; } }

	private int _limForFirstWordPopup;
	public int LimForFirstWordPopup { get { return _limForFirstWordPopup; } }

	private int _limForVortexFirstWordPopup = 3;
	public int LimForVortexFirstWordPopup { get { return _limForVortexFirstWordPopup; } }

	private long _timeLeftLimitWithFriend;
	public long timeLeftLimitWithFriend { get { return _timeLeftLimitWithFriend; } }

    private Dictionary<string, string> _dictUrlsBlog;
    /// <summary>
    /// Same locale lookup rules as UrlsFanPageFacebook.
    /// </summary>
    public string urlBlog { get { return _dictUrlsBlog[AppContext.instance.userSettings.locale]; } }

	private byte _maxConnectionPerServer = 2;
	public byte MaxConnectionPerServer { get { return _maxConnectionPerServer; } }

	private bool _keepAliveDefaultValue = true;
	public bool KeepAliveDefaultValue { get { return _keepAliveDefaultValue; } }

	private bool _isCachingDisabled;
	public bool IsCachingDisabled { get { return _isCachingDisabled; } }

	private double _maxConnectionIdleTime = 120;
	public double MaxConnectionIdleTime { get { return _maxConnectionIdleTime; } }  

	private bool _isCookiesEnabled = true;
	public bool IsCookiesEnabled { get { return _isCookiesEnabled; } }

	private uint _cookieJarSize = 1048576;
	public uint CookieJarSize { get { return _cookieJarSize; } }  

	private bool _enablePrivateBrowsing;
	public bool EnablePrivateBrowsing { get { return _enablePrivateBrowsing; } } 

	private double _connectTimeout = 30;   
	public double ConnectTimeout { get { return _connectTimeout; } }
	
    private double _requestTimeout = 60;
    public double RequestTimeout { get { return _requestTimeout; } }
	
    private double _playerInventoryRefreshTimeNotif = 120;
    public double PlayerInventoryRefreshTimeNotif { get { return _playerInventoryRefreshTimeNotif; } }
    
    private double _playerInventoryRefreshTimeNoNotif = 30;
    public double PlayerInventoryRefreshTimeNoNotif { get { return _playerInventoryRefreshTimeNoNotif; } }
    
    private double _playerGamesRefreshTime = 120;
    public double PlayerGamesRefreshTimeNotif { get { return _playerGamesRefreshTime; } }
    
    private double _playerGamesRefreshTimeNoNotif = 30;
    public double PlayerGamesRefreshTimeNoNotif { get { return _playerGamesRefreshTimeNoNotif; } }
    
    private double _playerStatsRefreshTime = 600;
    public double PlayerStatsRefreshTime { get { return _playerStatsRefreshTime; } }
    
    private double _playerFriendsStatsRefreshTime = 600;
    public double PlayerFriendsStatsRefreshTime { get { return _playerFriendsStatsRefreshTime; } }
	
	private double _acceptingGiftBufferTime = 2;
	public double AcceptingGiftBufferTime { get { return _acceptingGiftBufferTime; } }
	
	private double _playerGiftsRefreshTime = 120;
    public double PlayerGiftsRefreshTime { get { return _playerGiftsRefreshTime; } }
	
	private double _leagueRefreshTime = 120;
	public double LeagueRefreshTime { get { return _leagueRefreshTime; } }
	
	private double _leagueHistoryRefreshTime = 120;
	public double LeagueHistoryRefreshTime { get { return _leagueHistoryRefreshTime; } }
	
	private double _hallOfFameRefreshTime = 86400;
	public double HallOfFameRefreshTime { get { return _hallOfFameRefreshTime; } }
    
    private Dictionary<string, string> _dictScreenNamesTwitter;
    /// <summary>
    /// Same locale lookup rules, but missing keys store the literal fallbacks from ParseDto instead
    /// of null.
    /// </summary>
    public string screenNameTwitter { get { return _dictScreenNamesTwitter[AppContext.instance.userSettings.locale]; } }

    /// <summary>
    /// 24 * 60 * 60 = 86400.
    /// </summary>
    private double _specialShopCooldown = 24 * 60 * 60;
    public double specialShopCooldown { get { return _specialShopCooldown; } }

    private int _specialShopDiscount = 25;
    public int specialShopDiscount { get { return _specialShopDiscount; } }

	private float _specialShopJokersTesting = 0.5f;
	public float specialShopJokersTesting { get { return _specialShopJokersTesting; } }

	private float _specialShopCoinsTesting = 0.5f;
	public float specialShopCoinsTesting { get { return _specialShopCoinsTesting; } }

	private float _shopExpireDuration = 120;
	public float ShopExpireDuration { get { return _shopExpireDuration; } }

    private Dictionary<string, object> _helpshiftConfig;
    public Dictionary<string, object> HelpshiftConfig { get { return _helpshiftConfig; } }

	private Dictionary<string, string> _helpshiftFaqConfig;
	public Dictionary<string, string> HelpshiftFaqConfig { get { return _helpshiftFaqConfig; } }

	private string _helpshiftDictionnaySection = "25";
	public string HelpshiftDictionnaySection { get { return _helpshiftDictionnaySection; } }

	private string _helpshiftHOFSection = "358";
	public string HelpshiftHOFSection { get { return _helpshiftHOFSection; } }

	private bool _chatHistoric = false;
	public bool ChatHistoric { get { return _chatHistoric; } }

	private float _videoFreeRewards = 1;
	public float videoFreeRewards { get { return _videoFreeRewards; } }

	/// <summary>
	/// 12 * 60 * 60 = 43200.
	/// </summary>
	private double _timeRefreshAds = 12 * 60 * 60;
	public double timeRefreshAds { get { return _timeRefreshAds; } }

    private double _timeRefreshDailyBonus = 60;
    public double TimeRefreshDailyBonus { get { return _timeRefreshDailyBonus; } }

	private bool _replayKitActive = true;
	public bool ReplayKitActive { get { return _replayKitActive; } }

	private bool _blackList = true;
	public bool BlackList { get { return _blackList; } }

	private double _timeRefreshHelpFriends = 1 * 60;
	public double TimeRefreshHelpFriends { get { return _timeRefreshHelpFriends; } }

	private double _timeRefreshAskFriendsHelp = 1 * 60;
	public double TimeRefreshAskFriendsHelp { get { return _timeRefreshAskFriendsHelp; } }

	private string _adjustInviteIosToken = string.Empty;
	public string AdjustInviteIosToken { get { return _adjustInviteIosToken; } }

	private string _adjustInviteAndroidToken = string.Empty;
	public string AdjustInviteAndroidToken { get { return _adjustInviteAndroidToken; } }

	private bool _useAssetBundle = true;
	public bool UseAssetBunble { get { return _useAssetBundle; } }

	private bool _useLocalAssetBundle = true;
	public bool UseLocalAssetBundle { get { return _useLocalAssetBundle; } }

	/// <summary>
	/// Starting cap and the ceiling for any server value, since ParseDto only ever lowers it.
	/// </summary>
	private int _maxLevel = 9;
	public int MaxLevel { get { return _maxLevel; } }

	private int _leaguesPoolMaxNumber = 50;
	public int LeaguesPoolMaxNumber { get { return _leaguesPoolMaxNumber; } }
    
    private bool _IncentiveAdAvailable;
    public bool IncentiveAdAvailable { get { return _IncentiveAdAvailable; } }

	private int _facebookGameInvitationRewardCoins = 0;
	public int FacebookGameInvitationRewardCoins { get { return _facebookGameInvitationRewardCoins; } }

	private int _facebookGameInvitationRewardJokers = 0;
	public int FacebookGameInvitationRewardJokers { get { return _facebookGameInvitationRewardJokers; } }

	private float _parseCooldown = 20;
	public float ParseCooldown { get { return _parseCooldown; } }

	/// <summary>
	/// new TimeSpan(0, 0, 10).Seconds takes the seconds component, which is 10. The field holds
	/// plain seconds, and the property rebuilds a TimeSpan from them.
	/// </summary>
	private long _gameSuggestionsRefreshDelay = new TimeSpan(0, 0, seconds: 10).Seconds;
	public TimeSpan GameSuggestionsRefreshDelay { get { return TimeSpan.FromSeconds(_gameSuggestionsRefreshDelay); } }

	private int _gameSuggestionsMaxSuggestionsByDelay = 20;
	public int GameSuggestionsMaxSuggestionsByDelay { get { return _gameSuggestionsMaxSuggestionsByDelay; } }

	private int _facebookSuggestionsMaxSuggestionsByDelay = 15;
	public int FacebookSuggestionsMaxSuggestionsByDelay { get { return _facebookSuggestionsMaxSuggestionsByDelay; } }

	private int _lastsSuggestionsMaxSuggestionsByDelay = 15;
	public int LastsSuggestionsMaxSuggestionsByDelay { get { return _lastsSuggestionsMaxSuggestionsByDelay; } }

	private int _favoritesSuggestionsMaxSuggestionsByDelay = 15;
	public int FavoriteSuggestionsMaxSuggestionsByDelay { get { return _favoritesSuggestionsMaxSuggestionsByDelay; } }

	/// <summary>
	/// 2 * 60 = 120.
	/// </summary>
	private double _invitableFriendsRefreshDelayInSeconds = 2 * 60;
	public double InvitableFriendsRefreshDelayInSeconds { get { return _invitableFriendsRefreshDelayInSeconds; } }

	private int _remoteAiGamesRefreshDelayInSeconds = 5;
	public int RemoteAiGamesRefreshDelayInSeconds { get { return _remoteAiGamesRefreshDelayInSeconds; } }

	/// <summary>
	/// Built-in JSON fallback for advert.config. AdsConfig returns it as raw text, and a valid
	/// server value replaces it wholesale; this class never parses it.
	/// </summary>
	private string _adsConfig = @"
{
	""retain"": 60.0,
	""cooldown"": 4.0,
	""minGames"": 5,
	""frequency"": 1,
	""useFloor"": 1,
	""ios"":
	{
		""betAndWin"":
		{
			""wifi"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/IOS_WIFI_UNIT_ID"",
					""eventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_Wifi_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/IOS_WIFI_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_Wifi_FloorPrices""
				}
			},
			""carrier"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/IOS_CARRIER_UNIT_ID"",
					""eventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_3G_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/IOS_CARRIER_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_3G_FloorPrices""
				}
			}
		},
		""remoteAiDefined"": true,
		""remoteAi"":
		{
			""wifi"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/IOS_WIFI_UNIT_ID"",
					""eventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_Wifi_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/IOS_WIFI_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_Wifi_FloorPrices"",
					""frequency"": 4
				}
			},
			""carrier"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/IOS_CARRIER_UNIT_ID"",
					""eventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_3G_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/IOS_CARRIER_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_iOS_Prod_Interstitials_PostGame_3G_FloorPrices"",
					""frequency"": 4
				}
			}
		}
	},
	""android"":
	{
		""betAndWin"":
		{
			""wifi"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_WIFI_UNIT_ID"",
					""eventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_Wifi_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_WIFI_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_Wifi_FloorPrices""
				}
			},
			""carrier"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_CARRIER_UNIT_ID"",
					""eventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_3G_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_CARRIER_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_3G_FloorPrices""
				}
			}
		},
		""remoteAiDefined"": true,
		""remoteAi"":
		{
			""wifi"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_WIFI_UNIT_ID"",
					""eventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_Wifi_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_WIFI_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_Wifi_FloorPrices"",
					""frequency"": 4
				}
			},
			""carrier"":
			{
				""def"":
				{
					""unit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_CARRIER_UNIT_ID"",
					""eventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_3G_AllPrices"",
					""floorUnit"": ""ca-app-pub-PUBLISHER_ID/ANDROID_CARRIER_FLOOR_UNIT_ID"",
					""floorEventId"": ""Wordox_Admob_Android_Prod_Interstitials_PostGame_3G_FloorPrices"",
					""frequency"": 4
				}
			}
		}
	}
}";
	/// <summary>
	/// Returns unparsed text, so each consumer must parse the JSON itself.
	/// </summary>
	public string AdsConfig { get { return _adsConfig; } }
	
	private bool _advertNativeEnabled = true;
	public bool AdsNativeEnabled { get { return _advertNativeEnabled; } }

	private int _minNbGamesForNativeAds = 4;
	public int MinNbGamesForNativeAds { get { return _minNbGamesForNativeAds; } }

	/// <summary>
	/// Initially 1; kept when advert.waitForOpening is missing or not a float.
	/// </summary>
	private float _waitForOpeningTime = 1;
	public float WaitForOpeningTime { get { return _waitForOpeningTime; } }

	private string _urlCrazy8IOS;
	public string UrlCrazy8IOS { get { return _urlCrazy8IOS; } }

	private string _urlCrazy8Android;
	public string UrlCrazy8Android { get { return _urlCrazy8Android; } }

	private string _urlBeloteIOS;
	public string UrlBeloteIOS { get { return _urlBeloteIOS; } }

	private string _urlBeloteAndroid;
	public string UrlBeloteAndroid { get { return _urlBeloteAndroid; } }

	private bool _allowAdOnEndOfGame = true;
	public bool AllowAdOnEndOfGame { get { return _allowAdOnEndOfGame; } }
}

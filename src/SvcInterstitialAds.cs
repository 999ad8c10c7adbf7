/*
 * Loads and shows interstitial ads from a primary unit and, when configured, a floor unit.
 * Settings are read from one JSON string and resolved by platform, game type, network and locale.
 * Enable must be called first, after Start has built the configs; it picks the config and requests
 * ads. Show or ShowWhenReady then displays one of them. Ad callbacks only append commands to
 * _commandBuffer, and Update drains that buffer in order, so all state changes happen in the frame
 * loop. When an ad closes, counters are reset, listeners are notified and the next ad is
 * requested.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using Facebook.Unity;
using wordox.utils.conditionUtils;
using wordox.model;

public class SvcInterstitialAds : SvcCanvasContainer<SvcInterstitialAds>
{
	/// <summary>
	/// retain is how many seconds a requested ad may be kept before it is dismissed as too old.
	/// cooldown is the delay before retrying after both units fail. frequency above 0 and at least
	/// minGames played are required to request anything. useFloor equal to 1 adds the floor unit.
	/// </summary>
	[Serializable]
	public struct Config
	{
		public float retain;
		public float cooldown;
		public int minGames;
		public string unit;
		public string floorUnit;
		public string eventId;
		public string floorEventId;
		public int frequency;
		public int useFloor;

		public override string ToString()
		{
			return String.Format("retain: {0}, cooldown: {1}, minGames: {2}, frequency: {3}, useFloor: {4}, unit: {5}, floorUnit: {6}, eventId:{7}, floorEventId:{8}",
			                     retain, cooldown, minGames, frequency, useFloor, unit, floorUnit, eventId, floorEventId);
		}

		/// <summary>
		/// Compares field by field; Enable uses it to tell whether switching game type actually
		/// changed the settings.
		/// </summary>
		public static bool operator == (Config c1, Config c2)
		{
			return c1.retain == c2.retain &&
			c1.cooldown == c2.cooldown &&
			c1.minGames == c2.minGames &&
			c1.unit == c2.unit &&
			c1.floorUnit == c2.floorUnit &&
			c1.frequency == c2.frequency &&
			c1.useFloor == c2.useFloor &&
			c1.eventId == c2.eventId &&
			c1.floorEventId == c2.floorEventId;
		}

		public static bool operator != (Config c1, Config c2)
		{
			return c1.retain != c2.retain ||
			c1.cooldown != c2.cooldown ||
			c1.minGames != c2.minGames ||
			c1.unit != c2.unit ||
			c1.floorUnit != c2.floorUnit ||
			c1.frequency != c2.frequency ||
			c1.useFloor != c2.useFloor ||
			c1.eventId != c2.eventId ||
			c1.floorEventId != c2.floorEventId;
		}
	}

	/// <summary>
	/// Key shared by showSpinner and hideSpinner, so both calls target the same spinner.
	/// </summary>
	const string waitForOpeningSpinner = "wfos";

	private enum AdsCommandType
	{
		Loaded,
		FailedToLoad,
		Opened,
		Closed,
		LeftApplication
	}

	/// <summary>
	/// A queued copy of an ad callback, handled later by CheckAdsCommands.
	/// </summary>
	private struct AdsCommand
	{
		public AdsCommandType type;
		public object sender;
		public EventArgs args;

		public AdsCommand(AdsCommandType type, object sender, EventArgs args)
		{
			this.type = type;
			this.sender = sender;
			this.args = args;
		}
	}

	/// <summary>
	/// Each locale slot is used only when its Defined flag is set; otherwise GetConfig falls back
	/// to def. Any locale not listed, en_US included, goes through the default branch. For example,
	/// "ja_JP" gets en_US if en_USDefined is set, else def.
	/// </summary>
	[Serializable]
	private struct PerLocaleConfig
	{
		public Config def;

		public bool fr_FRDefined;
		public Config fr_FR;

		public bool en_USDefined;
		public Config en_US;

		public bool en_UKDefined;
		public Config en_UK;

		public bool it_ITDefined;
		public Config it_IT;

		public bool es_ESDefined;
		public Config es_ES;

		public bool de_DEDefined;
		public Config de_DE;

		public bool pt_BRDefined;
		public Config pt_BR;

		/// <summary>
		/// Fills every slot with the same values before the JSON overwrite, so fields the JSON
		/// leaves out keep these defaults.
		/// </summary>
		public void SetDefault(Config defaultConfig)
		{
			def =
				fr_FR =
				en_US =
				en_UK =
				it_IT =
				es_ES =
				de_DE =
				pt_BR = defaultConfig;
		}

		public Config GetConfig()
		{
			Config ret = def;

			switch (AppContext.instance.userSettings.locale)
			{
				case "fr_FR":	if (fr_FRDefined) ret = fr_FR;		break;
				case "en_UK":	if (en_UKDefined) ret = en_UK;		break;
				case "it_IT":	if (it_ITDefined) ret = it_IT;		break;
				case "es_ES":	if (es_ESDefined) ret = es_ES;		break;
				case "de_DE":	if (de_DEDefined) ret = de_DE;		break;
				case "pt_BR":	if (pt_BRDefined) ret = pt_BR;		break;
				default: 		if (en_USDefined) ret = en_US;
					break;
			}

			return ret;
		}
	}

	[Serializable]
	private struct PerNetworkConfig
	{
		public PerLocaleConfig wifi;
		public PerLocaleConfig carrier;

		public void SetDefault(Config defaultConfig)
		{
			wifi.SetDefault(defaultConfig);
			carrier.SetDefault(defaultConfig);
		}

		/// <summary>
		/// The wifi settings apply only on a local area network; mobile data and no connection both
		/// use carrier.
		/// </summary>
		public PerLocaleConfig GetConfig()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? wifi : carrier;
		}

	}

	[Serializable]
	private struct PerGameTypeConfig
	{
		/// <summary>
		/// betAndWin is the fallback for every game type whose Defined flag is unset, and also for
		/// game types not listed in GetConfig.
		/// </summary>
		public PerNetworkConfig betAndWin;

		public PerNetworkConfig passAndPlay;
		public bool passAndPlayDefined;

		public PerNetworkConfig facebook;
		public bool facebookDefined;

		public PerNetworkConfig friendCode;
		public bool friendCodeDefined;

		public PerNetworkConfig remoteAi;
		public bool remoteAiDefined;

		public void SetDefault(Config defaultConfig)
		{
			passAndPlay.SetDefault(defaultConfig);
			facebook.SetDefault(defaultConfig);
			friendCode.SetDefault(defaultConfig);
			betAndWin.SetDefault(defaultConfig);
			remoteAi.SetDefault(defaultConfig);
		}

		public PerNetworkConfig GetConfig(GameType gameType)
		{
			PerNetworkConfig ret = betAndWin;

			switch (gameType)
			{
				case GameType.FACEBOOK:		if (facebookDefined) ret = facebook;	break;
				case GameType.FRIEND_CODE:	if (friendCodeDefined) ret = friendCode;	break;
				case GameType.PASS_AND_PLAY:	if (passAndPlayDefined) ret = passAndPlay;	break;
				case GameType.REMOTE_AI:	if (remoteAiDefined) ret = remoteAi;	break;
			}

			return ret;
		}
	}

	/// <summary>
	/// A class rather than a struct, so JsonUtility.FromJsonOverwrite in CreateConfigs fills this
	/// instance in place instead of a boxed copy.
	/// </summary>
	[Serializable]
	private class PerOsConfig
	{
		public PerGameTypeConfig ios;
		public PerGameTypeConfig android;

		public PerOsConfig(Config defaultConfig)
		{
			ios = new PerGameTypeConfig();
			android = new PerGameTypeConfig();
			SetDefault(defaultConfig);
		}

		public void SetDefault(Config defaultConfig)
		{
			ios.SetDefault(defaultConfig);
			android.SetDefault(defaultConfig);
		}

		/// <summary>
		/// Resolves in this order: operating system, game type, network, then locale. Empty string
		/// fields are then filled from the def of the same locale block, while numeric fields are
		/// taken as resolved. So a locale override with frequency 0 turns ads off even if def has a
		/// positive frequency.
		/// </summary>
		public Config GetConfig(GameType gameType)
		{
			// The ios branch is taken on iOS devices, and android otherwise.
			PerGameTypeConfig os = Application.platform == RuntimePlatform.IPhonePlayer ? ios : android;
			PerNetworkConfig network = os.GetConfig(gameType);
			PerLocaleConfig locale = network.GetConfig();
			Config resolved = locale.GetConfig();
			var ret = new Config
			{
				retain = resolved.retain,
				cooldown = resolved.cooldown,
				minGames = resolved.minGames,
				unit = string.IsNullOrEmpty(resolved.unit)?locale.def.unit:resolved.unit,
				floorUnit = string.IsNullOrEmpty(resolved.floorUnit)?locale.def.floorUnit:resolved.floorUnit,
				eventId = string.IsNullOrEmpty(resolved.eventId)?locale.def.eventId:resolved.eventId,
				floorEventId = string.IsNullOrEmpty(resolved.floorEventId)?locale.def.floorEventId:resolved.floorEventId,
				frequency = resolved.frequency,
				useFloor = resolved.useFloor,
			};

			return ret;
		}
	}

	/// <summary>
	/// The failed flags are set by the callbacks and read when a FailedToLoad command is processed,
	/// to know which unit failed.
	/// </summary>
	private InterstitialAd _interstitial = null;
	private bool _interstitialFailed = false;
	private InterstitialAd _floorInterstitial = null;
	private bool _floorInterstitialFailed = false;

	/// <summary>
	/// _showWhenLoaded makes a Loaded command call Show at once. _requestTime is the realtime of
	/// the last load request and is the basis for both the retain age and the timing events. _st3
	/// labels the source of the request in analytics events.
	/// </summary>
	private bool _showWhenLoaded = false;
	private float _requestTime = 0;
	private string _st3 = null;

	private bool _enabled = false;
	/// <summary>
	/// _showing stays true from a successful Show until the Closed command is processed. It blocks
	/// a second Show and the re-request on resume.
	/// </summary>
	private bool _showing = false;

	private readonly List<AdsCommand> _commandBuffer = new List<AdsCommand>();

	private PerOsConfig _configs {get; set;}
	/// <summary>
	/// Stays the default struct until Enable runs. With frequency 0 it makes isAdAvailable false,
	/// so nothing is requested.
	/// </summary>
	public Config currentConfig {get; private set;}

#region MonoBehaviour

	protected override string GetLogColor()
	{
		return "#0266C8FF";
	}

	/// <summary>
	/// Configs must exist before Enable calls _configs.GetConfig.
	/// </summary>
	public override void Start()
	{
		base.Start();
		CreateConfigs();
	}

#endregion

	/// <summary>
	/// When the settings change, the age check runs against the old retain before currentConfig is
	/// replaced. Request then loads new ads only if none remain.
	/// </summary>
	public void Enable(GameType gameType)
	{
		_enabled = true;
		var newConfig = _configs.GetConfig(gameType);
		if(newConfig != currentConfig) {
			CheckCurrentInterstitialIsExpired();
			currentConfig = newConfig;
		}
		Request("Start");
	}

	/// <summary>
	/// Only ads older than retain are freed here; younger ones stay loaded for a later Enable.
	/// </summary>
	public void Disable()
	{
		_enabled = false;

		if(_showWhenLoaded) {
			_showWhenLoaded = false;
			TimedAdsEvent("DisableBeforeLoaded");
		}

		CheckCurrentInterstitialIsExpired();
	}

	/// <summary>
	/// Starts with an empty handler, so it can be invoked without a null check.
	/// </summary>
	public event Action onIntertitialClosed = () => {};

#region update

	public override void Update()
	{
		CheckAdsCommands();
	}

	/// <summary>
	/// On resume, a request is made while enabled and not showing; Request itself keeps an ad that
	/// is still within retain. While disabled, only stale ads are freed.
	/// </summary>
	public override void OnApplicationPause(bool isPaused)
	{
		if(_enabled && !isPaused && !_showing)
			Request("Pause");

		if(_enabled == false) {
			CheckCurrentInterstitialIsExpired();
		}

	}

#endregion

	/// <summary>
	/// Returns true when there is no ad, or when the ad has outlived retain, in which case it is
	/// dismissed. Example: retain 1800, request at 100 s, now 2000 s: 1900 &gt; 1800, so it is
	/// dismissed and the method returns true.
	/// </summary>
	bool CheckCurrentInterstitialIsExpired()
	{
		if(_interstitial == null && _floorInterstitial == null) {
			return true;
		}

		float time = Time.realtimeSinceStartup;
		if(time - _requestTime > currentConfig.retain) {
			Dismiss("TooOld");
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns early when disabled or when isAdAvailable is false. A fresh ad is kept, and only its
	/// source label changes. Otherwise new ad objects are created, all callbacks are subscribed,
	/// and loading starts.
	/// </summary>
	void Request(string source, bool showImmediatly = false)
	{
		if(!_enabled) {
			return;
		}

		if(!isAdAvailable) {
			return;
		}

		float time = Time.realtimeSinceStartup;

		if(!CheckCurrentInterstitialIsExpired()) {
			// Do not reload if the timer is not finish
			_st3 = source;
			WordoxEvents.AdsEvents("ChangeSource", _st3);
			return;
		}

		_showWhenLoaded = showImmediatly;

		_interstitial = new InterstitialAd(currentConfig.unit);
		_interstitialFailed = false;
		// Called when an ad request has successfully loaded.
		_interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		_interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		_interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the ad is closed.
		_interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		_interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		// The extra key distinguishes the primary request from the floor_price one below.
		_interstitial.LoadAd(createAdRequest("inGameAfterValidFullscreen"));

		if(currentConfig.useFloor == 1) {
			_floorInterstitial = new InterstitialAd(currentConfig.floorUnit);
			_floorInterstitialFailed = false;
			// Called when an ad request has successfully loaded.
			_floorInterstitial.OnAdLoaded += HandleInterstitialLoaded;
			// Called when an ad request failed to load.
			_floorInterstitial.OnAdFailedToLoad += HandleFloorInterstitialFailedToLoad;
			// Called when an ad is shown.
			_floorInterstitial.OnAdOpening += HandleInterstitialOpened;
			// Called when the ad is closed.
			_floorInterstitial.OnAdClosed += HandleInterstitialClosed;
			// Called when the ad click caused the user to leave the application.
			_floorInterstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

			_floorInterstitial.LoadAd(createAdRequest("floor_price"));
		}

		// Set after both loads have started; the retain age and all TimedAdsEvent durations are
		// measured from here.
		_requestTime = Time.realtimeSinceStartup;
		_st3 = source;
		WordoxEvents.AdsEvents("Load", _st3);
	}

	/// <summary>
	/// Example: with minGames 3 and 2 games played, no ad is requested.
	/// </summary>
	private bool isAdAvailable{
		get{
			return AppContext.instance.isStopAdsEnabled == false && 
					currentConfig.frequency > 0 &&
					Svc<SvcPlayerStats>.Instance.nbTotalGames >= currentConfig.minGames;
		}
	}

	/// <summary>
	/// Each call with addPoint adds one point to the shared post-roll counter before checking it,
	/// even when it returns false. Showing also requires an ad object to exist, loaded or not.
	/// </summary>
	private bool CanDisplayAds(bool addPoint=true) {
		PostRollAdDisplayedConditionUtils postRollAdDisplayedCondition = PostRollAdDisplayedConditionUtils.getInstance();
		if(addPoint) {
			postRollAdDisplayedCondition.addOnePoint();
		}
		return postRollAdDisplayedCondition.checkIfConditionIsVerified() && (_interstitial != null || _floorInterstitial != null);
	}

	/// <summary>
	/// Sends the milliseconds since the request as a string. For example, 1.2346 s becomes "1235".
	/// </summary>
	private void TimedAdsEvent(string loaded)
	{
		WordoxEvents.AdsEvents(loaded, _st3, Mathf.RoundToInt((Time.realtimeSinceStartup - _requestTime) * 1000.0f).ToString());
	}

	/// <summary>
	/// Adds its single counter point here and calls Show(false), so the point is not counted twice.
	/// If nothing is loaded yet, _showWhenLoaded lets the next Loaded command show the ad.
	/// </summary>
	public void ShowWhenReady()
	{
		if(!CanDisplayAds()) return;

		_showWhenLoaded = true;

		if(_floorInterstitial != null && _floorInterstitial.IsLoaded()) {
			TimedAdsEvent("ReadyToShowFloorAfterLoaded");
		} else if(_interstitial != null && _interstitial.IsLoaded()) {
			TimedAdsEvent("ReadyToShowAfterLoaded");
		} else {
			TimedAdsEvent("ReadyToShowBeforeLoaded");
		}

		Show(false);
	}

	public void Dismiss()
	{
		if((_interstitial != null && _interstitial.IsLoaded()) ||
		   ( _floorInterstitial != null && _floorInterstitial.IsLoaded())
		) {
			Dismiss("CancelByUserAfterLoaded");
		}
		else {
			Dismiss("CancelByUserBeforeLoaded");
		}
	}

	public void Dismiss(string source)
	{
		TimedAdsEvent(source);
		Free();
	}

	/// <summary>
	/// Releases the raycast block, frees both ads and cancels any pending show. _showing is not
	/// changed here.
	/// </summary>
	private void Free()
	{
		BlockRaycaster(false);
		Free(ref _interstitial);
		Free(ref _floorInterstitial);
		_showWhenLoaded = false;
	}

	/// <summary>
	/// Both failure handlers are removed because either may be attached to this ad. Assigning null
	/// through ref clears the caller's field.
	/// </summary>
	private void Free(ref InterstitialAd iad)
	{
		if(iad != null) {
			iad.OnAdLoaded -= HandleInterstitialLoaded;
			iad.OnAdFailedToLoad -= HandleFloorInterstitialFailedToLoad;
			iad.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
			iad.OnAdOpening -= HandleInterstitialOpened;
			iad.OnAdClosed -= HandleInterstitialClosed;
			iad.OnAdLeavingApplication -= HandleInterstitialLeftApplication;

			iad.Destroy();
			iad = null;
		}
	}

	private AdRequest createAdRequest(string name)
	{
		return new AdRequest.Builder()
			.AddExtra(name, "true")
				.Build();
	}

#region wait for openning

	private Coroutine _waitForOpeningRountine;
	/// <summary>
	/// If no Opened command arrives within WaitForOpeningTime real seconds, a Closed command is
	/// queued. It is then handled like a real close: the counter is reset, the ads are freed, a new
	/// ad is requested and _showing is cleared.
	/// </summary>
	IEnumerator WaitForOpening()
	{
		yield return new WaitForSecondsRealtime(Svc<SvcConfigManager>.Instance.WaitForOpeningTime);
		_waitForOpeningRountine = null;
		_commandBuffer.Add(new AdsCommand(AdsCommandType.Closed, null, null));
		StopWaitForOpening();
	}

	/// <summary>
	/// Stops any earlier timeout first, so only one wait runs at a time.
	/// </summary>
	void StartWaitForOpening()
	{
		StopWaitForOpening();
		Svc<SvcSpinner>.Instance.showSpinner(SvcInterstitialAds.waitForOpeningSpinner, false, false);
		_waitForOpeningRountine = SvcInterstitialAds.coroutineLauncher.StartCoroutine(WaitForOpening());
	}

	void StopWaitForOpening()
	{
		Svc<SvcSpinner>.Instance.hideSpinner(SvcInterstitialAds.waitForOpeningSpinner, false, true);
		if(_waitForOpeningRountine != null) {
			SvcInterstitialAds.coroutineLauncher.StopCoroutine(_waitForOpeningRountine);
			_waitForOpeningRountine = null;
		}
	}

#endregion

	/// <summary>
	/// Prefers the floor ad when it is loaded and frees the other ad. Returns false when neither ad
	/// is loaded. The counter check runs before the _showing test, so a repeated call still adds a
	/// point.
	/// </summary>
	public bool Show(bool addPoint = true)
	{
		if(!CanDisplayAds(addPoint)) {
			return false;
		}

		if(_showing) {
			Debug.LogWarning("Cannot call Show twice");
			return _showing;
		}

		if(_floorInterstitial != null && _floorInterstitial.IsLoaded()) {
			TimedAdsEvent("ShowFloor");
			_showing = true;
			StartWaitForOpening();
			WordoxEvents.Advertising(currentConfig.floorEventId);
			_floorInterstitial.Show();
			Free(ref _interstitial);
		}
		else if(_interstitial != null && _interstitial.IsLoaded()) {
			TimedAdsEvent("Show");
			_showing = true;
			StartWaitForOpening();
			WordoxEvents.Advertising(currentConfig.eventId);
			_interstitial.Show();
			Free(ref _floorInterstitial);
		}

		return _showing;
	}

	/// <summary>
	/// Parses the same JSON twice: first as a flat Config spread into every slot as defaults, then
	/// as the nested structure that overrides chosen slots. For example, a top-level "retain"
	/// becomes the default, while an "ios" object overrides the iOS branch.
	/// </summary>
	void CreateConfigs()
	{
		var adsConfig = Svc<SvcConfigManager>.Instance.AdsConfig;
		var config = JsonUtility.FromJson<Config>(adsConfig);
		_configs = new PerOsConfig(config);
		JsonUtility.FromJsonOverwrite(adsConfig, _configs);
	}

	/// <summary>
	/// Waits in scaled game time, unlike WaitForOpening, which uses real time.
	/// </summary>
	IEnumerator ReRequestDueToFail()
	{
		yield return new WaitForSeconds(currentConfig.cooldown);
		Request("Fail");
	}

	void CheckAdsCommands()
	{
		// Commands are processed first in, first out, and any command added while the loop runs is
		// handled in the same pass.
		while(_commandBuffer.Count > 0) {
			var command = _commandBuffer[0];
			_commandBuffer.RemoveAt(0);
			switch(command.type) {
				case AdsCommandType.Loaded:
					TimedAdsEvent("Loaded");
					if(_showWhenLoaded) {
						Show(false);
					}
					break;
				// Each unit that failed is freed. The cooldown retry is scheduled only once both
				// failed flags are set.
				case AdsCommandType.FailedToLoad:
					if(_floorInterstitialFailed) {
						Free(ref _floorInterstitial);
					}
					if(_interstitialFailed) {
						Free(ref _interstitial);
					}
					if(_floorInterstitialFailed && _interstitialFailed) {
						TimedAdsEvent("CancelByFail");
						Free();
						SvcInterstitialAds.coroutineLauncher.StartCoroutine(ReRequestDueToFail());
					}
					break;
				// The ad opened in time, so the timeout and spinner stop, and raycasts are blocked
				// until Free releases them.
				case AdsCommandType.Opened:
					StopWaitForOpening();
					BlockRaycaster(true);
					break;
				// Listeners are notified and the next ad is requested before _showing is cleared.
				case AdsCommandType.Closed:
					var postRollAdDisplayedCondition = PostRollAdDisplayedConditionUtils.getInstance();
					postRollAdDisplayedCondition.resetPoint();
					Free();
					onIntertitialClosed();
					Request("Closed");
					_showing = false;
					break;
				case AdsCommandType.LeftApplication:
					TimedAdsEvent("ClickOnAd");
					break;
			}
		}
	}

	void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		_commandBuffer.Add(new AdsCommand(AdsCommandType.Loaded, sender, args));
	}

	/// <summary>
	/// The flag is set immediately, so the queued command can tell which unit failed.
	/// </summary>
	void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		_interstitialFailed = true;
		_commandBuffer.Add(new AdsCommand(AdsCommandType.FailedToLoad, sender, args));
	}

	void HandleFloorInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		_floorInterstitialFailed = true;
		_commandBuffer.Add(new AdsCommand(AdsCommandType.FailedToLoad, sender, args));
	}

	void HandleInterstitialOpened(object sender, EventArgs args)
	{
		_commandBuffer.Add(new AdsCommand(AdsCommandType.Opened, sender, args));
	}

	void HandleInterstitialClosed(object sender, EventArgs args)
	{
		_commandBuffer.Add(new AdsCommand(AdsCommandType.Closed, sender, args));
	}

	void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		_commandBuffer.Add(new AdsCommand(AdsCommandType.LeftApplication, sender, args));
	}
}

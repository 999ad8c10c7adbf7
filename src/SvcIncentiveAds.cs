/*
 * Wraps Supersonic rewarded video ads and loads an ads list from "/unityads/list" through the base
 * data service, but only while config enables incentive ads. Init subscribes to SDK events,
 * creates a host object for SupersonicEvents and starts the agent. RewardedVideoLoad initialises
 * rewarded video for the player id and starts a fallback timer. Availability reaches
 * OnVideoAvailable from SDK changes, init failure, the timer or a load after init. ShowAd stores
 * one reward callback and one continue callback, each run at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using wordox.model;
using wordox.model.dto;
using wordox.services;
using network;
using UnityEngine.Events;

public class SvcIncentiveAds : SvcPlayerDataDtoBase<SvcIncentiveAds,UnityAdsListResponseDto>
{
	private Action _handleRewarded;
	private Action _onContinue;

	private bool _isInitialized = false;

	public class AdsAvailability: UnityEvent<bool> { };
	public readonly AdsAvailability OnVideoAvailable = new AdsAvailability();

	/// <summary>
	/// This is -1 while logged out, so a load before login sends "-1" as the SDK user id.
	/// </summary>
	private long _playerId = -1;

	protected override string GetLogColor ()
	{
		return "#0266C8FF";
	}

	protected override IRequest CreateRequest()
	{
		Dictionary<string, object> postParams = new Dictionary<string, object>();
		postParams.Add( "playerId", AppContext.instance.localPlayerId );
		// Responses go to OnDataDtoLoaded and errors to the base retry handler.
		return Svc<SvcNetwork>.Instance.Send<UnityAdsListResponseDto, ErrorResponseDto>("/unityads/list", postParams, OnDataDtoLoaded, OnDefaultRetryError, false, false, false);
	}

	public override void Start()
	{
		base.Start();

		Supersonic.Agent.validateIntegration();
	}

	public static void Refresh()
	{
		Svc<SvcIncentiveAds>.Instance.LoadData();
	}

	public override void FixedUpdate()
	{
		// Periodic base work runs only while config enables ads and the base reports data
		// available.
		if (IsActive())
		{
			base.FixedUpdate();
		}
	}

	protected override void LoadData()
	{
		if (Svc<SvcConfigManager>.Instance.IncentiveAdAvailable)
			base.LoadData();
	}

	protected override double ExpirationTime
	{
		get { return Svc<SvcConfigManager>.Instance.timeRefreshAds; }
	}

	public bool IsActive()
	{
		return Svc<SvcConfigManager>.Instance.IncentiveAdAvailable && IsAvailable;
	}
	
	public override void Init(AuthService authService)
	{
		base.Init (authService);
		// Setup ads events lisener

		SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent += VideoStartEvent;
		SupersonicEvents.onVideoEndEvent += VideoEndEvent;

		GameObject obj = new GameObject();
		obj.AddComponent<SupersonicEvents>();

		Supersonic.Agent.shouldTrackNetworkState(true);
		Supersonic.Agent.start();
	}

	void RewardedVideoInitSuccessEvent()
	{
		_isInitialized = true;

		StopForceFaillInit ();
	}

	private Coroutine _forcingFail;
	void RewardedVideoInitFailEvent(SupersonicError error)
	{
		LogWarning ("RewardedVideoInitFailEvent {0}", error);
		_isInitialized = false;

		StopForceFaillInit ();

		OnVideoAvailable.Invoke (Supersonic.Agent.isRewardedVideoAvailable ());
	}

	public override void OnApplicationPause (bool isPaused)
	{
		base.OnApplicationPause (isPaused);

		// Pause and resume reach the SDK only after a successful init.
		if(!_isInitialized) return;

		if(isPaused)
			Supersonic.Agent.onPause ();
		else
			Supersonic.Agent.onResume ();
	}

	protected override void OnLoggedIn (Player player)
	{
		base.OnLoggedIn (player);
		_playerId = player.userId;
	}

	protected override void OnLoggedOut ()
	{
		base.OnLoggedOut ();
		_playerId = -1;
	}

	void StopForceFaillInit()
	{
		if (_forcingFail != null) {
			// The coroutine is stopped on the same shared launcher that started it.
			Svc<SvcIncentiveAds>.coroutineLauncher.StopCoroutine (_forcingFail);
		}
		_forcingFail = null;
	}

	IEnumerator ForceLoadFailedAfter5secondes()
	{
		// The wait is 8 seconds; if no init event has cancelled this by then, listeners still
		// receive the SDK's current availability.
		yield return new WaitForSeconds (8);
		_forcingFail = null;
		OnVideoAvailable.Invoke(Supersonic.Agent.isRewardedVideoAvailable());
	}

	public void RewardedVideoLoad()
	{
		if (!_isInitialized) {
			// A non-null timer marks an init in progress, so repeated calls do not initialise
			// again.
			if(_forcingFail == null) {
				Supersonic.Agent.initRewardedVideo (ConfigManager.SUPERSONIC_APPLICATION_KEY, _playerId.ToString ());
				_forcingFail = Svc<SvcIncentiveAds>.coroutineLauncher.StartCoroutine (ForceLoadFailedAfter5secondes ());
			}
		} else {
			OnVideoAvailable.Invoke (Supersonic.Agent.isRewardedVideoAvailable ());
		}
	}

	//USER CALLBACKS
	public void RewardedVideoAdOpenedEvent()
	{
	}
		
	public void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
	{
		if (_handleRewarded != null)
			_handleRewarded ();
		// Clearing after the call means one reward event runs the callback once.
		_handleRewarded = null;
	}
	
	public void RewardedVideoAdClosedEvent()
	{
	}

	public void VideoAvailabilityChangedEvent(bool available)
	{
		OnVideoAvailable.Invoke (available);
	}
	
	public void VideoStartEvent()
	{
	}
	
	public void VideoEndEvent()
	{
		if (_onContinue != null)
		{
			_onContinue ();
			_onContinue = null;
		}
	}

	public void ShowAd(Action handleRewarded = null, Action onContinue = null)
	{
		// Without init, no ad is shown, both stored callbacks are dropped and onContinue runs
		// immediately.
		if(!_isInitialized)
		{
			_handleRewarded = null;
			_onContinue = null;

			if(onContinue != null) onContinue();
			return;
		}

		// A new ShowAd replaces any callbacks still pending from an earlier one.
		_handleRewarded = handleRewarded;
		_onContinue = onContinue;

		Supersonic.Agent.showRewardedVideo();

		WordoxEvents.Advertising (ConfigManager.INCENTIVE_ADS_EVENT);
	}

	public void GetUnityRewards(string type, OnSuccess<UnityAdsRewardResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
	{
		Svc<SvcNetworkServices>.Instance.GetUnityRewards(type, onSuccess, onError);
	}

	public void GetRewardsPopupNoMore(string type, OnSuccess<RewardAdsResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
	{
		Svc<SvcNetworkServices>.Instance.GetRewardsAdsPopupNoMore(type, onSuccess, onError);
	}
}

/*
 * Lazily created wrapper around the Omniata SDK that sends analytics events. AppDidLaunch must be
 * called first: it starts the SDK with the organisation and base URL constants and marks the
 * wrapper as initialised. After that, the load, revenue, navigation and advertising trackers pass
 * their events to the SDK. Before it, each tracker logs a warning and sends nothing, while SetUID
 * has no such check.
 */
using System.Collections.Generic;
using OmniataSDK;
using UnityEngine;
using unity.uCommons.store;

public class SvcOmniata
{
	private const string OMNIATA_ORG = "alvolor";
	private const string OMNIATA_BASE_URL = "alvolor.analyzer.omniata.com";
	
	private const string NAVIGATION_EVENT = "navigation";
	private const string NAVIGATION_CURRENT_PARAM = "current";
	private const string NAVIGATION_ACTION_PARAM = "action";
	private const string NAVIGATION_DATA_PARAM = "data";
	
	private const string ADVERTISING_EVENT = "advertisement_display";
	private const string ADVERTISING_AD_UNIT_PARAM = "ad_unit";

	private static SvcOmniata instance;
	private bool _initialized;

	private SvcOmniata()
	{
	}

	public static SvcOmniata Instance => instance ?? (instance = new SvcOmniata());

	public void AppDidLaunch(string uid)
	{
		Debug.LogFormat("[SvcOmniata] AppDidLaunch uid: {0}", uid);
		Omniata.Instance.appDidLaunch(ConfigManager.OMNIATA_API_KEY, uid, OMNIATA_ORG, Omniata.LogLevel.Debug,
			OMNIATA_BASE_URL);
		_initialized = true;
		Omniata.Instance.TrackOmAdvertiserID();
	}

	public void SetUID(string uid)
	{
		Omniata.Instance.setOmUserId(uid);
	}

	public void OmLoad()
	{
		if (!_CheckInitialized())
			return;

		Debug.Log("[SvcOmniata] OmLoad");
		Omniata.Instance.TrackOmLoad();
	}

	public void OmRevenue(IStoreProduct product)
	{
		if (!_CheckInitialized())
			return;

		Debug.LogFormat("[SvcOmniata] OmRevenue product: {0}, price: {1}, currency: {2}", product.id, product.price,
			product.currency);
		Omniata.Instance.TrackOmRevenue(product.price, product.currency);
	}

	public void TrackNavigation(string current, string action = null, string data = null)
	{
		if (!_CheckInitialized())
			return;

		// Action and data are added only when not null, so the event carries only keys that have
		// values.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(NAVIGATION_CURRENT_PARAM, current);
		if (action != null)
			parameters.Add(NAVIGATION_ACTION_PARAM, action);
		if (data != null)
			parameters.Add(NAVIGATION_DATA_PARAM, data);
		
		Debug.LogFormat("[SvcOmniata] navigation - current: {0}, action: {1}, data: {2}", current, action, data);
		Omniata.Instance.TrackOm(NAVIGATION_EVENT, parameters);
	}

	public void TrackAdvertising(string adUnitName)
	{
		if (!_CheckInitialized())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(ADVERTISING_AD_UNIT_PARAM, adUnitName);
		
		Debug.LogFormat("[SvcOmniata] advertising - adUnitName: {0}", adUnitName);
		Omniata.Instance.TrackOm(ADVERTISING_EVENT, parameters);
	}

	private bool _CheckInitialized()
	{
		// Warns on every call made before initialisation, not just the first one.
		if (!_initialized)
			Debug.LogWarning("[SvcOmniata] Try to use SvcOmniata but init missing.");

		return _initialized;
	}
}

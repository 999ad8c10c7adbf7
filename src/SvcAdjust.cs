/*
 * Wraps the Adjust SDK as a service. Start configures and launches it through appDidLaunch unless
 * _startManually is set. After that, every tracking, enable and callback method works only once
 * _instance exists; before then it logs _errorMessage and returns. Event tokens are read from the
 * Android parameter, and the iOS token is read only when deeplinkInvite builds a link. Login and
 * Logout go through the static Adjust API, independent of _instance. trackOneTimeEvent remembers
 * already-sent tokens in user preferences, reached through the nested Svc struct.
 */
using UnityEngine;
using System;
using com.adjust.sdk;
using commons.services;
using commons.utils;
using com.selrilio.core.services;

public class SvcAdjust : Svc<SvcAdjust>
{
	protected const string _errorMessage = "adjust: SDK not started. Start it manually using the 'appDidLaunch' method";
	/// <summary>
	/// Null until appDidLaunch runs; every guarded method below treats null as the SDK not having
	/// started.
	/// </summary>
	protected IAdjust _instance = null;
	/// <summary>
	/// Called by runResponseDelegate; while it is null, incoming responses are dropped with a log
	/// message.
	/// </summary>
	protected Action<ResponseData> _responseDelegate = null;

	/// <summary>
	/// Forced to false in Start when the sandbox environment is configured, so buffering can only
	/// apply to production.
	/// </summary>
	[SerializeField] public bool _eventBuffering = false;
	[SerializeField] public bool _startManually = false;
	[SerializeField] public AdjustLogLevel _logLevel = AdjustLogLevel.Info;

	public override void Start()
	{
		// With _startManually set, nothing starts here, and appDidLaunch must be called explicitly
		// before any tracking has an effect.
		if (!_startManually)
		{
			AdjustEnvironment environment;

			if (ConfigManager.ADJUST_ENVIRONMENT_USE_SANDBOX)
			{
				environment = AdjustEnvironment.Sandbox;
				_eventBuffering = false;
			}
			else
			{
				environment = AdjustEnvironment.Production;
			}

			this.appDidLaunch(
				ConfigManager.ADJUST_TOKEN,
				environment,
				_logLevel,
				_eventBuffering);
		}
	}

	public void Login(string uid)
	{
		// These are static Adjust calls, so they run even while _instance is still null.
		Adjust.addSessionCallbackParameter("uid", uid);
		Adjust.addSessionCallbackParameter("version", ConfigManager.BUNDLE_VERSION);
	}

	public void Logout()
	{
		Adjust.resetSessionCallbackParameters();
	}

	public override void OnApplicationPause(bool pauseStatus)
	{
		// Pause and resume are forwarded only once the SDK has been started.
		if (_instance == null)
		{
			return;
		}
		if (pauseStatus)
		{
			_instance.onPause();
		}
		else
		{
			_instance.onResume();
		}
	}

	/// <summary>
	/// Builds a new config and a new Android instance on every call; a second call logs a warning
	/// and replaces _instance instead of returning early.
	/// </summary>
	public void appDidLaunch(string appToken, AdjustEnvironment environment, AdjustLogLevel logLevel, bool eventBuffering)
	{
		if (_instance != null)
		{
			Debug.Log("adjust: warning, SDK already started. Restarting");
		}
		var adjConfig = new AdjustConfig(
			appToken,
			environment);
		adjConfig.setLogLevel(logLevel);
		adjConfig.setEventBufferingEnabled(eventBuffering);
		adjConfig.setDelayStart(9.99);
		
		this._instance = new AdjustAndroid();

		// Deferred deeplinks reported by the SDK reach DeferredDeeplinkCallback, which only logs
		// them.
		adjConfig.setDeferredDeeplinkDelegate(DeferredDeeplinkCallback, "Adjust");

		if (_instance != null)
		{
			_instance.start(adjConfig);
		}
	}

	private void DeferredDeeplinkCallback(string deeplinkURL)
	{
		Debug.LogFormat("Deeplink URL: {0}", deeplinkURL);
	}
	public string deeplinkInvite(string deeplinkUrl, string tokenIos = null, string tokenAndroid = null)
	{
		// Returns null for a null or empty deeplinkUrl. Otherwise the two tokens are joined with
		// an underscore as the path, and the URL-encoded deeplink becomes the deep_link query
		// value; tokens a and b give the path a_b.
		if (!string.IsNullOrEmpty(deeplinkUrl))
		{
			return (string.Format("https://app.adjust.com/{0}_{1}?deep_link={2}", tokenIos, tokenAndroid, UrlEncoder.UrlEncode(deeplinkUrl)));
		}
		return null;
	}

	public void trackOneTimeEvent(string eventTokenIos = null, string eventTokenAndroid = null)
	{
		if (_instance == null)
		{
			Debug.Log(_errorMessage);
			return;
		}

		// Deduplication is keyed on the Android token: token X is stored under adjTok_X, and any
		// non-null stored value suppresses later sends, even across sessions.
		string eventToken = null;
		eventToken = eventTokenAndroid;
		var cacheKey = String.Format("adjTok_{0}", eventToken);
		if (Svc.userPrefsServices.LoadValue(cacheKey) == null)
		{
			this.trackEvent(eventTokenIos, eventTokenAndroid);
			// The marker is written only after the event has been handed to trackEvent.
			Svc.userPrefsServices.SaveValue(cacheKey, "ok");
		}
	}

	public void trackEvent(string eventTokenIos = null, string eventTokenAndroid = null)
	{
		if (_instance == null)
		{
			Debug.Log(_errorMessage);
			return;
		}
		string eventToken = null;
		eventToken = eventTokenAndroid;
		_instance.trackEvent(new AdjustEvent(eventToken));
	}

	public void trackRevenue(double amout, string currency, string eventTokenIos, string eventTokenAndroid, string transactionId = null)
	{
		if (_instance == null)
		{
			Debug.Log(_errorMessage);
			return;
		}
		string eventToken = null;
		eventToken = eventTokenAndroid;
		var adjEvent = new AdjustEvent(eventToken);
		// A null or empty transactionId leaves the event without a transaction id.
		if (!String.IsNullOrEmpty(transactionId))
		{
			adjEvent.setTransactionId(transactionId);
		}
		adjEvent.setRevenue(amout, currency);
		this._instance.trackEvent(adjEvent);
	}

	public void setEnabled(bool enabled)
	{
		if (_instance == null)
		{
			Debug.Log(_errorMessage);
			return;
		}
		_instance.setEnabled(enabled);
	}

	public bool isEnabled()
	{
		if (_instance == null)
		{
			Debug.Log(_errorMessage);
			return false;
		}
		return _instance.isEnabled();
	}

	public void getNativeMessage(string sResponseData)
	{
		// Entry point for native messages; it passes the raw string on unchanged.
		this.runResponseDelegate(sResponseData);
	}

	public void runResponseDelegate(string sResponseData)
	{
		if (_instance == null)
		{
			Debug.Log(_errorMessage);
			return;
		}
		if (this._responseDelegate == null)
		{
			Debug.Log("adjust: response delegate not set to receive callbacks");
			return;
		}
		// The raw string is parsed into ResponseData only once both the SDK and a delegate exist.
		ResponseData responseData = new ResponseData(sResponseData);
		this._responseDelegate(responseData);
	}

	/// <summary>
	/// Looks up the user preference service on first access and caches it in a static field; while
	/// the lookup returns null, it is repeated on the next access.
	/// </summary>
	protected struct Svc
	{
		private static com.selrilio.core.preferences.UserPreferenceService _userPrefsServices = null;
		public static com.selrilio.core.preferences.UserPreferenceService userPrefsServices
		{
			get
			{
				if (_userPrefsServices == null)
				{
					_userPrefsServices = ServiceRepository.GetService<com.selrilio.core.preferences.UserPreferenceService>();
				}
				return (_userPrefsServices);
			}
		}
	}
}

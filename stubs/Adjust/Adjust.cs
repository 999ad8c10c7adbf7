// Stand-in for the rest of the Adjust SDK (not rebuilt; AdjustEnvironment is in src/com/adjust): accepts the calls and logs them.
using System;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustLogLevel { Info }

	public class AdjustConfig
	{
		public readonly string appToken;
		public readonly AdjustEnvironment environment;

		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		/// <summary>
		/// Each of these setters ignores its argument, where the SDK's AdjustConfig keeps the value
		/// so that start can hand it to the native side.
		/// </summary>
		public void setLogLevel(AdjustLogLevel logLevel) { }
		public void setEventBufferingEnabled(bool eventBufferingEnabled) { }
		public void setDelayStart(double delayStart) { }
		public void setDeferredDeeplinkDelegate(Action<string> deferredDeeplinkDelegate, string sceneName) { }
	}

	public class AdjustEvent
	{
		public readonly string eventToken;
		public string transactionId { get; private set; }
		public double? revenue { get; private set; }
		public string currency { get; private set; }

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void setTransactionId(string transactionId) { this.transactionId = transactionId; }

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}
	}

	public class ResponseData
	{
		/// <summary>
		/// The JSON text is ignored here, where the SDK's ResponseData parses it into its fields.
		/// </summary>
		public ResponseData(string jsonString) { }
	}

	public interface IAdjust
	{
		void start(AdjustConfig config);
		void trackEvent(AdjustEvent adjustEvent);
		void onPause();
		void onResume();
		void setEnabled(bool enabled);
		bool isEnabled();
	}

	/// The Android bridge: no Java here, so it only logs what it is given.
	public class AdjustAndroid : IAdjust
	{
		private bool _enabled = true;

		public void start(AdjustConfig config)
		{
			Debug.Log(string.Format("[Adjust] start {0}", config.environment));
		}

		public void trackEvent(AdjustEvent adjustEvent)
		{
			Debug.Log(string.Format("[Adjust] trackEvent {0} {1} {2}", adjustEvent.eventToken, adjustEvent.revenue, adjustEvent.currency));
		}

		public void onPause() { }
		public void onResume() { }
		public void setEnabled(bool enabled) { _enabled = enabled; }
		public bool isEnabled() { return _enabled; }
	}

	public static class Adjust
	{
		public static void addSessionCallbackParameter(string key, string value)
		{
			Debug.Log(string.Format("[Adjust] addSessionCallbackParameter {0}={1}", key, value));
		}

		public static void resetSessionCallbackParameters()
		{
			Debug.Log("[Adjust] resetSessionCallbackParameters");
		}
	}
}

// Stand-in for the Facebook SDK (not rebuilt): initialises, nobody is logged in, a login answers cancelled, other calls answer "not available".
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// Every call answers at once on the caller's thread and sends nothing, unlike the SDK, which
	/// answers logins and Graph calls after a network round trip.
	/// </summary>
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public interface IResult
	{
		bool Cancelled { get; }
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult { }
	public interface ILoginResult : IResult { }

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	public class AccessToken
	{
		/// Nobody is logged in, so there is never a token.
		public static AccessToken CurrentAccessToken { get; private set; }
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class FB
	{
		private const string NOT_AVAILABLE = "not available";

		private class Result : IGraphResult, ILoginResult, IAppRequestResult
		{
			public bool Cancelled { get; set; }
			public string Error { get; set; }
			public IDictionary<string, object> ResultDictionary { get { return null; } }
			public string RequestID { get { return null; } }
			public IEnumerable<string> To { get { return null; } }
			public override string ToString() { return Cancelled ? "cancelled" : Error; }
		}

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return false; } }

		public static void Init(string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests,
			string authResponse, string javascriptSDKLocale, HideUnityDelegate onHideUnity, InitDelegate onInitComplete)
		{
			// Only onInitComplete is used here; the app id and every other setting go nowhere.
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			// ActivateApp and LogAppEvent only write to the Unity console, where the SDK reports
			// them to Facebook's app analytics.
			UnityEngine.Debug.Log("[FB] ActivateApp");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null) callback(new Result { Cancelled = true });
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null) callback(new Result { Cancelled = true });
		}

		/// <summary>
		/// Empty here; the SDK clears the current access token.
		/// </summary>
		public static void LogOut() { }

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			if (callback != null) callback(new Result { Error = NOT_AVAILABLE });
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			if (callback != null) callback(new Result { Error = NOT_AVAILABLE });
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			UnityEngine.Debug.Log(string.Format("[FB] LogAppEvent {0} {1} ({2} parameters)", logEvent, valueToSum, parameters == null ? 0 : parameters.Count));
		}
	}
}

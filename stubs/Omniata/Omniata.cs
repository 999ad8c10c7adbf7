// Stand-in for the Omniata analytics SDK (not rebuilt): accepts the calls and logs them.
using System.Collections.Generic;
using UnityEngine;

namespace OmniataSDK
{
	public class Omniata
	{
		public enum LogLevel { Debug }

		private static Omniata s_instance;
		public static Omniata Instance { get { return s_instance ?? (s_instance = new Omniata()); } }

		/// <summary>
		/// Nothing is sent over the network, unlike the real SDK; apiKey, logLevel and baseUrl are
		/// ignored.
		/// </summary>
		public void appDidLaunch(string apiKey, string userId, string org, LogLevel logLevel, string baseUrl)
		{
			UnityEngine.Debug.Log(string.Format("[Omniata] appDidLaunch uid={0} org={1}", userId, org));
		}

		public void setOmUserId(string userId)
		{
			UnityEngine.Debug.Log("[Omniata] setOmUserId " + userId);
		}

		public void TrackOmAdvertiserID()
		{
			UnityEngine.Debug.Log("[Omniata] TrackOmAdvertiserID");
		}

		public void TrackOmLoad()
		{
			UnityEngine.Debug.Log("[Omniata] TrackOmLoad");
		}

		public void TrackOmRevenue(double total, string currencyCode)
		{
			UnityEngine.Debug.Log(string.Format("[Omniata] TrackOmRevenue {0} {1}", total, currencyCode));
		}

		public void TrackOm(string eventType, Dictionary<string, string> parameters)
		{
			var parts = new List<string>();
			if (parameters != null) foreach (var pair in parameters) parts.Add(pair.Key + "=" + pair.Value);
			UnityEngine.Debug.Log(string.Format("[Omniata] TrackOm {0} {1}", eventType, string.Join(",", parts)));
		}
	}
}

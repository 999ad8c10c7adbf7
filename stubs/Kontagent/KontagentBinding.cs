// Stand-in for the Kontagent analytics plugin (not rebuilt): accepts the calls and logs them.
using System.Collections.Generic;
using UnityEngine;

public static class KontagentBinding
{
	public static void startSession(string apiKey, bool useTestServer, string senderId, bool secureHttp, string apiKeyForTimezone, string timezoneOffset, string customId, string fbAppId)
	{
		Debug.Log(string.Format("[Kontagent] startSession senderId={0} testServer={1}", senderId, useTestServer));
	}

	public static void stopSession()
	{
		Debug.Log("[Kontagent] stopSession");
	}

	public static void applicationAdded(Dictionary<string, string> parameters)
	{
		// Nothing is sent and the parameters are not even logged, where the plugin reports the
		// install to its analytics server.
		Debug.Log("[Kontagent] applicationAdded");
	}

	public static void customEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log(string.Format("[Kontagent] customEvent {0} {1}", eventName, Format(parameters)));
	}

	public static void sendDeviceInformation(Dictionary<string, string> parameters)
	{
		Debug.Log(string.Format("[Kontagent] sendDeviceInformation {0}", Format(parameters)));
	}

	private static string Format(Dictionary<string, string> parameters)
	{
		if (parameters == null) return string.Empty;
		var parts = new List<string>();
		foreach (var pair in parameters) parts.Add(pair.Key + "=" + pair.Value);
		return string.Join(",", parts);
	}
}

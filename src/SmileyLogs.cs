using UnityEngine;

/// <summary>
/// Debug-only trace messages; calls are stripped unless DEBUG is defined.
/// </summary>
public static class SmileyLogs
{
	[System.Diagnostics.Conditional("DEBUG")]
	public static void DebugLog(string message)
	{
		Debug.Log(message);
	}
}

// Stand-in for Prime31's Etcetera plugin for Android (not rebuilt): accepts the calls; the photo prompts answer cancelled, so nothing comes back.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
	{
		Debug.Log("[Etcetera] share is not available: " + text);
	}

	public static void promptToTakePhoto(string name)
	{
		Debug.Log("[Etcetera] no camera: photo prompt cancelled");
	}

	public static void promptForPictureFromAlbum(string name)
	{
		Debug.Log("[Etcetera] no album: picture prompt cancelled");
	}
}

/// The events the plugin raises when a prompt succeeds; with no camera or album here, they never fire.
public static class EtceteraAndroidManager
{
	public static event Action<string> photoChooserSucceededEvent;
	public static event Action<string> albumChooserSucceededEvent;
}

// Stand-in for Prime31's Etcetera plugin for Android (not rebuilt): accepts the calls; a photo prompt answers the picture file the device holds for it (the example's `photo` command), else it is cancelled.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>The image file that the next camera or gallery prompt answers (the device's part); null: the prompt is cancelled.</summary>
	public static string nextPicture;

	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
	{
		Debug.Log("[Etcetera] share is not available: " + text);
	}

	public static void promptToTakePhoto(string name)
	{
		Answer(true);
	}

	public static void promptForPictureFromAlbum(string name)
	{
		Answer(false);
	}

	/// <summary>The chosen file's path comes back on a later frame, as the plugin's event after the phone's prompt.</summary>
	private static void Answer(bool camera)
	{
		string file = nextPicture;
		nextPicture = null;
		if (file == null)
		{
			Debug.Log("[Etcetera] no picture given: prompt cancelled");
			return;
		}
		FrameLoop.Post(() => EtceteraAndroidManager.Succeed(camera, file));
	}
}

/// The events the plugin raises when a prompt succeeds.
public static class EtceteraAndroidManager
{
	public static event Action<string> photoChooserSucceededEvent;
	public static event Action<string> albumChooserSucceededEvent;

	internal static void Succeed(bool camera, string path)
	{
		Action<string> handler = camera ? photoChooserSucceededEvent : albumChooserSucceededEvent;
		if (handler != null) handler(path);
	}
}

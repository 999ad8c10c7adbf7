// Stand-in for the phone's Java side (not rebuilt): the Java classes and the app's Android plugins that src/ calls through AndroidJavaClass/AndroidJavaObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PhoneJava
{
	/// <summary>
	/// Where AndroidJavaClass/AndroidJavaObject hand their calls, by Java class name and member:
	/// java.util.Locale (the device's language and country), UnityPlayer's activity and package
	/// manager (no other app is installed), the permissions plugin (asked, the device grants), the
	/// launch activity (started from the icon: no notification) and the system channel
	/// (CommunicationServiceActivity.onMessage, see Billing). A call it does not know fails as Java's would.
	/// </summary>
	public static class JavaSide
	{
		public static string Language = "en";
		public static string Country = "US";

		private static readonly HashSet<string> s_granted = new HashSet<string>();

		public static object CallStatic(string className, string method, object[] args)
		{
			switch (className + "." + method)
			{
				case "java.util.Locale.getDefault":
					return new AndroidJavaObject("java.util.Locale");
				case "com.evtara.permissions.PermissionsManager.hasPermission":
					return s_granted.Contains((string)args[0]);
				case "com.evtara.permissions.PermissionsManager.shouldShowRequestPermissionRationale":
					return false;
				case "com.evtara.permissions.PermissionsManager.requestPermission":
					// The system dialog takes the app's focus; the device grants, and the app gets the focus back.
					s_granted.Add((string)args[0]);
					FrameLoop.Post(() => { FrameLoop.SendFocus(false); FrameLoop.SendFocus(true); });
					return null;
				case "com.selrilio.unityApp.prime31Proxy.LaunchNotificationActivity.getStartingIntent":
					return "{}";
				case "com.selrilio.unityApp.prime31Proxy.CommunicationServiceActivity.onMessage":
					Billing.OnMessage((string)args[0]);
					return null;
			}
			throw NoSuchMethod(className, method);
		}

		public static object Call(string className, string method, object[] args)
		{
			switch (className + "." + method)
			{
				case "java.util.Locale.getLanguage":
					return Language;
				case "java.util.Locale.getCountry":
					return Country;
				case "android.app.Activity.getPackageManager":
					return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getLaunchIntentForPackage":
					throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
			}
			throw NoSuchMethod(className, method);
		}

		public static object GetStatic(string className, string field)
		{
			if (className + "." + field == "com.unity3d.player.UnityPlayer.currentActivity")
			{
				return new AndroidJavaObject("android.app.Activity");
			}
			throw NoSuchMethod(className, field);
		}

		private static Exception NoSuchMethod(string className, string member)
		{
			return new Exception("java.lang.NoSuchMethodError: " + className + "." + member);
		}
	}
}

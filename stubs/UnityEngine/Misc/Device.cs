// Stand-in for the Unity engine's device APIs (Screen, SystemInfo, Input, Touch, KeyCode and device enums): a portrait phone with nothing pressed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class SystemInfo
	{
		static string _uid, _uidPath;
		// A GUID made once and kept in a file under the persistent data path.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device_uid.txt");
				if (_uid != null && _uidPath == path) return _uid;
				_uid = null; _uidPath = path;
				try { if (File.Exists(path)) _uid = File.ReadAllText(path).Trim(); } catch (IOException) { }
				if (string.IsNullOrEmpty(_uid))
				{
					_uid = Guid.NewGuid().ToString("N");
					try { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, _uid); } catch (IOException) { }
				}
				return _uid;
			}
		}
		public static string deviceModel { get { return "PC (" + RuntimeInformation.ProcessArchitecture + ")"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	/// No touch screen, mouse or keyboard: only keys pressed through PressKey are down, for one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		/// Presses a key (e.g. the device's back key, Escape): it is down during the next frame.
		public static void PressKey(KeyCode key) { _down.Add(key); }
		/// Called by the frame loop at the end of each frame: releases the pressed keys.
		public static void EndFrame() { _down.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds.", "index"); }
	}
}

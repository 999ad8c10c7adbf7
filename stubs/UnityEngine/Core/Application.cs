// Stand-in for the Unity engine's Application and PlayerPrefs (an Android phone's player; prefs kept in a file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		static string s_persistentDataPath;

		/// <summary>
		/// The platform is fixed as an Android player and the language as English, whatever the
		/// machine. Unity reports the device it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get; private set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// The device going offline/online (the example's `offline`/`online`).
		public static void SetInternetReachability(NetworkReachability value) { internetReachability = value; }
		public static int targetFrameRate { get; set; } = -1;

		/// Env var UNITY_PERSISTENT_DATA_PATH, else <current dir>/.run/persistent; tests may set it.
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
					s_persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), ".run", "persistent");
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		public static void Quit()
		{
			if (FrameLoop.quitRequested) return;
			FrameLoop.quitRequested = true;
			FrameLoop.SendQuit();
		}
		/// <summary>
		/// Only logs the address, whereas Unity's OpenURL hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		/// No scene is in the build: a level load finds nothing (null), as the engine answers for an unknown level.
		public static AsyncOperation LoadLevelAsync(string levelName) { return null; }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return null; }
	}

	/// Kept in <persistentDataPath>/playerprefs.txt, one "key<TAB>type<TAB>value" line per key (i/f/s; \t \n \r \\ escaped).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_file;

		static Dictionary<string, object> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				// A changed persistentDataPath makes the next access read that folder's file.
				// Unity's prefs do not depend on that path.
				if (s_values != null && file == s_file) return s_values;
				s_file = file;
				s_values = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Unescape(p[0]), v = Unescape(p[2]);
						if (p[1] == "i") s_values[k] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[1] == "f") s_values[k] = float.Parse(v, CultureInfo.InvariantCulture);
						else s_values[k] = v;
					}
				return s_values;
			}
		}

		/// <summary>
		/// Each setter, DeleteKey and DeleteAll rewrites the whole file at once. Unity keeps
		/// changes in memory and writes them on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { object o; return Values.TryGetValue(key, out o) && o is int ? (int)o : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object o; return Values.TryGetValue(key, out o) && o is float ? (float)o : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object o; return Values.TryGetValue(key, out o) && o is string ? (string)o : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		/// Forgets the values in memory; the next use reads the file again.
		internal static void Reload() { s_values = null; }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(s_file, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}

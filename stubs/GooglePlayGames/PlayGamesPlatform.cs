// Stand-in for the Google Play Games plugin (not rebuilt): nobody is signed in, achievements are not reported.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled { get; set; }

		private static PlayGamesPlatform s_instance;
		public static PlayGamesPlatform Instance
		{
			get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void SignOut() { }

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}

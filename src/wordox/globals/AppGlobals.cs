using UnityEngine;

namespace wordox.globals
{
	public static class AppGlobals {
		public const string LOCALES_DIR = "locale";
		public static readonly string LOGS_DIR = Application.persistentDataPath + "/log";
		public const string LOG_PREFIX = "wordox";

		public const string LOCALE_EN_US = "en_US";
		public const string LOCALE_EN_UK = "en_UK";
		public const string LOCALE_FR_FR = "fr_FR";
		public const string LOCALE_IT_IT = "it_IT";
		public const string LOCALE_ES_ES = "es_ES";
		public const string LOCALE_DE_DE = "de_DE";
		public const string LOCALE_PT_BR = "pt_BR";

		public static readonly string[] SUPPORTED_LOCALES = new string[]{
			LOCALE_EN_US,
			LOCALE_EN_UK,
			LOCALE_FR_FR,
			LOCALE_IT_IT,
			LOCALE_ES_ES,
			LOCALE_DE_DE,
			LOCALE_PT_BR
		};
		
		public static readonly string[] SPECIAL_DEBUG_LOCALES = new string[] {"yy", "zz"};
		
		/*SCENES*/
		public const string LEVEL_IN_GAME = "Gameboard";
		public const string LEVEL_END_GAME = "EndOfGame";
		public const string LEVEL_MENU = "Home";
		public const string LEVEL_LOGIN = "Login";
		public const string LEVEL_NEW_GAME = "NewGame";
		public const string LEVEL_BET = "BetChoice";
		public const string LEVEL_FACEBOOK_BUDDIES = "PartyWithFbFriends";
		public const string LEVEL_FAVORITE_OR_LAST_OPPONENTS = "PartyWithFavoriteOrLastOpponents";
		public const string LEVEL_SETTINGS = "Settings";
		public const string LEVEL_SHOP = "Shop";
		public const string LEVEL_ADD_WORDOX_FRIEND = "AddWordoxFriend";
		public const string LEVEL_BONUS = "DailyBonus";
		public const string LEVEL_OPPONENTS = "Opponents";
		public const string LEVEL_TUTORIAL = "Tutorial";
		public const string LEVEL_EDIT_PICTURE = "ProfilePictureEdit";
		public const string LEVEL_LEAGUES_MAIN = "Leagues_Main";
        public const string LEVEL_LEAGUES_REWARDS = "Leagues_Rewards";
        public const string LEVEL_LEAGUES_RULES = "Leagues_Rules";
        public const string LEVEL_LEAGUES_RANKINGS = "Leagues_Rankings";
        public const string LEVEL_LEAGUES_END_REWARD = "Leagues_EndReward";
        public const string LEVEL_LEAGUES_HISTORIC = "Leagues_Historic";
        public const string LEVEL_REPLAY_GAMEBOARD = "ReplayGameboard";
		
		/* MARKETPLACE */
		public const string ANDROID_MARKET_FREE_URL = "market://details?id=com.evtara.wordoxfree";
		public const string ANDROID_MARKET_DELUXE_URL = "market://details?id=com.evtara.wordox";
		public const string IOS_APPSTORE_FREE_URL = "http://bit.ly/appstorewordoxfree";
		public const string IOS_APPSTORE_DELUXE_URL = "http://bit.ly/appstorewordox";
		public const string ANDROID_MARKET_SHOP_UPGRADE = "http://bit.ly/wordoxgoogle3";
		public const string ANDROID_MARKET_GAMELIST_UPGRADE = "http://bit.ly/wordoxgoogleplay5";
		public const string IOS_APPSTORE_SHOP_UPGRADE = "http://bit.ly/wordoxappstore3";
		public const string IOS_APPSTORE_GAMELIST_UPGRADE = "http://bit.ly/wordoxappstore5";
		
		public const string PLAYER_PHOTO = "PlayerPhotosGuest";
		public const string PLAYER_NAME = "PlayerNameGuest";
		
		public const string RSA_PUBLIC_KEY_XML = "<RSAKeyValue><Modulus>zhxRTIOQvhHF/Y9JOBq+GtvIHVb9eWE4HRnJY9CV3QyDQI7NELwcH5AOxCzT9sB9/yFb7Uza+75Fh9HlG9dOEPKMf6kXAdN+62zAyJ6tgseMYEd8UpLmZNKfix/IrA+nbGpXJlTYbTNdBik4dgCjmEVBJErqBOfHt2i5bySS6b8=</Modulus><Exponent>EQ==</Exponent></RSAKeyValue>";

        public static readonly string DEVICE_UID = SystemInfo.deviceUniqueIdentifier.GetHashCode().ToString("X4");

		public static string marketUrl () {
			string storeUrl;
			#if UNITY_ANDROID
			storeUrl = AppGlobals.ANDROID_MARKET_FREE_URL;
			#else
			storeUrl = AppGlobals.IOS_APPSTORE_FREE_URL;
			#endif
			return storeUrl;
		}	

		public const int SHOP_VERSION = 6;

        public const int MIN_LEAGUE_LEVEL = 0;
        public const int MAX_LEAGUE_LEVEL = 4;
	}
}

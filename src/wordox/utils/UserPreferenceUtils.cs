/*
 * Stores onboarding flags, counters and small settings as strings through the shared
 * UserPreferenceService: booleans as "1" or "0", integers as decimal text, and the push-tag send
 * time as Unix seconds. Each public pair reads or writes one key through the private getBool,
 * setBool, getInt, setInt and incrementValue helpers. Flags named isMyFirst... return the inverted
 * stored value, so they stay true until their set method runs.
 */
using System;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using com.selrilio.core.utils;

namespace wordox.utils
{
    public static class UserPreferenceUtils
    {
        private const string IS_MY_FIRST_GAME_LAUNCH_PREFERENCE_KEY = "isMyFirstGameLaunch";
        private const string IS_MY_FIRST_PLAY_WORD_PREFERENCE_KEY = "isMyFirstPlayWord";
        private const string DID_EDIT_NICK_NAME_PREFERENCE_KEY = "didEditNickName";
        private const string IS_MY_FIRST_RUN_KEY = "isMyFirstRun";
        private const string IS_NOTIF_REQUESTED_KEY = "notificationRequestedValue";
        private const string USE_GAME_CENTER_OPTION_KEY = "useGameCenter";
        private const string NB_GAMES_ENDED = "nbGamesEnded";
        private const string NB_FIRSTWORD_POPUP_SHOWED = "nbFirstWordPopupShowed";
        private const string NB_VORTEX_FIRSTWORD_POPUP_SHOWED = "nbVortexFirstWordPopupShowed";
        private const string IS_MENU_BUTTON_ALREADY_CLICKED = "isMenuButtonAlreadyClicked";
        private const string IS_GIFT_BUTTON_ALREADY_CLICKED = "isGiftButtonAlreadyClicked";
        private const string IS_TUTO_OR_VIDEO_ALREADY_VIEWED = "isTutoOrVideoAlreadyViewed";
        private const string IS_WARN_POPUP_ABOUT_LOCAL_GAME_SHOWED = "isWarnPopupAboutLocalGameShowed";
        private const string NB_VORTEX_POPUP_SHOWED = "nbVortexPopupShowed";
        private const string IS_NOTIFICATION_OS_POPUP_SHOW_KEY = "isNotificationOSPopupShowKey_IOS";
        private const string IS_REMOTE_AI_ENABLED = "isRemoteAiEnabled";
        private const string HAVE_SEEN_MY_PROFILE = "haveSeenMyProfileKey";

        /// <summary>
        /// The cooldown is 12 * 3600 = 43200 seconds, compared with the difference between two Unix
        /// timestamps.
        /// </summary>
        private const string KTG_PUSH_TAG_LAST_SEND_TS_KEY = "ktgPushTagLastSendTs";
        private const int KTG_PUSH_TAG_CD = 12 * 3600; // (s) 

        /// <summary>
        /// Caps how many times isMustShowVortexPopup can answer true.
        /// </summary>
        private const int LIMIT_VORTEX_POPUP_SHOW = 5;


        /// <summary>
        /// Held only in memory, never written to preferences, so it starts false on each launch.
        /// </summary>
        public static bool HasSeenNewPlayerScreen { get; set; }

        public static bool isMyFirstGameLaunch()
        {
            // True while the key has never been stored as "1", which setDoneMyFirstGameLaunch
            // does.
            return !getBool(IS_MY_FIRST_GAME_LAUNCH_PREFERENCE_KEY);
        }

        public static void setDoneMyFirstGameLaunch()
        {
            setBool(IS_MY_FIRST_GAME_LAUNCH_PREFERENCE_KEY, true);
        }

        public static bool haveSeenMyProfile()
        {
            return getBool(HAVE_SEEN_MY_PROFILE);
        }

        public static void setHaveSeenMyProfile()
        {
            setBool(HAVE_SEEN_MY_PROFILE, true);
        }

        public static bool isMyFirstPlayWord()
        {
            return !getBool(IS_MY_FIRST_PLAY_WORD_PREFERENCE_KEY);
        }

        public static void setDoneMyFirstPlayWord()
        {
            setBool(IS_MY_FIRST_PLAY_WORD_PREFERENCE_KEY, true);
        }

        //NOTIFICATION OS REQUEST
        public static int getNotificationRequestedValue()
        {
            // 0 when never set, 1 after setNotificationRequested(false), 2 after
            // setNotificationRequested(true).
            return getInt(IS_NOTIF_REQUESTED_KEY);
        }

        public static void setNotificationRequested(bool requested = true)
        {
            setInt(IS_NOTIF_REQUESTED_KEY, requested ? 2 : 1);
        }

        public static bool didEditNickName()
        {
            return getBool(DID_EDIT_NICK_NAME_PREFERENCE_KEY);
        }

        public static void setDoneEditNickName()
        {
            setBool(DID_EDIT_NICK_NAME_PREFERENCE_KEY, true);
        }

        public static bool isMyFirstRun()
        {
            return !getBool(IS_MY_FIRST_RUN_KEY);
        }

        public static void setDoneFirstRun()
        {
            setBool(IS_MY_FIRST_RUN_KEY, true);
        }

        public static bool isUseGameCenterOptionEnabled()
        {
            return getBool(USE_GAME_CENTER_OPTION_KEY);
        }

        public static void setUseGameCenterOptionEnabled(bool enabled = true)
        {
            // Unlike most setters here, this can store false as well as true.
            setBool(USE_GAME_CENTER_OPTION_KEY, enabled);
        }

        public static int getNbGamesEnded()
        {
            return getInt(NB_GAMES_ENDED);
        }

        public static void incrementNbGamesEnded()
        {
            incrementValue(NB_GAMES_ENDED);
        }

        public static int getNbFirstWordPopupShowed()
        {
            return getInt(NB_FIRSTWORD_POPUP_SHOWED);
        }

        public static void incrementNbFirstWordPopupShowed()
        {
            incrementValue(NB_FIRSTWORD_POPUP_SHOWED);
        }

        public static int getNbVortexFirstWordPopupShowed()
        {
            return getInt(NB_VORTEX_FIRSTWORD_POPUP_SHOWED);
        }

        public static void incrementNbVortexFirstWordPopupShowed()
        {
            incrementValue(NB_VORTEX_FIRSTWORD_POPUP_SHOWED);
        }

        public static bool isMenuButtonAlreadyClicked()
        {
            return getBool(IS_MENU_BUTTON_ALREADY_CLICKED);
        }

        public static void setMenuButtonClicked()
        {
            setBool(IS_MENU_BUTTON_ALREADY_CLICKED, true);
        }

        public static bool isGiftButtonAlreadyClicked()
        {
            return getBool(IS_GIFT_BUTTON_ALREADY_CLICKED);
        }

        public static void setGiftButtonClicked()
        {
            setBool(IS_GIFT_BUTTON_ALREADY_CLICKED, true);
        }

        public static bool isTutoOrVideoAlreadyViewed()
        {
            return getBool(IS_TUTO_OR_VIDEO_ALREADY_VIEWED);
        }

        public static void setTutoOrVideoViewed()
        {
            setBool(IS_TUTO_OR_VIDEO_ALREADY_VIEWED, true);
        }

        public static bool isWarnPopupAboutLocalGameShowed()
        {
            return getBool(IS_WARN_POPUP_ABOUT_LOCAL_GAME_SHOWED);
        }

        public static void setWarnPopupAboutLocalGameShowed()
        {
            setBool(IS_WARN_POPUP_ABOUT_LOCAL_GAME_SHOWED, true);
        }

        public static bool isMustShowVortexPopup()
        {
            // Checking also counts: each true answer increments the stored counter, so this
            // returns true for the first five calls and false afterwards. Example: counter 4 gives
            // true and stores 5, and the next call sees 5 and returns false without incrementing.
            bool bMustShowVortexPopup = getInt(NB_VORTEX_POPUP_SHOWED) < LIMIT_VORTEX_POPUP_SHOW;
            if (bMustShowVortexPopup)
                incrementValue(NB_VORTEX_POPUP_SHOWED);
            return bMustShowVortexPopup;
        }

        #region uni112_PushTargetKtg
        public static bool CanSendKtgPushTag()
        {
            string val;
            // Read directly as text rather than through getInt, since the timestamp is converted
            // to a long.
            val = UserPreferenceUtils.userPreferenceService.LoadValue(KTG_PUSH_TAG_LAST_SEND_TS_KEY);

            long nowTs = DateTimeUtils.UnixTimeFromUtcNow();
            // A missing timestamp counts as 0, so the first check passes; a non-numeric stored
            // value makes Convert.ToInt64 throw.
            long previousTs = val == null ? 0 : Convert.ToInt64(val);
            const int tagCoolDown = KTG_PUSH_TAG_CD;
            long tsDiff = nowTs - previousTs;

            // Strictly greater: sent at 1000, a check at 44200 gives a difference of 43200 and
            // returns false, while 44201 returns true.
            return tsDiff > tagCoolDown;
        }
        public static void SetKtgPushTagSended()
        {
            // The cooldown counts from the moment this is called.
            UserPreferenceUtils.userPreferenceService.SaveValue(KTG_PUSH_TAG_LAST_SEND_TS_KEY, DateTimeUtils.UnixTimeFromUtcNow().ToString());
        }
        #endregion uni112_PushTargetKtg

        public static bool isNotificationOSPopupShow()
        {
            return getBool(IS_NOTIFICATION_OS_POPUP_SHOW_KEY, false);            
        }

        public static void setNotificationOSPopupShow()
        {
            setBool(IS_NOTIFICATION_OS_POPUP_SHOW_KEY, true);
        }

        public static bool isRemoteAiEnabled()
        {
            // Remote AI counts as enabled until a value is stored.
            return getBool(IS_REMOTE_AI_ENABLED, true);
        }

        public static void setRemoteAiEnabled(bool enabled)
        {
            // Storing false writes "0", which later reads as false rather than the true default.
            setBool(IS_REMOTE_AI_ENABLED, enabled);
        }

        private static bool getBool(string key, bool defaultValue = false)
        {
            string value = userPreferenceService.LoadValue(key);
            // Any stored value other than "1", such as "0" or "true", reads as false; defaultValue
            // applies only when the key is absent.
            return value == null ? defaultValue : "1".Equals(value);
        }
        private static void setBool(string key, bool val)
        {
            userPreferenceService.SaveValue(key, val ? "1" : "0");
        }

        private static int getInt(string key)
        {
            // Absent keys read as 0; a stored value that is not an integer makes Int32.Parse
            // throw.
            string value = userPreferenceService.LoadValue(key);
            int result = 0;
            if (value != null)
            {
                result = Int32.Parse(value);
            }
            return result;
        }

        private static void setInt(string key, int val)
        {
            userPreferenceService.SaveValue(key, val.ToString());
        }

        private static void incrementValue(string key)
        {
            // Read, add one, write back, so an absent key becomes 1.
            int val = getInt(key);
            val++;
            userPreferenceService.SaveValue(key, val.ToString());
        }

        public static UserPreferenceService userPreferenceService {
            // Resolved from ServiceRepository on every access, so the service must be registered
            // before any method here runs.
            get { return ServiceRepository.GetService<UserPreferenceService>(); }
        }
    }
}

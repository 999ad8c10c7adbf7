/*
 * Holds the string constants the REST client uses: endpoint paths, which begin with a slash, and
 * request parameter names, which do not. Because they are const, each value is fixed when the code
 * is built and cannot change at run time. Several parameter names share the same value, and some
 * differ from what their constant name suggests, so search by constant name rather than by literal
 * when changing one.
 */
namespace network
{
    /// <summary>
    /// Internal, so these constants can be used only inside the same assembly.
    /// </summary>
    internal class CC
    {
        /// <summary>
        /// The shared root segment. Every path constant below also starts with a slash.
        /// </summary>
        public const string BASE_PATH = "/rest";
        public const string UPDATE_ANDROID_PUSH_SETTINGS_PATH = "/settings/push/android";
        public const string INAPP_PURCHASE_VERIFY_PATH = "/shop/android";
        /// <summary>
        /// The three hall-of-fame paths share the /halloffame prefix; include and exclude are
        /// separate endpoints rather than one endpoint with a flag.
        /// </summary>
        public const string HALL_OF_FAME = "/halloffame/players";
        public const string HALL_OF_FAME_EXCLUDE = "/halloffame/exclude";
        public const string HALL_OF_FAME_INCLUDE = "/halloffame/include";
        public const string CONNECT_PLAYER_PATH = "/facebook/connect";
        public const string UPDATE_PLAYER_DATA_PATH = "/player/update/data";
        public const string DISCONNECT_PLAYER_PATH = "/player/logout/withinfo";
        public const string UPDATE_PLAYER_PICTURE_PATH = "/player/update/picture";
        public const string REMOVE_PLAYER_PICTURE_PATH = "/player/picture/remove";
        /// <summary>
        /// The two daily-bonus paths share a prefix; the remaining-time one ends in
        /// remaining_time_ex.
        /// </summary>
        public const string DAILY_BONUS_PLAYER_PATH = "/player/dailybonus";
        public const string DAILY_BONUS_REMAINING_TIME_PLAYER_PATH = "/player/dailybonus/remaining_time_ex";
        public const string USER_STATS_PLAYER_PATH = "/player/stats/user";
        public const string PROFILE_PLAYER_PATH = "/player/profile";
        public const string OPPONENTS_PLAYER_PATH = "/player/opponents";
        public const string FRIENDS_STATS_PLAYER_PATH = "/friend/stats";
        public const string PLAYER_START_PATH = "/player/start";
        public const string PLAYER_RECOVERY_PATH = "/player/recovery";
        public const string FRIEND_ADD = "/friend/new";
        public const string FRIEND_DELETE = "/friend/delete";
        public const string FRIEND_BLACKLIST = "/block/player";
        /// <summary>
        /// The game-creation paths all sit under /game/new, and their last segment picks the kind
        /// of game; the invitation path extends the facebook one.
        /// </summary>
        public const string CREATE_LOCAL_GAME_PATH = "/game/new/pass_and_play";
        public const string CREATE_RANDOM_GAME_PATH = "/game/new/random";
        public const string CREATE_FACEBOOK_GAME_PATH = "/game/new/facebook";
        public const string CREATE_FACEBOOK_GAME_INVITATION_PATH = "/game/new/facebook/invitation";
        public const string CREATE_GAME_BY_PUBLIC_ID_PATH = "/game/new/wordox";
        public const string CREATE_GAME_BET_AND_WIN = "/game/new/bet_and_win";
        public const string GIFT_LIST_PATH = "/gifts/list";
        public const string GIFT_GET_COUNT_PATH = "/gifts/count";
        public const string FRIENDS_LIST_TO_GIFT_PATH = "/gifts/friends";
        public const string GIFTS_OFFER_PATH = "/gifts/offer";
        public const string GIFTS_ACCEPT_PATH = "/gifts/accept";
        public const string FACEBOOK_FRIENDS_PATH = "/facebook/friends";
        public const string ALREADY_HAS_FB_ACCOUNT = "/facebook/check/account";
        /// <summary>
        /// The settings, logger, options and share-text paths sit under /settings, except
        /// CONFIG_BET_PATH, which is under /game.
        /// </summary>
        public const string SETTINGS_PATH = "/settings/global";
        public const string LOGGER_CONFIG_PATH = "/settings/logger";
        public const string CONFIG_BET_PATH = "/game/conf";
        public const string CONFIG_OPTIONS = "/settings/config/options";
        public const string SMS_TEXT_PATH = "/settings/share/sms";
        public const string MAIL_TEXT_PATH = "/settings/share/mail";
        public const string FACEBOOK_TEXT_PATH = "/settings/share/facebook";
        public const string TWITTER_TEXT_PATH = "/settings/share/twitter";
        public const string DEEPLINK_TEXT_PATH = "/settings/share/deep_link";
        public const string SHOP_PRODUCTS_PATH = "/settings/shop";
        public const string SPONSORPAY_CONFIG_PATH = "/sponsorpay/config";
        public const string GAME_LIST_PATH = "/game/list";
        /// <summary>
        /// The load path ends in load2 rather than load.
        /// </summary>
        public const string LOAD_GAME_PATH = "/game/load2";
        public const string LOAD_REPLAY_PATH = "/gamereplay/hof/load";
        public const string ALERT_GAME_PATH = "/play/nudge";
        public const string RESIGN_GAME_PATH = "/play/resign";
        /// <summary>
        /// Word play and skip each have two paths, one with a 2 suffix; they are distinct endpoints
        /// with separate constants.
        /// </summary>
        public const string PLAY_WORD_PATH = "/play/word";
        public const string SKIP_WORD_PATH = "/play/skip";
        public const string PLAY_WORD2_PATH = "/play/word2";
        public const string SKIP_WORD2_PATH = "/play/skip2";
        public const string USE_JOKER_PATH = "/play/joker";
        /// <summary>
        /// SHOP_INVENTORY_PATH sits under /player, not /shop like the other shop constants.
        /// </summary>
        public const string SHOP_INVENTORY_PATH = "/player/inventory";
        public const string SHOP_PRODUCT_INFO_PATH = "/shop/product";
        public const string SHOP_VIRTUAL_PURCHASE_PATH = "/shop/virtual/purchase";
        public const string DATA_INSTALL_PATH = "/data/install";
        public const string DATA_DEVICE_PATH = "/data/device";
        public const string DATA_UPDATE_PATH = "/data/update";
        public const string TIME_SYNC_PATH = "/time/sync";
        public const string UNITY_ADS_REWARDS_PATH = "/unityads/getreward";
        public const string UNITY_ADS_HAVE_ADS_PATH = "/unityads/list";
        public const string LIST_REWARD = "/reward/list";
        public const string ACCEPT_REWARD = "/reward/accept";
        public const string REWARDED_VIDEO_NO_MORE_PATH = "/rewardads/give";
        /// <summary>
        /// The chat paths under /chat include two pairs whose 2-suffixed variants carry UNCRYPTED
        /// in the constant name; the rest have no variant.
        /// </summary>
        public const string CHAT_MESSAGES = "/chat/messages";
        public const string CHAT_MESSAGES_UNCRYPTED = "/chat/messages2";
        public const string CHAT_COUNT = "/chat/count";
        public const string CHAT_SEND = "/chat/send";
        public const string CHAT_SEND_UNCRYPTED = "/chat/send2";
        public const string CHAT_MARK = "/chat/mark";
        public const string CHAT_LOCK = "/chat/lock";
        public const string CHAT_TRASH_HISTORIC = "/chat/hide";
        /// <summary>
        /// The ruby exchange and its rates share the /shop/change prefix.
        /// </summary>
        public const string RUBYCHANGE_CHANGE = "/shop/change/ruby";
        public const string RUBYCHANGE_RATES = "/shop/change/rates";
        /// <summary>
        /// Request parameter names start here; unlike the paths, they carry no leading slash.
        /// </summary>
        public const string LOCALE_PARAMETER_KEY = "locale";
        public const string PLAYER_ID_PARAMETER_KEY = "playerId";
        public const string OPPONENT_ID_PARAMETER_KEY = "opponentId";
        /// <summary>
        /// HOF_GAME_ID_PARAMETER_KEY and GAME_ID_PARAMETER_KEY both hold gameId; changing one does
        /// not change the other.
        /// </summary>
        public const string HOF_ID_PARAMETER_KEY = "hofPlayerPublicId";
        public const string HOF_GAME_ID_PARAMETER_KEY = "gameId";
        public const string CHATROOM_ID_PARAMETER_KEY = "roomId";
        public const string CHATROOM_LASTMESSAGE_ID_PARAMETER_KEY = "lastMessageId";
        /// <summary>
        /// The two player colour keys go out as bot1 and bot2, names that do not match the constant
        /// names.
        /// </summary>
        public const string PLAYER1_COLOR_PARAMETER_KEY = "bot1";
        public const string PLAYER_NAME_PARAMETER_KEY = "name";
        public const string PLAYER_PICTURE_PARAMETER_KEY = "picture";
        public const string PLAYER2_COLOR_PARAMETER_KEY = "bot2";
        public const string GAME_ID_PARAMETER_KEY = "gameId";
        public const string GAME_VERSION_PARAMETER_KEY = "gameVer";
        public const string TYPE_PARAMETER_KEY = "type";
        public const string WORD_PARAMETER_KEY = "word";
        public const string TOKEN_PARAMETER_KEY = "token";
        /// <summary>
        /// The access token and AES key parameters go out under the short names code1 and code2,
        /// not under names that match their constants.
        /// </summary>
        public const string ACCESS_TOKEN_PARAMETER_KEY = "code1";
        public const string AES_KEY_PARAMETER_KEY = "code2";
        public const string FACEBOOK_ID_PARAMETER_KEY = "fbid";
        public const string FACEBOOK_GAME_REQUEST_ID_PARAMETER_KEY = "gameRequestId";
        public const string FACEBOOK_SHORTNAME_PARAMETER_KEY = "shortname";
        public const string FACEBOOK_INSTALLED = "installed";
        public const string FACEBOOK_CHECKER_ID_PARAMETER_KEY = "id";
        /// <summary>
        /// FACEBOOK_PLAYER holds the name isFacebook, while the other Facebook keys hold names such
        /// as fbid, gameRequestId and shortname.
        /// </summary>
        public const string FACEBOOK_PLAYER = "isFacebook";
        public const string OPPONENT_PUBLIC_ID_PARAMETER_KEY = "opponentPublicId";
        public const string OPPONENT_AUTO_ADD_PARAMETER_KEY = "addToFriend";
        public const string OPPONENT_NAME_PARAMETER_KEY = "opponentName";
        public const string OPPONENT_PICTURE_PARAMETER_KEY = "opponentPicture";
        public const string BET_ID_PARAMETER_KEY = "betId";
        /// <summary>
        /// The config version parameter is the single letter v.
        /// </summary>
        public const string CONFIG_VERSION_PARAMETER_KEY = "v";
        public const string GIFT_TO_PLAYER_PARAMETER_KEY = "recipients";
        public const string GIFT_TO_ACCEPT_PARAMETER_KEY = "giftId";
        public const string DEVICE_TOKEN_PARAMETER_KEY = "deviceToken";
        /// <summary>
        /// BUNDLE_IDENTIFIER_KEY is sent as app, and BUNDLE_VERSION_PARAMETER_KEY as version,
        /// distinct from APP_VERSION_PARAMETER_KEY's applicationVersion.
        /// </summary>
        public const string BUNDLE_IDENTIFIER_KEY = "app";
        public const string APPLE_BADGE_PARAMETER_KEY = "badge";
        public const string APPLE_ALERT_PARAMETER_KEY = "alert";
        public const string APPLE_SOUND_PARAMETER_KEY = "sound";
        public const string BUNDLE_VERSION_PARAMETER_KEY = "version";
        public const string SHOP_VERSION_PARAMETER_KEY = "shopVersion";
        public const string PRODUCT_ID_PARAMETER_KEY = "productId";
        public const string PLATFORM_PARAMETER_KEY = "platform";
        /// <summary>
        /// The device, OS and app description keys from here down to frameRate each have their own
        /// name; none of them repeats another key's value.
        /// </summary>
        public const string DEVICE_BRAND_PARAMETER_KEY = "deviceBrand";
        public const string DEVICE_FAMILY_PARAMETER_KEY = "deviceFamily";
        public const string DEVICE_LAYOUT_PARAMETER_KEY = "deviceLayout";
        public const string DEVICE_VERSION_PARAMETER_KEY = "deviceVersion";
        public const string DEVICE_UDID_PARAMETER_KEY = "udid";
        public const string OS_NAME_PARAMETER_KEY = "osName";
        public const string OS_VERSION_PARAMETER_KEY = "osVersion";
        public const string APP_NAME_PARAMETER_KEY = "applicationName";
        public const string APP_PACKAGE_PARAMETER_KEY = "applicationPackage";
        public const string APP_VERSION_PARAMETER_KEY = "applicationVersion";
        public const string APP_FRAMERATE_PARAMETER_KEY = "frameRate";
        public const string LOCALE_COUNTRY_PARAMETER_KEY = "country";
        public const string LOCALE_LANGUAGE_PARAMETER_KEY = "lang";
        public const string REGISTRATION_ID_PARAMETER_KEY = "registrationId";
        public const string ANDROID_ACCEPT_PARAMETER_KEY = "accept";
        /// <summary>
        /// The chat payload keys message and lock are separate from the chat path constants above.
        /// </summary>
        public const string CHAT_DATA_MESSAGE = "message";
        public const string CHAT_DATA_LOCK = "lock";
        /// <summary>
        /// Holds type, the same value as TYPE_PARAMETER_KEY.
        /// </summary>
        public const string UNITY_ADS_TYPE_PARAMETER_KEY = "type";
        public const string REWARD_ID_PARAMETER_KEY = "rewardId";
        public const string REWARDED_VIDEO_NO_MORE_CATEGORY_PARAMETER_KEY = "category";
    }
}

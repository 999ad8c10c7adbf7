/*
 * Fixed layout, timing and asset-path values for the views. These cover rack size, target frame
 * rate, default transition directions and duration, the picture download retry limit, prefab paths
 * for popups and views, and two reminder delays. Most members are const, so their values are
 * compiled into each caller. The two INSIST delays are mutable statics, so they are read at run
 * time and any code can change them.
 */
using UnityEngine;
using wordox.model;
using wordox.game;
using wordox.model.dto;

namespace wordox.globals
{
	public static class GUIConstants {

		/// <summary>
		/// Number of letter slots in a player's rack.
		/// </summary>
		public const int RACK_SLOT_COUNT = 6;
		public const int TARGET_FRAMERATE = 30;

		/// <summary>
		/// Going back slides left-to-right and going forward slides right-to-left.
		/// DEFAULT_DIRECTION uses no slide.
		/// </summary>
		public const ViewTransitionDirection DEFAULT_BACK_DIRECTION		= ViewTransitionDirection.LeftToRight;
		public const ViewTransitionDirection DEFAULT_FORWARD_DIRECTION	= ViewTransitionDirection.RightToLeft;
		public const ViewTransitionDirection DEFAULT_DIRECTION			= ViewTransitionDirection.None;
		/// <summary>
		/// Length of a view transition. Its unit depends on the code that consumes it.
		/// </summary>
		public const float VIEW_TRANSITION_DURATION						= 0.25F;

		/// <summary>
		/// Number of retries allowed after a failed picture download.
		/// </summary>
		public const int MAX_PICTURE_DOWNLOAD_RETRY_COUNT = 1;
		
		//LOADER PREFAB PATHS
		public const string MULTIPLE_CHOICE_POPUP_PREFAB_PATH			= "prefabs/Popups/PopupMultiplePrefab";
		/// <summary>
		/// Prefab paths are relative and have no file extension. Each must match the asset's
		/// location exactly, or loading will find nothing.
		/// </summary>
		public const string EDIT_NAME_POPUP_PREFAB_PATH					= "prefabs/Popups/PopupEditNamePrefab";
		public const string BUY_STOPADS_POPUP_PREFAB_PATH				= "prefabs/Popups/PopupNoAdsPrefab";
		public const string LEAGUE_CUP_POPUP_PREFAB_PATH				= "prefabs/Popups/PopupLeagueCupPrefab";
		public const string POPUP_MESSAGE_PREFAB_PATH					= "prefabs/Popups/PopupMessagePrefab";
		public const string POPUP_BOLDABLE_MESSAGE_PREFAB_PATH			= "prefabs/Popups/PopupBoldableMessagePrefab";
		public const string POPUP_RETRY_PREFAB_PATH						= "prefabs/Popups/PopupRetryPrefab";
		public const string POPUP_GIFT_PREFAB_PATH						= "prefabs/Popups/PopupGiftPrefab";
		public const string POPUP_PROFILE_PREFAB_PATH					= "prefabs/Popups/PopupProfileOther";
		public const string POPUP_EDIT_PROFILE_PICTURE_PREFAB_PATH		= "prefabs/ProfilePicture/ProfilePicturePopup";
		public const string POPUP_WIDE_PICTURE_PATH						= "prefabs/Profile/WidePicturePopup";
		public const string POPUP_PROFILE_ME_PREFAB_PATH				= "prefabs/Popups/PopupProfileMe";
		public const string POPUP_TUTORIAL_PICTURE_PATH					= "prefabs/Popups/PopupTutorialPicture";
		public const string POPUP_TUTORIAL_LEAGUE_PATH					= "prefabs/Popups/LeaguesPresentation";
		public const string POPUP_ENDOFLEAGUE_PATH						= "prefabs/Popups/PopupEndOfLeague";
		public const string POPUP_ELOLEVELS_PATH						= "prefabs/Popups/PopupEloPrefabPlayerInfo";
		public const string POPUP_ELOLEVELS_DISPLAY_ONCE_PATH			= "prefabs/Popups/PopupEloPrefab";
		public const string POPUP_CONGRATULATION_HOF					= "prefabs/Popups/PopupMedalHallOfFame";
		public const string POPUP_LEVEL_UP_PATH							= "prefabs/Popups/PopupLevelUp";
		public const string POPUP_NOTIFICATION_IOS_PATH					= "prefabs/Popups/PopupNotificationPrefab";
		public const string POPUP_WRONG_WORD_USE_JOKER_PATH				= "prefabs/Popups/PopupWrongWordUseJokersPrefab";
		public const string POPUP_FIRST_WRONG_WORD_PATH					= "prefabs/Popups/PopupFirstWrongWordPrefab";
		public const string POPUP_FIRST_WORD_PATH						= "prefabs/Popups/PopupFirstWord";
		public const string POPUP_POST_PURCHASE_PATH					= "prefabs/Popups/PopupPostPurchase"; 
		public const string POPUP_ALERT_GUEST_PATH						= "prefabs/Popups/PopupAlertGuestPrefab";
		public const string SPECIAL_SHOP_PREFAB_PATH					= "prefabs/Popups/PopupSpecialShopPrefab";
		public const string PANEL_NEW_PLAYER_PATH						= "prefabs/Home/PanelNewPlayer";
        /// <summary>
        /// Unlike the popup paths, the spinner, framerate and views prefabs sit directly under
        /// "prefabs".
        /// </summary>
        public const string SPINNER_PREFAB_PATH							= "prefabs/Spinner";
		public const string VIEWS_PREFAB_FRAMERATE						= "prefabs/Framerate";
		/// <summary>
		/// A folder path rather than a single prefab.
		/// </summary>
		public const string VIEWS_PREFAB_PATH							= "prefabs/views";

        /// <summary>
        /// Delays in minutes: 15 before the first reminder and 60 between later ones. These are
        /// static fields, not const, so they can be changed at run time.
        /// </summary>
        public static int INSIST_FIRST_DELAY_IN_MINUTES                 = 15;
        public static int INSIST_DELAY_IN_MINUTES                       = 60;
	}

}

/*
 * Defines the error codes the client compares against. These are negative integer codes for
 * client-side failures, one HTTP status constant, and string codes, most of which are two letters
 * followed by four digits. Two arrays group some string codes as fatal or platform-aware. The
 * class is abstract and has only static members, so it is never instantiated.
 */
namespace wordox.globals {
	public abstract class ErrorCodes {

		/// <summary>
		/// Built from string constants declared further down. This works because const values are
		/// fixed at compile time, whatever their order in the source.
		/// </summary>
		public static string[] FATAL_CODES = new string[] { UNSUPPORTED_VERSION, MAINTENANCE };

		public static string[] PLATFORM_AWARE_CODES = new string[] { UNKNOWN, MAINTENANCE };

		/// <summary>
		/// An int status code. The string MAINTENANCE code HS0503 repeats its digits.
		/// </summary>
		public const int MAINTENANCE_STATUS_CODE					=   503;

		/// <summary>
		/// Because these are negative, they cannot collide with positive HTTP statuses. They are
		/// not in numeric order: REQUEST_TIMEOUT_CODE is -408, while the connection codes are -405
		/// and -406.
		/// </summary>
		public const int NULL_DATA_ERROR_CODE						=  -400; 
		public const int DESERIALIZE_ERROR_CODE						=  -401; 
		public const int DESERIALIZE_VERISON_ERROR_CODE				=  -402; 
		public const int NO_DATA_ERROR_CODE							=  -403; 
		public const int REQUEST_TIMEOUT_CODE						=  -408;
		public const int CONNECTION_TIMEOUT_CODE					=  -405;
		public const int CONNECTION_ABORTED							=  -406;
		public const int STRANGE_DATA_ERROR_CODE					=  -409; 

		/// <summary>
		/// A bare numeric string, so it does not begin with FACEBOOK_ERROR_PREFIX, unlike the
		/// two-letter prefixed codes.
		/// </summary>
		public const string FACEBOOK_INVALID_TOKEN					=	"190";
        public const string UNKNOWN                                 =   "UK0001";
        public const string DEFAULT                                 =   "UK0000";
        public const string MAINTENANCE                             =   "HS0503";

        public const string INVALID_GAME_ID							=   "ID1000";
        public const string INVALID_LETTER							=   "ID1003";
        public const string INVALID_PLAYER_TURN						=   "ID1002";
		public const string INVALID_FACEBOOK_ID						=   "ID1004";
		public const string INVALID_PLAYER_ID					    =   "ID1001";
		public const string INVALID_INSTALL_ID						=	"ID1005";
		public const string INVALID_HMAC							=	"ID1006";
		public const string INVALID_INVITATION_ID					=	"ID1007";
		public const string INVALID_BET_ID							=	"ID1008";

        //client deja joker
        public const string NO_MORE_JOKER                           =   "GA0001";

        //jeu deja termine
        public const string INVALID_PLAY_STATE						=   "GA1003";

        public const string INVALID_GAME_VERSION					=   "GA1004";

        //locale non supporte ou pas disponible sur les serveurs
        public const string UNSUPPORTED_LOCALE						=   "IA1001";

        //version client obsolete
        public const string UNSUPPORTED_VERSION						=   "IA1002";

        public const string BOARD_FORMAT							=   "IA1000";

        public const string LETTER_FORMAT							=   "IA1001";

        /*
         * code pour les echecs d'authentification.
         */
        public const string AUTHENTICATION_FAILURE					=	"AU0001";

		/// <summary>
		/// A two-letter prefix, not a full code.
		/// </summary>
		public const string FACEBOOK_ERROR_PREFIX = "FB";

        public const string NOT_ENOUGH_ITEMS						=	"GA0003";

        //the player blocked the conversation for this player
        public const string PLAYER_BLOCKED_CANT_ADD_AS_FRIEND		=	"PB0000";
        public const string PLAYER_BLOCKED_CANT_INVITE_PLAYER		=	"PB0001";
	}

}

/*
 * String codes for Android in-app purchase errors, such as a failed market request, cancellation,
 * an unknown item, a failed validation or an ownership conflict; each value equals its constant
 * name.
 */
namespace unity.uCommons.store.android {
	public static class AndroidInAppErrorTypes
	{
		public const string MARKET_REQUEST_FAILED = "MARKET_REQUEST_FAILED";
		public const string CANCELLED = "CANCELLED";
		public const string NO_SUCH_ITEM = "NO_SUCH_ITEM";
		public const string OTHER = "OTHER";
		public const string GAME_SERVER_ERROR = "GAME_SERVER_ERROR";
		public const string VALIDATION_FAILED = "VALIDATION_FAILED";
		public const string ITEM_ALREADY_OWNED = "ITEM_ALREADY_OWNED";
		public const string ITEM_NOT_OWNED = "ITEM_NOT_OWNED";
	}
}

/*
 * Holds the text keys used for labels and popups, plus a few static helpers that build keys or
 * display strings from them. Most constants are complete keys. Those ending in a dot are base keys
 * that need a suffix. GetLeagueLabelKeyByLevel, GetMedalLabelByType and GetMessagePermission
 * append a level, medal type or permission name to their base key. LeagueZoneKey maps a league
 * zone to its button key. GetCoinsJokersText builds a coin/joker amount string directly, without
 * any key. The class is static and keeps no state.
 */
using wordox.model.dto;
using System;
using wordox.game.util;

/************Constants Label************/
public static class LabelKeyConstants
{
    /****BUTTONS****/
    public const string SHARE_SCREENSHOT = "Txt.Share.Screenshot";
    /// <summary>
    /// Points at an invite-friend wall title rather than a Share key, so changing the share texts
    /// does not affect it.
    /// </summary>
    public const string SHARE_MESSAGE = "Txt.InviteFriend.WallTitle";

    public const string ERROR_UNKNOWN_CODE = "Txt.Error.UnknownCode";

    /// <summary>
    /// Base key ending in a dot, so a suffix must be appended before lookup. The full, short and
    /// capital variants below each have their own prefix.
    /// </summary>
    public const string ELO_NAME = "Txt.Profile.Level.";
    public const string ELO_SHORT_NAME = "Txt.Profile.Level.Short.";
    public const string ELO_CAPITAL_NAME = "Txt.Profile.Level.Capital.";
    /// <summary>
    /// "Trophies" key in the Profile view
    /// </summary>
    public const string PROFILE_TROPHIES_TITLE = "Txt.Profile.Trophies";

    /*CUPS*/
    /// <summary>
    /// Cup level and medals label texts base key. Add the level at the end.
    /// </summary>
    public const string CUP_LEVEL_LABEL = "Txt.League.Level.";
    /// <summary>
    /// Chosen by GetLeagueLabelKeyByLevel when shortVersion is true, giving for example
    /// "Txt.League.Level.Short.2".
    /// </summary>
    public const string CUP_LEVEL_SHORT_LABEL = "Txt.League.Level.Short.";
    public const string CONTENT_LABEL = "Txt.Popup.LeagueCup.Content";
    public const string CUP_SHARE_MESSAGE = "Txt.Popup.LeagueCup.Btn.ShareMessage";

    /// <summary>
    /// Base key that GetMedalLabelByType completes with the numeric medal type.
    /// </summary>
    public const string MEDAL_TYPE_LABEL = "Txt.Medal.Type.";

    /*League zone texts*/
    public const string LEAGUE_ZONE_PROMOTION = "Txt.League.Button.Zone.Promotion";
    /// <summary>
    /// These three are the only values LeagueZoneKey can return besides null.
    /// </summary>
    public const string LEAGUE_ZONE_RELEGATION = "Txt.League.Button.Zone.Relegation";
    public const string LEAGUE_ZONE_STAY = "Txt.League.Button.Zone.Stay";

    /// <summary>
    /// The end-of-league popup uses its own set of keys, separate from the zone button keys above.
    /// Champion has no matching button key, and LeagueZoneKey never returns it.
    /// </summary>
    public const string LEAGUE_ZONE_UPPER_CHAMPION = "Txt.League.Popup.EndOfLeague.Champion";
    public const string LEAGUE_ZONE_UPPER_PROMOTION = "Txt.League.Popup.EndOfLeague.Promotion";
    public const string LEAGUE_ZONE_UPPER_RELEGATION = "Txt.League.Popup.EndOfLeague.Relegation";
    public const string LEAGUE_ZONE_UPPER_STAY = "Txt.League.Popup.EndOfLeague.Stay";

    public const string LEAGUE_ENDOFLEAGUE_MESSAGE_GAIN = "Txt.League.Popup.EndOfLeague.Gain";
    public const string LEAGUE_ENDOFLEAGUE_MESSAGE_CONGRATS = "Txt.League.Popup.EndOfLeague.Congrats";
    /// <summary>
    /// Rank and NoRank are two alternative texts for the same popup line; the choice between them
    /// is left to the caller.
    /// </summary>
    public const string LEAGUE_ENDOFLEAGUE_MESSAGE_RANK = "Txt.League.Popup.EndOfLeague.Rank";
    public const string LEAGUE_ENDOFLEAGUE_MESSAGE_NO_RANK = "Txt.League.Popup.EndOfLeague.NoRank";

    /*POPUP RECOVERY ACCOUNT*/
    public const string POPUP_RECOVERY_ACCOUNT_TITLE = "Txt.Popup.Recovery.Account.Title";
    public const string POPUP_RECOVERY_ACCOUNT_CONTENT = "Txt.Popup.Recovery.Account.Content";

    /*STATS*/
    public const string PROFILE_STATS_ME_TITLE = "Txt.Profile.Statistics.Me";
    public const string PROFILE_STATS_OTHER_TITLE = "Txt.Profile.Statistics";

    /// <summary>
    /// Each statistic has a plain key and a .Singular key. Which one to use for a given count is
    /// left to the caller.
    /// </summary>
    public const string PROFILE_STATS_TOTAL_GAMES = "Txt.Home.Stats.NbParty";
    public const string PROFILE_STATS_TOTAL_GAMES_SINGULAR = "Txt.Home.Stats.NbParty.Singular";
    public const string PROFILE_STATS_VICTORY = "Txt.Home.Stats.Victory";
    public const string PROFILE_STATS_VICTORY_SINGULAR = "Txt.Home.Stats.Victory.Singular";
    public const string PROFILE_STATS_DEFEAT = "Txt.Home.Stats.Defeat";
    public const string PROFILE_STATS_DEFEAT_SINGULAR = "Txt.Home.Stats.Defeat.Singular";

    public const string PROFILE_POPUP_EXPLANATION_TITLE = "Txt.Popup.Profile.Title";
    public const string PROFILE_POPUP_EXPLANATION_MESSAGE = "Txt.Popup.Profile.Explanation";

    /// <summary>
    /// Unlike the surrounding keys, this does not follow the "Txt." scheme and ends with an
    /// underscore.
    /// </summary>
    public const string ENDOFGAME_SCREENSHOTKEY = "EndOfGame_";
    public const string ENDOFGAME_GAIN = "Txt.EndOfGame.Gain";
    public const string ENDOFGAME_LOSER = "Txt.EndOfGame.Loser";

    /// <summary>
    /// Literal symbols, not keys. GetCoinsJokersText appends them after the coin and joker counts.
    /// </summary>
    public const string SPECIAL_CHAR_COINS = "‐";
    public const string SPECIAL_CHAR_JOKERS = "‑";

    public const string POPUP_VIDEO_REWARDED_TITLE = "Txt.Popup.Shop.VideoRewarded.Title";
    public const string POPUP_VIDEO_REWARDED_CONTENT_JOKERS = "Txt.Popup.Shop.VideoRewarded.ContentJokers";
    public const string POPUP_VIDEO_REWARDED_CONTENT_COINS = "Txt.Popup.Shop.VideoRewarded.ContentCoins";
    public const string POPUP_VIDEO_REWARDED_CONTENT_ERROR = "Txt.Popup.Shop.VideoRewarded.ContentError";
	/// <summary>
	/// Same key string as ADS_VIDEO_UNAVAILBLE. The two constants are independent, so editing one
	/// does not change the other.
	/// </summary>
	public const string VIDEO_REWARDED_UNVAILABLE ="Txt.Video.Unavailable";

    /*POPUP*/
    /**BUTTONS**/
	public const string POPUP_TITLE_INFO = "Txt.Popup.Title.Confirmation";
	public const string POPUP_TITLE_ERROR = "Txt.Popup.Title.GenericError";

	public const string POPUP_BUTTON_NO = "Txt.Popup.Buttons.No";
	public const string POPUP_BUTTON_YES = "Txt.Popup.Buttons.Yes";
	public const string POPUP_BUTTON_CONFIRMATION = "Txt.Popup.Buttons.Ok";
    public const string POPUP_CONFIRM_SKIP_TITLE = "Txt.Popup.ConfirmSkip.Title";
    public const string POPUP_CONFIRM_SKIP_MESSAGE = "Txt.Popup.ConfirmSkip.Message";

    public const string POPUP_USE_JOKER_OR_RESIGN_TITLE = "Txt.Popup.UseJokerOrResign.Title";
    public const string POPUP_USE_JOKER_OR_RESIGN_MESSAGE = "Txt.Popup.UseJokerOrResign.Message";
    public const string POPUP_USE_JOKER_OR_RESIGN_RESIGN = "Txt.Popup.UseJokerOrResign.Resign";
    public const string POPUP_USE_JOKER_OR_RESIGN_CLOSE = "Txt.Popup.UseJokerOrResign.Close";

    public const string POPUP_CONFIRM_CANT_SKIP_TITLE = "Txt.Popup.ConfirmCantSkip.Title";
    public const string POPUP_CONFIRM_CANT_SKIP_MESSAGE = "Txt.Popup.ConfirmCantSkip.Message";
    public const string POPUP_CONFIRM_CANT_SKIP_RESIGN = "Txt.Popup.ConfirmCantSkip.Resign";
    public const string POPUP_CONFIRM_CANT_SKIP_CLOSE = "Txt.Popup.ConfirmCantSkip.Close";

    public const string POP_FIRST_WRONG_WORD_BUTTON_CONTINUE = "Txt.Popup.FirstWrongWord.Button";
    public const string POP_FIRST_WRONG_WORD_BUTTON_CONTINUE_FREE_JOKER = "Txt.Popup.FirstWrongWord.Button.FreeJoker";

    /// <summary>
    /// Used as an exact key string, so any rename must match the text resources character for
    /// character.
    /// </summary>
    public const string POPUP_LIVESCORE_VICTORY = "Txt.Popup.LiceScore.Victory";

    /**LEAGUE/POPUPHISTORIC/ERROR EMPTY**/
    public const string POPUP_ERROR_EMPTY_LEAGUE_TITLE = "Error_LeagueHistoric_EmptyTitle";
    /// <summary>
    /// Like the title above, this key uses underscores instead of the dotted "Txt." scheme, so it
    /// is looked up under exactly this name.
    /// </summary>
    public const string POPUP_ERROR_EMPTY_LEAGUE_CONTENT = "Error_LeagueHistoric_EmptyMessage";

    public const string POPUP_ERROR_CONNEXION_TITLE_ASSOCIATE_FB = "Txt.Setting.AssociateFB.Error.Popup.Title";
    public const string POPUP_ERROR_CONNEXION_MSG_ASSOCIATE_FB = "Txt.Setting.AssociateFB.Error.Popup.Body";

    public const string POPUP_FAIL_ASSOCIATE_FB = "Txt.Settings.Popup.ValidateAssociateFail";
    public const string POPUP_FAIL_ASSOCIATE_FB_BUTTON_CLOSE = "Txt.Settings.Popup.ValidateAssociateFail.Btn.Close";
    public const string POPUP_FAIL_ASSOCIATE_FB_BUTTON_LOGOUT = "Txt.Settings.Popup.ValidateAssociateFail.Btn.Logout";

    public const string POPUP_SUCCESS_ASSOCIATE_FB = "Txt.Settings.Popup.ValidateAssociateSuccess";

    public const string POPUP_ASSOCIATE_FB_CONFIRM_TITLE = "Txt.Settings.AssociateFB.Popup.Confirmation.Title";
    public const string POPUP_ASSOCIATE_FB_CONFIRM_BODY = "Txt.Settings.AssociateFB.Popup.Confirmation.Body";

    /*Page PartyWithFbFriend*/
    public const string FACEBOOK_GAME_INVITATION_REWARD_OPPONENT = "Txt.Facebook.Game.Invitation.Reward.Opponent";
    public const string FACEBOOK_GAME_INVITATION_APP_REQUEST_TITLE = "Txt.Facebook.Game.Invitation.Request.Title";
    public const string FACEBOOK_GAME_INVITATION_APP_REQUEST_MESSAGE = "Txt.Facebook.Game.Invitation.Request.Message";
    public const string FACEBOOK_GIFT_ASK_TITLE = "Txt.Facebook.Dialog.Invite.Title";
    public const string FACEBOOK_GIFT_ASK_MESSAGE = "Txt.Facebook.Dialog.Invite.Message";
    public const string POPUP_FACEBOOK_GAME_INVITATION_REWARD_TITLE = "Txt.Popup.Facebook.Game.Invitation.Reward.Title";
    public const string POPUP_FACEBOOK_GAME_INVITATION_REWARD_MESSAGE = "Txt.Popup.Facebook.Game.Invitation.Reward.Message";
    public const string POPUP_FACEBOOK_GAME_INVITATION_REWARD_BUTTON = "Txt.Popup.Facebook.Game.Invitation.Reward.Button";
    public const string HEADER_FACEBOOK_WORDOX_FRIEND = "Txt.PartyWithFbFriends.FriendsCategory";

    /*Chat*/
    public const string CHAT_MSG_SENDING = "Txt.Chat.Message.Sending";
    public const string CHAT_MSG_SENT = "Txt.Chat.Message.Sent";
    public const string CHAT_MSG_ERROR= "Txt.Chat.Message.Error";
    
    /*remote Ai*/
    public const string REMOTE_AI_GAME_LIST_ENTRY_LABEL		= "Txt.Home.Party.ListEntry.RemoteAi";
    public const string REMOTE_AI_GAME_ENDOFGAME_WINNER_IS_AI	= "Txt.EndOfGame.WinnerIs.RemoteAi";

    /*Video Ads Reward*/
	public const string ADS_REWARD_CATEGORY_JOKER_NO_MORE 		= "wrong_word_jokers";
	/// <summary>
	/// This and the next two repeat the key strings of POPUP_VIDEO_REWARDED_TITLE,
	/// VIDEO_REWARDED_UNVAILABLE and POPUP_VIDEO_REWARDED_CONTENT_ERROR. Each constant stands
	/// alone.
	/// </summary>
	public const string ADS_VIDEO_TITLE_INFO					= "Txt.Popup.Shop.VideoRewarded.Title";
	public const string ADS_VIDEO_UNAVAILBLE					= "Txt.Video.Unavailable";
	public const string ADS_VIDEO_ERROR							= "Txt.Popup.Shop.VideoRewarded.ContentError";
	public const string ADS_VIDEO_FEEDBACK_TITLE				= "Txt.Popup.VideoReward.NoMoreJoker.UseJoker.Title";
	public const string ADS_VIDEO_FEEDBACK_MESSAGE				= "Txt.Popup.VideoReward.NoMoreJoker.UseJoker.Message";
	
	/** PERMISSION */
	public const string PERMISSION_BASE_KEY						= "Txt.Permission.Message.";
	/// <summary>
	/// A complete key, unlike PERMISSION_BASE_KEY above, which GetMessagePermission completes with
	/// a permission name.
	/// </summary>
	public const string PERMISSION_MESSAGE_DENIED_KEY			= "Txt.Popup.Permission.message.Denied";

    // BET ERROR (bet is locked)
    public const string BET_LOCKED_POPUP_TITLE = "Txt.Popup.Bet.Locked.Title";
    public const string BET_LOCKED_POPUP_MESSAGE = "Txt.Popup.Bet.Locked.Message";

    /// <summary>
    /// Maps a league zone to its button label key through a switch on the three handled values.
    /// </summary>
    public static string LeagueZoneKey(LeagueZoneDto leagueZone) {
        switch (leagueZone) {
            case LeagueZoneDto.PROMOTION:
                return LEAGUE_ZONE_PROMOTION;
            case LeagueZoneDto.RELEGATION:
                return LEAGUE_ZONE_RELEGATION;
            case LeagueZoneDto.STAY:
                return LEAGUE_ZONE_STAY;
            default:
                // Any other zone value gives null, so callers must check before using the result
                // as a key.
                return null;
        }
    }

    /// <summary>
    /// Builds "count symbol" parts, joined with " + " only when both amounts are positive. For
    /// example, coins=5 and jokers=2 give "5 &lt;coin symbol&gt; + 2 &lt;joker symbol&gt;", while
    /// coins=0 and jokers=3 give just "3 &lt;joker symbol&gt;". Zero or negative amounts are left
    /// out, so (0, 0) returns an empty string.
    /// </summary>
    public static string GetCoinsJokersText(int coins, int jokers) {		
        string text = string.Empty;		
        bool hasCoins = coins>0;
        bool hasJokers = jokers>0;
		if (hasCoins) {
			text += String.Format("{0} {1}",coins.ToString(),SPECIAL_CHAR_COINS);
		}
		if (hasCoins && hasJokers) {
			// The format string has no placeholder, so the extra argument is ignored and " + " is
			// appended as is.
			text += String.Format(" + ",String.Empty);
		}
		if (hasJokers) {
			text += String.Format("{0} {1}",jokers.ToString(), SPECIAL_CHAR_JOKERS);
		}
		return text;
    }

    /// <summary>
    /// Picks the full or short cup base key and appends the level. For example, (3, false) gives
    /// "Txt.League.Level.3", and (3, true) gives "Txt.League.Level.Short.3".
    /// </summary>
    public static string GetLeagueLabelKeyByLevel(int level, bool shortVersion = false) {
        // Negative levels are raised to 0, so -2 gives "Txt.League.Level.0". There is no upper
        // bound, so 7 gives "Txt.League.Level.7".
        if (level < 0) { level = 0; }        
        return String.Format("{0}{1}", (shortVersion == false) ? CUP_LEVEL_LABEL : CUP_LEVEL_SHORT_LABEL, level);
    }

    /// <summary>
    /// Appends the type with no range check; -1 gives "Txt.Medal.Type.-1".
    /// </summary>
    public static string GetMedalLabelByType(int type) {
        return String.Format("{0}{1}", MEDAL_TYPE_LABEL, type);
    }

    /// <summary>
    /// Appends the permission name to the base key. String.Format writes a null argument as empty,
    /// so null gives "Txt.Permission.Message." on its own.
    /// </summary>
    public static string GetMessagePermission(string permission) {
		return String.Format("{0}{1}", PERMISSION_BASE_KEY, permission);
    }
}

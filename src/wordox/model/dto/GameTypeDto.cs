/*
 * Transfer game types; their ordinal values differ from those of GameType.
 */
namespace wordox.model.dto 
{
	public enum GameTypeDto
	{
		PASS_AND_PLAY,
		RANDOM,
		FACEBOOK,
		FRIEND_CODE,
		BET_AND_WIN,
		PLAYER_CODE,
		REMOTE_AI,
		QUICK_REMATCH,
		WATCH,
		LOCAL_VS_AI_PLAY,
		DAILY
	}
}

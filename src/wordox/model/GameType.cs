/*
 * Kinds of game, such as random, pass-and-play, friend code or remote AI.
 */
namespace wordox.model
{
	public enum GameType
	{
		RANDOM,
		PASS_AND_PLAY,
		FACEBOOK,
		FRIEND_CODE,
		BET_AND_WIN,
		REMOTE_AI
	}
}

/*
 * Carries a game's state after a move. It holds a polymorphic playState limited to two classes,
 * plus version, board message, time limit, active player, both players' scores, a nested
 * GameStateDto and a last-played timestamp, tagged as elements 1 to 9.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class NewGameState : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(WaitingForJokerOrSkipStateDto),
			typeof(PlayingStateDto)
		})]
		public PlayStateDto playState;
		[ClosElement(2)]
		public int version;
		[ClosElement(3)]
		public BoardMessageDto boardMessage;
		[ClosElement(4)]
		public long playMoveTimeLimitUtcUnixTimestamp;
		[ClosElement(5)]
		public int activePlayer;
		[ClosElement(6)]
		public PlayerScoreDto player1;
		[ClosElement(7)]
		public PlayerScoreDto player2;
		[ClosElement(8)]
		public GameStateDto state;
		[ClosElement(9)]
		public long lastPlayedTimestamp;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Ten slots cover elements 0 to 9. Only slot 1, for playState, is filled. The nested
			// GameStateDto at element 8 keeps its own type list, so slot 8 stays null.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(WaitingForJokerOrSkipStateDto),
					typeof(PlayingStateDto)
				},
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			};
		}
	}
}

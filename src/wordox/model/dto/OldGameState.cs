/*
 * Carries a game's state before a move: the active player, a rack of CharacterDto, a board of
 * BoardLetterDto, and both players' scores, as elements 1 to 5.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	public class OldGameState : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public int activePlayer;
		[ClosElement(2), ClosPossibleTypes(new Type[]
		{
			typeof(CharacterDto)
		})]
		public List<CharacterDto> rack;
		[ClosElement(3), ClosPossibleTypes(new Type[]
		{
			typeof(BoardLetterDto)
		})]
		public List<BoardLetterDto> board;
		[ClosElement(4)]
		public PlayerScoreDto player1;
		[ClosElement(5)]
		public PlayerScoreDto player2;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Six slots cover element numbers 0 to 5. Slot 2 names CharacterDto for rack, and slot
			// 3 names BoardLetterDto for board. The int and single-object fields leave their slots
			// null.
			return new Type[][]
			{
				null,
				null,
				new Type[]
				{
					typeof(CharacterDto)
				},
				new Type[]
				{
					typeof(BoardLetterDto)
				},
				null,
				null
			};
		}
	}
}

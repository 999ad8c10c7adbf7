/*
 * Describes one game in a game list. It covers the opponent's identity and pictures, both scores,
 * type, locale, version, turn and ownership flags, bet fields, time values, room id, previous game
 * id and a nested GameStateDto, tagged as elements 1 to 24.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class ListGameItemDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long id;
		[ClosElement(2)]
		public string opponentName;
		[ClosElement(3)]
		public int yourScore;
		[ClosElement(4)]
		public int theirScore;
		[ClosElement(5)]
		public int reminder;
		[ClosElement(6)]
		public string theirColor;
		[ClosElement(7)]
		public GameTypeDto type;
		[ClosElement(8)]
		public string opponentPicture;
		[ClosElement(9)]
		public bool accepted;
		[ClosElement(10)]
		public string locale;
		[ClosElement(11)]
		public int version;
		[ClosElement(12)]
		public bool isActivePlayer;
		[ClosElement(13)]
		public bool owner;
		[ClosElement(14)]
		public int betPrice;
		[ClosElement(15)]
		public long playMoveTimeLimitUtcUnixTimestamp;
		[ClosElement(16)]
		public int betGain;
		/// <summary>
		/// This is a single GameStateDto, and that class declares its own polymorphic value types,
		/// so no type list is needed at this field's slot.
		/// </summary>
		[ClosElement(17)]
		public GameStateDto state;
		[ClosElement(18)]
		public long previousGameId;
		[ClosElement(19)]
		public bool haveToBet;
		[ClosElement(20)]
		public string roomId;
		[ClosElement(21)]
		public string mediumOpponentPicture;
		[ClosElement(22)]
		public int opponentLevel;
		[ClosElement(23)]
		public string opponentPublicId;
		[ClosElement(24)]
		public long lastPlayedTimestamp;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Twenty-five slots cover element numbers 0 to 24. Every slot is null because no field
			// in this class carries a ClosPossibleTypes list.
			return new Type[25][];
		}
	}
}

/*
 * Holds two integers and two flags, one of each for the winner and one for the loser, tagged as
 * elements 1 to 4.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class GameStatsDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public int winnerValue;
		[ClosElement(2)]
		public int looserValue;
		[ClosElement(3)]
		public bool winnerRecord;
		[ClosElement(4)]
		public bool looserRecord;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Five null slots cover element numbers 0 through 4, because no field declares
			// possible types.
			return new Type[5][];
		}
	}
}

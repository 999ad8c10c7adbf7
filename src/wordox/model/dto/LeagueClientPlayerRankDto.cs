/*
 * Root message for one player's ranking entry: name, picture, publicId, rank, score and
 * playerLevel, tagged as elements 1 to 6.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(3732823832u)]
	public class LeagueClientPlayerRankDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string name;
		[ClosElement(2)]
		public string picture;
		[ClosElement(3)]
		public string publicId;
		[ClosElement(4)]
		public int rank;
		[ClosElement(5)]
		public int score;
		[ClosElement(6)]
		public int playerLevel;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Seven slots span elements 0 to 6. All are null because no field is a list or a
			// polymorphic value.
			return new Type[7][];
		}
	}
}

/*
 * Describes one player row in a hall of fame: name, color, picture, publicId, level, leagueLevel
 * and lastGameId, tagged as elements 1 to 7.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class HallOfFamePlayerInfoDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string name;
		[ClosElement(2)]
		public string color;
		[ClosElement(3)]
		public string picture;
		[ClosElement(4)]
		public string publicId;
		[ClosElement(5)]
		public int level;
		[ClosElement(6)]
		public int leagueLevel;
		[ClosElement(7)]
		public long lastGameId;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slots 0 to 7 are all null, since every field is a scalar or a string.
			return new Type[8][];
		}
	}
}

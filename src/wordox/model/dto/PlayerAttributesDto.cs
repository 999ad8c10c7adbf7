/*
 * Holds a player's in-game attributes: score, star, name, color, picture, publicId and level, as
 * elements 1 to 7.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class PlayerAttributesDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public int score;
		[ClosElement(2)]
		public int star;
		[ClosElement(3)]
		public string name;
		[ClosElement(4)]
		public string color;
		[ClosElement(5)]
		public string picture;
		[ClosElement(6)]
		public string publicId;
		[ClosElement(7)]
		public int level;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Eight null slots cover elements 0 to 7, because no field declares possible types.
			return new Type[8][];
		}
	}
}

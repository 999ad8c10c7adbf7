/*
 * Describes a player by name, color, two picture strings, publicId and level, as elements 1 to 6.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class PlayerInfoDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string name;
		[ClosElement(2)]
		public string color;
		[ClosElement(3)]
		public string picture;
		[ClosElement(4)]
		public string pictureMedium;
		[ClosElement(5)]
		public string publicId;
		[ClosElement(6)]
		public int level;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Seven null slots cover element numbers 0 to 6.
			return new Type[7][];
		}
	}
}

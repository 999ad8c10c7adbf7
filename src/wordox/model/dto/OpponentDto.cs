/*
 * Describes an opponent by name, picture, publicId and level, as elements 1 to 4.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class OpponentDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string name;
		[ClosElement(2)]
		public string picture;
		[ClosElement(3)]
		public string publicId;
		[ClosElement(4)]
		public int level;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Five null slots cover element numbers 0 to 4.
			return new Type[5][];
		}
	}
}

/*
 * Holds a character string and its integer x and y coordinates, as elements 1 to 3.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class LetterDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string character;
		[ClosElement(2)]
		public int x;
		[ClosElement(3)]
		public int y;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Four null slots cover elements 0 to 3.
			return new Type[4][];
		}
	}
}

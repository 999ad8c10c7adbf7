/*
 * Holds a current and a max integer, as elements 1 and 2.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class MessageCountDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public int current;
		[ClosElement(2)]
		public int max;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three null slots cover element numbers 0 to 2.
			return new Type[3][];
		}
	}
}

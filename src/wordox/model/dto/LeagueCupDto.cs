/*
 * Root message pairing an int level with an int amount, as elements 1 and 2.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(269250032u)]
	public class LeagueCupDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public int level;
		[ClosElement(2)]
		public int amount;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three null slots cover element numbers 0 to 2.
			return new Type[3][];
		}
	}
}

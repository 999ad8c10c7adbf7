/*
 * Price and gain integers as elements 1 and 2; type-table slots 0 to 2 are null.
 */
using System;

namespace wordox.model.dto
{
	public class BetInfo : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public int price;
		
		[com.selrilio.clos.ClosElement(2)]
		public int gain;
		
		public BetInfo()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[3][];
		}
	}
}

/*
 * Response with two float rates, coins and jokers, as elements 1 and 2, plus a three-slot null
 * type table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(1192362289u)]
	public class ChangeRateResponse : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public float coins;
		
		[com.selrilio.clos.ClosElement(2)]
		public float jokers;
		
		public ChangeRateResponse()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[3][];
		}
	}
}

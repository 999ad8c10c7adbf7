/*
 * Bet configuration: id, bet, gain, currency and minimum Elo level as elements 1 to 5. Its
 * six-slot type table is all null because none of these fields is a list.
 */
using System;

namespace wordox.model.dto
{
	public class BetConfDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string id;
		
		[com.selrilio.clos.ClosElement(2)]
		public int bet;
		
		[com.selrilio.clos.ClosElement(3)]
		public int gain;
		
		[com.selrilio.clos.ClosElement(4)]
		public CurrencyDto currency;
		
		[com.selrilio.clos.ClosElement(5)]
		public int minEloLevel;
		
		public BetConfDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[6][];
		}
	}
}

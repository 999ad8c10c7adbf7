/*
 * Carries one bet id string as element 1, with a two-slot null type table.
 */
using System;

namespace wordox.model.dto
{
	public class BetIdDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string id;
		
		public BetIdDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}

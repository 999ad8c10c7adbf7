/*
 * Wraps one BoxTypeDto value as element 1, with a two-slot null type table.
 */
using System;

namespace wordox.model.dto
{
	public class BoxDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public BoxTypeDto box;
		
		public BoxDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}

/*
 * Response carrying a list of AcceptGiftACK entries. Type-table slot 1 matches ClosElement 1 and
 * names the list's element type, as ClosPossibleTypes does, while slot 0 stays null.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(1129728070u)]
	public class AcceptGiftResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		[com.selrilio.clos.ClosPossibleTypes(new System.Type[] { typeof(AcceptGiftACK) })]
		public List<AcceptGiftACK> gifts;
		
		public AcceptGiftResponseDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[][]
			{
				null
				, new Type[] { typeof(AcceptGiftACK) }
			};
		}
	}
}

/*
 * Response holding a single success flag as element 1, under its own ClosRootElement id.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(2767675216u)]
	public class BlockPlayerResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public bool success;
		
		public BlockPlayerResponseDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}

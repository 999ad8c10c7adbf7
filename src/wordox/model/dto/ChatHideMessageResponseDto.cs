/*
 * Response holding a single success flag as element 1, under its own ClosRootElement id.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(4122413521u)]
	public class ChatHideMessageResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public bool success;
		
		public ChatHideMessageResponseDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}

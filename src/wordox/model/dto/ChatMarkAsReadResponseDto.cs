/*
 * Response with one boolean, named succes, as element 1, and a two-slot null type table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(1054493681u)]
	public class ChatMarkAsReadResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public bool succes;
		
		public ChatMarkAsReadResponseDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}

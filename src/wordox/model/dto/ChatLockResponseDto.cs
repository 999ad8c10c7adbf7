/*
 * Response listing ChatRoomBlocker entries in element 1. Type-table slot 1 repeats that element
 * type and slot 0 stays null, as in the other list-bearing responses.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(1460887835u)]
	public class ChatLockResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		[com.selrilio.clos.ClosPossibleTypes(new System.Type[] { typeof(ChatRoomBlocker) })]
		public List<ChatRoomBlocker> blockers;
		
		public ChatLockResponseDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[][]
			{
				null
				, new Type[] { typeof(ChatRoomBlocker) }
			};
		}
	}
}

/*
 * Response for one room: its id, its messages and two ChatRoomBlocker lists, as elements 1 to 4.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(3700039921u)]
	public class ChatMessageListResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string roomId;
		
		[com.selrilio.clos.ClosElement(2)]
		[com.selrilio.clos.ClosPossibleTypes(new System.Type[] { typeof(ChatMessageDto) })]
		public List<ChatMessageDto> messages;
		
		[com.selrilio.clos.ClosElement(3)]
		[com.selrilio.clos.ClosPossibleTypes(new System.Type[] { typeof(ChatRoomBlocker) })]
		public List<ChatRoomBlocker> blockers;
		
		[com.selrilio.clos.ClosElement(4)]
		[com.selrilio.clos.ClosPossibleTypes(new System.Type[] { typeof(ChatRoomBlocker) })]
		public List<ChatRoomBlocker> blockedByAdmin;
		
		public ChatMessageListResponseDto()
		{
		}
		/// <summary>
		/// Slot k matches element k. Slot 0 is unused, slot 1 is null because roomId is a string,
		/// and slots 2 to 4 name the element types of the three lists, matching their
		/// ClosPossibleTypes.
		/// </summary>
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[][]
			{
				null
				, null
				, new Type[] { typeof(ChatMessageDto) }
				, new Type[] { typeof(ChatRoomBlocker) }
				, new Type[] { typeof(ChatRoomBlocker) }
			};
		}
	}
}

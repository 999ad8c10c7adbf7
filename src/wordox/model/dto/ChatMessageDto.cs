/*
 * One chat message: id, user id, content, an isNew flag and a time value, as elements 1 to 5. No
 * field is a list, so all six type-table slots are null.
 */
using System;

namespace wordox.model.dto
{
	public class ChatMessageDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public long id;
		
		[com.selrilio.clos.ClosElement(2)]
		public long userId;
		
		[com.selrilio.clos.ClosElement(3)]
		public string content;
		
		[com.selrilio.clos.ClosElement(4)]
		public bool isNew;
		
		[com.selrilio.clos.ClosElement(5)]
		public long time;
		
		public ChatMessageDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[6][];
		}
	}
}

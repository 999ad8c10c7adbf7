/*
 * Reply with a numeric player id and a string friend id as elements 1 and 2; the three-slot type
 * table covers indices 0 to 2.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(3082986975u)]
	public class AddFriendResponseDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public long playerId;
		
		[com.selrilio.clos.ClosElement(2)]
		public string friendId;
		
		public AddFriendResponseDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[3][];
		}
	}
}

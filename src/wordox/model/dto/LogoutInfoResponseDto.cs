/*
 * Root message carrying two long player ids, facebookPlayerId and guestPlayerId, as elements 1 and
 * 2.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(398466374u)]
	public class LogoutInfoResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long facebookPlayerId;
		[ClosElement(2)]
		public long guestPlayerId;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three null slots cover element numbers 0 to 2.
			return new Type[3][];
		}
	}
}

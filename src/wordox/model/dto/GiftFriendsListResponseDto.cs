using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1577397627u)]
	public class GiftFriendsListResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(GiftFriendsDto)
		})]
		public List<GiftFriendsDto> friends;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slot 0 matches no element, and slot 1 mirrors the ClosPossibleTypes of friends. Keep
			// the two in step if the list type changes.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(GiftFriendsDto)
				}
			};
		}
	}
}

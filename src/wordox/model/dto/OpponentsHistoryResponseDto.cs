using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1413206496u)]
	public class OpponentsHistoryResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(OpponentDto)
		})]
		public List<OpponentDto> opponents;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slot 1 mirrors the ClosPossibleTypes on opponents, and slot 0 matches no element.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(OpponentDto)
				}
			};
		}
	}
}

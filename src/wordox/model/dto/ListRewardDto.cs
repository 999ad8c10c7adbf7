using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1200172306u)]
	public class ListRewardDto : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(RewardDto)
		})]
		public List<RewardDto> rewards;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slot 1 matches the rewards field's element number and its ClosPossibleTypes.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(RewardDto)
				}
			};
		}
	}
}

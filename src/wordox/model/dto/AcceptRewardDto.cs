/*
 * Wraps a single RewardDto as element 1; because it is not a list field, its type-table slot is
 * null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
	[ClosRootElement(22349800u)]
	public class AcceptRewardDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public RewardDto reward;
		
		public AcceptRewardDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}

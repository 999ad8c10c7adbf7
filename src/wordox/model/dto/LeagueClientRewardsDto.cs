/*
 * Root message holding a league id, a list of LeagueClientRewardDto and a nested status, as
 * elements 1 to 3.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1722238645u)]
	public class LeagueClientRewardsDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long leagueId;
		[ClosElement(2), ClosPossibleTypes(new Type[]
		{
			typeof(LeagueClientRewardDto)
		})]
		public List<LeagueClientRewardDto> rewards;
		[ClosElement(3)]
		public LeagueClientStatusDto status;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Four slots cover elements 0 to 3. Only slot 2, for the rewards list, carries a type.
			return new Type[][]
			{
				null,
				null,
				new Type[]
				{
					typeof(LeagueClientRewardDto)
				},
				null
			};
		}
	}
}

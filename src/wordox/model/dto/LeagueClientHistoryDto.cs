using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1981137733u)]
	public class LeagueClientHistoryDto : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(LeagueClientLeagueInfoDto)
		})]
		public List<LeagueClientLeagueInfoDto> leagues;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slot 1 must stay in step with the ClosPossibleTypes on leagues. Slot 0 corresponds
			// to no element.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(LeagueClientLeagueInfoDto)
				}
			};
		}
	}
}

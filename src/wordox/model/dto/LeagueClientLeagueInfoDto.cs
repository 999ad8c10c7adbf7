/*
 * Root message describing one league: id, start and end as long values, a nested status and a
 * theme, tagged as elements 1 to 5.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(4176245832u)]
	public class LeagueClientLeagueInfoDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long leagueId;
		[ClosElement(2)]
		public long startDate;
		[ClosElement(3)]
		public long endDate;
		[ClosElement(4)]
		public LeagueClientStatusDto status;
		[ClosElement(5)]
		public LeagueClientLeagueTheme theme;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Six null slots cover elements 0 to 5, because no field declares possible types.
			return new Type[6][];
		}
	}
}

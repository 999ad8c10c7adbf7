/*
 * Root message for a player's league status. It holds the current league id, remaining time, level
 * and rank, plus nested finished, theme, level-evolve and zone objects, tagged as elements 1 to 8.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(3837382738u)]
	public class LeagueClientPlayerStatusDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long currentLeagueId;
		[ClosElement(2)]
		public long remainingTime;
		[ClosElement(3)]
		public LeagueClientFinishedDto finishedDto;
		[ClosElement(4)]
		public LeagueClientLeagueTheme theme;
		[ClosElement(5)]
		public LeagueClientLevelEvolveDto levelEvolve;
		[ClosElement(6)]
		public int level;
		[ClosElement(7)]
		public int rank;
		[ClosElement(8)]
		public LeagueZoneDto leagueZone;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Nine null slots cover element numbers 0 to 8, because none of the nested objects
			// declares possible types.
			return new Type[9][];
		}
	}
}

/*
 * Root message for a league result. It nests the player's rank entry, a reward, a status, a theme
 * and a cup, next to the league id, remaining reward time, level and nextLevel, tagged as elements
 * 1 to 9.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(2287116467u)]
	public class LeagueClientFinishedDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long leagueId;
		[ClosElement(2)]
		public LeagueClientPlayerRankDto playerRank;
		[ClosElement(3)]
		public LeagueClientRewardDto reward;
		[ClosElement(4)]
		public LeagueClientStatusDto status;
		[ClosElement(5)]
		public long remainingRewardTime;
		[ClosElement(6)]
		public LeagueClientLeagueTheme theme;
		[ClosElement(7)]
		public int level;
		[ClosElement(8)]
		public int nextLevel;
		[ClosElement(9)]
		public LeagueCupDto leagueCup;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Ten slots cover element numbers 0 to 9. All are null because none of these fields
			// carries a ClosPossibleTypes list.
			return new Type[10][];
		}
	}
}

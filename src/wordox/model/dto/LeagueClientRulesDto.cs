/*
 * Root message for league rules: league id, start and end dates as long values, maxRewardedRank,
 * maxPlayers, a status, and promotion and relegation counts, tagged as elements 1 to 8.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(1568849538u)]
	public class LeagueClientRulesDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long leagueId;
		[ClosElement(2)]
		public long startDate;
		[ClosElement(3)]
		public long endDate;
		[ClosElement(4)]
		public int maxRewardedRank;
		[ClosElement(5)]
		public int maxPlayers;
		[ClosElement(6)]
		public LeagueClientStatusDto status;
		[ClosElement(7)]
		public int nbRankPromoted;
		[ClosElement(8)]
		public int nbRankRelegate;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Nine null slots cover element numbers 0 to 8.
			return new Type[9][];
		}
	}
}

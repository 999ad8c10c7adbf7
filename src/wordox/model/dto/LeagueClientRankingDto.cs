/*
 * Root message for a league ranking. It holds a league id, a list of LeagueClientPlayerRankDto,
 * and nested finished, status, theme and rules objects, along with two remaining-time values and a
 * level, as elements 1 to 9.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1893015651u)]
	public class LeagueClientRankingDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long leagueId;
		[ClosElement(2), ClosPossibleTypes(new Type[]
		{
			typeof(LeagueClientPlayerRankDto)
		})]
		public List<LeagueClientPlayerRankDto> ranking;
		[ClosElement(3)]
		public LeagueClientFinishedDto finishedDto;
		[ClosElement(4)]
		public LeagueClientStatusDto status;
		[ClosElement(5)]
		public long remainingTime;
		[ClosElement(6)]
		public long rewardRemainingTime;
		[ClosElement(7)]
		public LeagueClientLeagueTheme theme;
		[ClosElement(8)]
		public LeagueClientRulesDto rules;
		[ClosElement(9)]
		public int level;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// There are ten slots for element numbers 0 to 9. Only slot 2, for ranking, is filled.
			// All other fields are scalars or single nested objects without a ClosPossibleTypes
			// list.
			return new Type[][]
			{
				null,
				null,
				new Type[]
				{
					typeof(LeagueClientPlayerRankDto)
				},
				null,
				null,
				null,
				null,
				null,
				null,
				null
			};
		}
	}
}

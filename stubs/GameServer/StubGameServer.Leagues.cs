// Stand-in for the game's REST server (not rebuilt): the leagues it runs one after another, their rankings, history and rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using wordox.model.dto;

namespace GameServer
{
	public partial class StubGameServer
	{
		/// <summary>The environment variable read at Start: the league length in seconds (default a week).</summary>
		public const string LEAGUE_DURATION_VARIABLE = "LEAGUE_DURATION_SECONDS";
		private const long DEFAULT_LEAGUE_DURATION_MILLIS = 7L * 24 * 3600 * 1000;
		private const int TOP_LEAGUE_LEVEL = 4;
		private const int FIRST_LEAGUE_LEVEL = 1;

		/// <summary>
		/// A league that has ended: its dates, its final ranking and rules, and each ranked player's
		/// result.
		/// </summary>
		private class League
		{
			public long id;
			public long start;
			public long end;
			public List<LeagueClientPlayerRankDto> ranking;
			public readonly Dictionary<long, LeagueClientFinishedDto> results = new Dictionary<long, LeagueClientFinishedDto>();
		}

		private readonly List<League> _endedLeagues = new List<League>();
		private readonly Dictionary<long, int> _leagueLevels = new Dictionary<long, int>();
		private readonly Dictionary<long, int> _wonBeforeLeague = new Dictionary<long, int>();
		private readonly Dictionary<long, LeagueClientFinishedDto> _unseenResults = new Dictionary<long, LeagueClientFinishedDto>();
		private readonly Dictionary<long, LeagueClientLevelEvolveDto> _unseenEvolves = new Dictionary<long, LeagueClientLevelEvolveDto>();
		private long _leagueId = 1L;
		private long _leagueStart;

		/// <summary>
		/// The length of each league in milliseconds. Start sets it from LEAGUE_DURATION_SECONDS;
		/// a new value applies to the league under way, which ends at its start plus this length.
		/// </summary>
		public long LeagueDurationMillis { get; set; }

		private void StartLeagues()
		{
			long seconds;
			LeagueDurationMillis = long.TryParse(Environment.GetEnvironmentVariable(LEAGUE_DURATION_VARIABLE), out seconds) && seconds > 0 ? seconds * 1000L : DEFAULT_LEAGUE_DURATION_MILLIS;
			_leagueStart = NowMillis();
		}

		private long LeagueEnd
		{
			get { return _leagueStart + LeagueDurationMillis; }
		}

		private static LeagueClientLeagueTheme LeagueTheme()
		{
			return new LeagueClientLeagueTheme { name = "Default1" };
		}

		private int LeagueLevel(Account account)
		{
			int level;
			return _leagueLevels.TryGetValue(account.id, out level) ? level : FIRST_LEAGUE_LEVEL;
		}

		/// <summary>Games won since the league under way started.</summary>
		private int LeaguePoints(Account account)
		{
			int before;
			return account.won - (_wonBeforeLeague.TryGetValue(account.id, out before) ? before : 0);
		}

		/// <summary>Every player held, by league points, then by arrival.</summary>
		private List<LeagueClientPlayerRankDto> Ranking()
		{
			return Ranking(_accounts.Values);
		}

		private List<LeagueClientPlayerRankDto> Ranking(IEnumerable<Account> players)
		{
			int rank = 0;
			return players.OrderByDescending(LeaguePoints).ThenBy(a => a.id).Select(a => new LeagueClientPlayerRankDto { name = a.name, picture = a.picture, publicId = a.publicId, rank = ++rank, score = LeaguePoints(a), playerLevel = 1 }).ToList();
		}

		private LeagueClientRulesDto LeagueRules(long id, long start, long end, LeagueClientStatusDto status)
		{
			return new LeagueClientRulesDto { leagueId = id, startDate = start, endDate = end, maxRewardedRank = 3, maxPlayers = 50, status = status, nbRankPromoted = 5, nbRankRelegate = 5 };
		}

		private LeagueClientRulesDto LeagueRules()
		{
			return LeagueRules(_leagueId, _leagueStart, LeagueEnd, LeagueClientStatusDto.NOT_FINISHED);
		}

		/// <summary>The zone of a rank, as the rules sent with the ranking place it.</summary>
		private static LeagueZoneDto Zone(int rank, LeagueClientRulesDto rules)
		{
			return rank <= rules.nbRankPromoted ? LeagueZoneDto.PROMOTION : rank > rules.maxPlayers - rules.nbRankRelegate ? LeagueZoneDto.RELEGATION : LeagueZoneDto.STAY;
		}

		private static List<LeagueClientRewardDto> LeagueRewards()
		{
			return new List<LeagueClientRewardDto>
			{
				new LeagueClientRewardDto { startRanking = 1, endRanking = 1, nbCoins = 500, nbJoker = 5 },
				new LeagueClientRewardDto { startRanking = 2, endRanking = 2, nbCoins = 300, nbJoker = 3 },
				new LeagueClientRewardDto { startRanking = 3, endRanking = 3, nbCoins = 100, nbJoker = 1 },
			};
		}

		/// <summary>
		/// Absent: none of the player's games was played while the league ran.
		/// </summary>
		private bool AbsentFromLeague(Account account)
		{
			return !_games.Values.Any(g => SeatOf(g, account.id) >= 0 && g.lastPlayed >= _leagueStart / 1000L);
		}

		/// <summary>
		/// Once the league under way has passed its end, it ends: the players who played in it are
		/// ranked, each moves by the zone of their rank and a rewarded rank credits its reward's coins
		/// and jokers to the player; an absent player is left out of the ranking and goes down one
		/// league. The next league starts now.
		/// </summary>
		private void RollLeagues()
		{
			if (NowMillis() < LeagueEnd)
			{
				return;
			}
			List<Account> absent = _accounts.Values.Where(AbsentFromLeague).ToList();
			League league = new League { id = _leagueId, start = _leagueStart, end = LeagueEnd, ranking = Ranking(_accounts.Values.Except(absent)) };
			LeagueClientRulesDto rules = LeagueRules(league.id, league.start, league.end, LeagueClientStatusDto.FINISHED_AND_REWARDABLE);
			foreach (Account account in _accounts.Values)
			{
				int level = LeagueLevel(account);
				LeagueClientPlayerRankDto rank = league.ranking.FirstOrDefault(r => r.publicId == account.publicId);
				LeagueZoneDto zone = rank == null ? LeagueZoneDto.RELEGATION : Zone(rank.rank, rules);
				int next = Math.Max(0, Math.Min(TOP_LEAGUE_LEVEL, level + (zone == LeagueZoneDto.PROMOTION ? 1 : zone == LeagueZoneDto.RELEGATION ? -1 : 0)));
				_unseenResults.Remove(account.id);
				_unseenEvolves.Remove(account.id);
				if (rank != null)
				{
					LeagueClientRewardDto reward = LeagueRewards().FirstOrDefault(r => rank.rank >= r.startRanking && rank.rank <= r.endRanking);
					if (reward != null)
					{
						account.coins += reward.nbCoins;
						account.jokers += reward.nbJoker;
					}
					league.results[account.id] = _unseenResults[account.id] = new LeagueClientFinishedDto { leagueId = league.id, playerRank = rank, reward = reward, status = LeagueClientStatusDto.FINISHED_AND_REWARDABLE, theme = LeagueTheme(), level = level, nextLevel = next };
				}
				else if (next != level)
				{
					_unseenEvolves[account.id] = new LeagueClientLevelEvolveDto { lastLevel = level, nextLevel = next };
				}
				_leagueLevels[account.id] = next;
				_wonBeforeLeague[account.id] = account.won;
			}
			_endedLeagues.Insert(0, league);
			_leagueId++;
			_leagueStart = NowMillis();
		}

		/// <summary>
		/// The first status after a league ended carries its result, or an absent player's league
		/// change; later ones do not.
		/// </summary>
		private object LeagueStatus(Call call)
		{
			Account me = Me(call);
			RollLeagues();
			LeagueClientPlayerRankDto mine = Ranking().FirstOrDefault(r => r.publicId == me.publicId);
			LeagueClientFinishedDto finished;
			LeagueClientLevelEvolveDto evolve;
			_unseenResults.TryGetValue(me.id, out finished);
			_unseenEvolves.TryGetValue(me.id, out evolve);
			_unseenResults.Remove(me.id);
			_unseenEvolves.Remove(me.id);
			return new LeagueClientPlayerStatusDto
			{
				currentLeagueId = _leagueId,
				remainingTime = Math.Max(0L, LeagueEnd - NowMillis()),
				finishedDto = finished,
				theme = LeagueTheme(),
				levelEvolve = evolve,
				level = LeagueLevel(me),
				rank = mine != null ? mine.rank : 0,
				leagueZone = mine != null ? Zone(mine.rank, LeagueRules()) : LeagueZoneDto.STAY,
			};
		}

		/// <summary>The league under way, or an ended one by its id with its final ranking.</summary>
		private object LeagueRanking(Call call)
		{
			Account me = Me(call);
			RollLeagues();
			League ended = _endedLeagues.FirstOrDefault(l => l.id == call.Long("leagueId"));
			if (ended == null)
			{
				return new LeagueClientRankingDto
				{
					leagueId = _leagueId,
					ranking = Ranking(),
					status = LeagueClientStatusDto.NOT_FINISHED,
					remainingTime = Math.Max(0L, LeagueEnd - NowMillis()),
					theme = LeagueTheme(),
					rules = LeagueRules(),
					level = LeagueLevel(me),
				};
			}
			LeagueClientFinishedDto mine;
			ended.results.TryGetValue(me.id, out mine);
			return new LeagueClientRankingDto
			{
				leagueId = ended.id,
				ranking = ended.ranking,
				finishedDto = mine,
				status = LeagueClientStatusDto.FINISHED_AND_REWARDABLE,
				theme = LeagueTheme(),
				rules = LeagueRules(ended.id, ended.start, ended.end, LeagueClientStatusDto.FINISHED_AND_REWARDABLE),
				level = mine != null ? mine.level : LeagueLevel(me),
			};
		}

		private object LeagueRulesOf(Call call)
		{
			RollLeagues();
			League ended = _endedLeagues.FirstOrDefault(l => l.id == call.Long("leagueId"));
			return ended == null ? LeagueRules() : LeagueRules(ended.id, ended.start, ended.end, LeagueClientStatusDto.FINISHED_AND_REWARDABLE);
		}

		private object LeagueRewardsOf(Call call)
		{
			RollLeagues();
			bool ended = _endedLeagues.Any(l => l.id == call.Long("leagueId"));
			return new LeagueClientRewardsDto { leagueId = ended ? call.Long("leagueId") : _leagueId, rewards = LeagueRewards(), status = ended ? LeagueClientStatusDto.FINISHED_AND_REWARDABLE : LeagueClientStatusDto.NOT_FINISHED };
		}

		/// <summary>The ended leagues the caller was ranked in, the last one first.</summary>
		private object LeagueHistory(Call call)
		{
			Account me = Me(call);
			RollLeagues();
			return new LeagueClientHistoryDto { leagues = _endedLeagues.Where(l => l.results.ContainsKey(me.id)).Select(l => new LeagueClientLeagueInfoDto { leagueId = l.id, startDate = l.start, endDate = l.end, status = LeagueClientStatusDto.FINISHED_AND_REWARDABLE, theme = LeagueTheme() }).ToList() };
		}

		#region rewards
		/// <summary>No reward waits in a list: a league's reward is credited when the league ends.</summary>
		private object Rewards(Call call)
		{
			Me(call);
			RollLeagues();
			return new ListRewardDto { rewards = new List<RewardDto>() };
		}

		private object AcceptReward(Call call)
		{
			Me(call);
			return Error("RW0000", "unknown reward");
		}
		#endregion
	}
}

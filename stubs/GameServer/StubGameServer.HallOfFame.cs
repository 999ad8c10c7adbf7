// Stand-in for the game's REST server (not rebuilt): the hall of fame of the month under way, drawn from the players and games it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using wordox.model.dto;

namespace GameServer
{
	public partial class StubGameServer
	{
		private const int HALL_OF_FAME_SIZE = 10;

		/// <summary>
		/// The month under way: start in Unix seconds and seconds left. Listed: the players in the
		/// hall of fame who finished a game this month, the best by games won, the most active by
		/// games finished, each with the last game they finished.
		/// </summary>
		private object HallOfFame(Call call)
		{
			DateTime now = DateTime.UtcNow;
			DateTime start = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
			long since = (long)(start - DateTime.UnixEpoch).TotalSeconds;
			var listed = _accounts.Values.Where(a => a.inHallOfFame)
				.Select(a => new { account = a, games = _games.Values.Where(g => g.finished && g.lastPlayed >= since && SeatOf(g, a.id) >= 0).ToList() })
				.Where(p => p.games.Count > 0).ToList();
			return new HallOfFameResponseDto
			{
				startTime = since,
				remainingTime = (long)(start.AddMonths(1) - now).TotalSeconds,
				bestPlayers = listed.OrderByDescending(p => p.account.won).ThenBy(p => p.account.id).Take(HALL_OF_FAME_SIZE).Select(p => HallOfFamePlayer(p.account, p.games)).ToList(),
				mostActivePlayers = listed.OrderByDescending(p => p.games.Count).ThenBy(p => p.account.id).Take(HALL_OF_FAME_SIZE).Select(p => HallOfFamePlayer(p.account, p.games)).ToList(),
			};
		}

		private HallOfFamePlayerInfoDto HallOfFamePlayer(Account account, List<Game> games)
		{
			Game last = games.OrderBy(g => g.lastPlayed).ThenBy(g => g.id).Last();
			return new HallOfFamePlayerInfoDto { name = account.name, color = last.colors[SeatOf(last, account.id)], picture = account.picture, publicId = account.publicId, level = 1, leagueLevel = LeagueLevel(account), lastGameId = last.id };
		}
	}
}

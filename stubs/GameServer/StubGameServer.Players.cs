// Stand-in for the game's REST server (not rebuilt): the players, their lists, the shop, leagues and chat it holds in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using wordox.model.dto;

namespace GameServer
{
	public partial class StubGameServer
	{
		private const string LETTERS_AND_DIGITS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		private const long LEAGUE_ID = 1L;
		private const long LEAGUE_DURATION_MILLIS = 7L * 24 * 3600 * 1000;
		private const int DAILY_BONUS_COINS = 50;

		private class Account
		{
			public long id;
			public string publicId;
			public string name;
			public string locale = "en_US";
			public string picture;
			public int coins = 500;
			public int jokers = 5;
			public int won;
			public int lost;
			public int refused;
			public int wonCoins;
			public long created;
			public long nextBonus;
			public int pictures;
			public bool inHallOfFame = true;
			public readonly List<string> friends = new List<string>();
			public readonly List<string> blocked = new List<string>();
		}

		private readonly Dictionary<long, Account> _accounts = new Dictionary<long, Account>();
		private readonly Dictionary<string, byte[]> _pictures = new Dictionary<string, byte[]>();
		private readonly Dictionary<string, List<ChatMessageDto>> _rooms = new Dictionary<string, List<ChatMessageDto>>();
		private readonly Dictionary<string, List<long>> _roomBlockers = new Dictionary<string, List<long>>();
		private readonly Dictionary<string, long> _read = new Dictionary<string, long>();
		private readonly Dictionary<string, long> _hidden = new Dictionary<string, long>();
		private readonly Random _random = new Random();
		private long _nextPlayerId = 1000L;
		private long _nextMessageId = 1L;
		private long _leagueStart;

		#region accounts
		/// <summary>
		/// The caller named by playerId. An id the stand-in does not know (a guest saved by an earlier
		/// run: nothing is kept between runs) gets a fresh record under that id; no id gives a blank,
		/// unkept record.
		/// </summary>
		private Account Me(Call call)
		{
			long id = call.Long("playerId");
			Account account;
			if (id <= 0L)
			{
				return new Account { publicId = string.Empty, name = string.Empty };
			}
			return _accounts.TryGetValue(id, out account) ? account : NewAccount(id);
		}

		private Account NewAccount(long id)
		{
			if (id <= 0L)
			{
				id = _nextPlayerId;
			}
			_nextPlayerId = Math.Max(_nextPlayerId, id + 1);
			string publicId;
			do
			{
				publicId = new string(Enumerable.Range(0, 6).Select(i => LETTERS_AND_DIGITS[_random.Next(LETTERS_AND_DIGITS.Length)]).ToArray());
			}
			while (ByPublicId(publicId) != null);
			Account account = new Account { id = id, publicId = publicId, name = "Guest" + id, created = Now() };
			_accounts[id] = account;
			return account;
		}

		private Account ByPublicId(string publicId)
		{
			return _accounts.Values.FirstOrDefault(a => a.publicId == publicId);
		}

		/// <summary>
		/// A guest without a player id is a new player; a Facebook token (never sent here, the
		/// Facebook stand-in logs nobody in) is not checked.
		/// </summary>
		private object Connect(Call call)
		{
			bool isNew = call.Long("playerId") <= 0L;
			Account me = isNew ? NewAccount(0L) : Me(call);
			return new FacebookConnectResponseDto { id = me.id, username = me.name, picture = me.picture, largePicture = me.picture, publicId = me.publicId, timestamp = NowMillis(), userId = me.id, isNewPlayer = isNew };
		}

		private object UpdateData(Call call)
		{
			Account me = Me(call);
			me.name = string.IsNullOrEmpty(call["name"]) ? me.name : call["name"];
			me.locale = call["locale"] ?? me.locale;
			return Done();
		}

		/// <summary>
		/// The picture is kept in memory and served back under Url/pictures/.
		/// </summary>
		private object UpdatePicture(Call call)
		{
			Account me = Me(call);
			if (call.file == null || call.file.Length == 0)
			{
				return Error("PH0000", "no picture");
			}
			string file = me.id + "-" + (++me.pictures) + ".jpg";
			_pictures[file] = call.file;
			me.picture = Url + "/pictures/" + file;
			return new PlayerPictureDto { picture = me.picture, pictureMedium = me.picture };
		}

		private object UserStats(Call call)
		{
			Account me = Me(call);
			return new UserStatsResponseDto
			{
				nbWonGames = me.won,
				nbLostGames = me.lost,
				nbWonCoins = me.wonCoins,
				globalWinStreak = new WinStreakDto(),
				wordsCounter = new CounterDto(),
				scoresCounter = new CounterDto(),
				level = Level(me),
				scoreMaxRange = 100,
				leagueLevel = 1,
			};
		}

		private object Profile(Call call)
		{
			Account me = Me(call);
			Account other = ByPublicId(call["opponentId"]);
			if (other == null)
			{
				return Error("ID1007", "unknown friend code");
			}
			return new PlayerProfileResponseDto
			{
				nbWonGames = other.won,
				nbLostGames = other.lost,
				nbWonCoins = other.wonCoins,
				nbFriends = other.friends.Count,
				createUnixTimestamp = other.created,
				opponentPictureUrl = other.picture,
				canBeFriends = other != me && !me.friends.Contains(other.publicId),
				areAlreadyFriends = me.friends.Contains(other.publicId),
				level = Level(other),
				scoreMaxRange = 100,
				leagueLevel = 1,
			};
		}

		private object Opponents(Call call)
		{
			Account me = Me(call);
			OpponentsHistoryResponseDto dto = new OpponentsHistoryResponseDto { opponents = new List<OpponentDto>() };
			foreach (Game game in _games.Values.Reverse())
			{
				int seat = SeatOf(game, me.id);
				Account other;
				if (seat >= 0 && _accounts.TryGetValue(game.seat[1 - seat], out other) && other != me && !dto.opponents.Any(o => o.publicId == other.publicId))
				{
					dto.opponents.Add(new OpponentDto { name = other.name, picture = other.picture, publicId = other.publicId, level = Level(other) });
				}
			}
			return dto;
		}

		private object FriendStats(Call call)
		{
			Account me = Me(call);
			FriendsStatsListResponseDto dto = new FriendsStatsListResponseDto { items = new List<FriendsStatsListItemDto>() };
			foreach (Account friend in me.friends.Select(ByPublicId).Where(a => a != null))
			{
				dto.items.Add(new FriendsStatsListItemDto { opponentName = friend.name, opponentPictureUrl = friend.picture, publicId = friend.publicId, opponentLevel = Level(friend) });
			}
			return dto;
		}

		private object NewFriend(Call call)
		{
			Account me = Me(call);
			Account friend = ByPublicId(call["opponentId"]);
			if (friend == null || friend == me)
			{
				return Error("ID1007", "unknown friend code");
			}
			if (!me.friends.Contains(friend.publicId))
			{
				me.friends.Add(friend.publicId);
			}
			return new AddFriendResponseDto { playerId = me.id, friendId = friend.publicId };
		}

		private object DeleteFriend(Call call)
		{
			Account me = Me(call);
			me.friends.Remove(call["opponentId"]);
			return new DeleteFriendResponseDto { playerId = me.id, friendId = call["opponentId"] };
		}

		private object Block(Call call)
		{
			Account me = Me(call);
			me.friends.Remove(call["opponentId"]);
			if (!me.blocked.Contains(call["opponentId"]))
			{
				me.blocked.Add(call["opponentId"]);
			}
			return new BlockPlayerResponseDto { success = true };
		}

		private static UserInventoryResponseDto Inventory(Account me)
		{
			return new UserInventoryResponseDto { coinsCount = me.coins, jokerCount = me.jokers };
		}

		/// <summary>
		/// One bonus a day: when it is due the coins are credited and the next one is a day away;
		/// otherwise nothing is gained.
		/// </summary>
		private object DailyBonus(Call call)
		{
			Account me = Me(call);
			int coins = 0;
			if (me.nextBonus <= Now())
			{
				coins = DAILY_BONUS_COINS;
				me.coins += coins;
				me.nextBonus = Now() + 24 * 3600;
			}
			return new DailyBonusResponseDto { coins = coins, nextDailyBonusTimesamp = me.nextBonus };
		}

		private static MessageCountDto Count()
		{
			return new MessageCountDto { current = 0, max = 10 };
		}

		private string ShareText(Call call)
		{
			return "Play the word game with me! My friend code: " + Me(call).publicId;
		}
		#endregion

		#region settings and shop
		/// <summary>
		/// The config properties SvcConfigManager reads where their built-in fallback would not do
		/// (time sync tries, image downloads, local league skins, no ads, chat history clearing).
		/// </summary>
		private object Properties(Call call)
		{
			Dictionary<string, string> properties = new Dictionary<string, string>
			{
				{ "logging.level", "INFO" },
				{ "network.timeout", "30" },
				{ "network.maxAppPauseDurationBeforeFlush", "600" },
				{ "network.playerStartAppPauseDuration", "60" },
				{ "timeSync.tolerance", "5" },
				{ "timeSync.pauseDuration", "5" },
				{ "timeSync.pauseReqCount", "3" },
				{ "timeSync.failReqCount", "6" },
				{ "cache.images.simultaneousCount", "2" },
				{ "game.countdownIsVisible", "False" },
				{ "game.cancelPopupDelay", "86400" },
				{ "limit.FirstWord.Popup", "3" },
				{ "rating.condition", "10" },
				{ "rating.condition.after.upgrade", "10" },
				{ "Skin.League.Use.RemoteBundle", "False" },
				{ "Skin.League.Use.LocalBundle", "False" },
				{ "incentiveAdAvailable", "False" },
				{ "chathistoric", "True" },
			};
			return new PropertiesDto { entries = properties.Select(p => new EntryDto { key = p.Key, value = p.Value }).ToList(), version = "1" };
		}

		/// <summary>
		/// A few real-money coin and joker packs (the store stand-in sells nothing). A client that
		/// already holds this catalogue version gets a null version, meaning "unchanged".
		/// </summary>
		private object Shop(Call call)
		{
			if (call["v"] == "1")
			{
				return new StoreProductsResponseDto();
			}
			return new StoreProductsResponseDto
			{
				coins = new List<ProductDto>
				{
					new ProductDto { id = "coins_500", name = "500 coins", price = 0.99f, quantity = 500, currency = "EUR", type = "c" },
					new ProductDto { id = "coins_1500", name = "1500 coins", price = 1.99f, quantity = 1500, offered = 200, currency = "EUR", type = "c" },
				},
				jokers = new List<ProductDto>
				{
					new ProductDto { id = "jokers_5", name = "5 jokers", price = 0.99f, quantity = 5, currency = "EUR", type = "c" },
					new ProductDto { id = "jokers_15", name = "15 jokers", price = 1.99f, quantity = 15, offered = 2, currency = "EUR", type = "c" },
				},
				version = "1",
			};
		}

		/// <summary>
		/// The month under way: start in Unix seconds and seconds left. Nobody is listed.
		/// </summary>
		private object HallOfFame(Call call)
		{
			DateTime now = DateTime.UtcNow;
			DateTime start = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
			return new HallOfFameResponseDto
			{
				startTime = (long)(start - DateTime.UnixEpoch).TotalSeconds,
				remainingTime = (long)(start.AddMonths(1) - now).TotalSeconds,
			};
		}
		#endregion

		#region leagues
		/// <summary>
		/// One league, started with the server and lasting a week (times in milliseconds); every
		/// known player is in it, ranked by games won.
		/// </summary>
		private long LeagueEnd
		{
			get { return _leagueStart + LEAGUE_DURATION_MILLIS; }
		}

		private static LeagueClientLeagueTheme LeagueTheme()
		{
			return new LeagueClientLeagueTheme { name = "Default1" };
		}

		private List<LeagueClientPlayerRankDto> Ranking()
		{
			int rank = 0;
			return _accounts.Values.OrderByDescending(a => a.won).Select(a => new LeagueClientPlayerRankDto { name = a.name, picture = a.picture, publicId = a.publicId, rank = ++rank, score = a.won, playerLevel = 1 }).ToList();
		}

		private object LeagueStatus(Call call)
		{
			Account me = Me(call);
			LeagueClientPlayerRankDto mine = Ranking().FirstOrDefault(r => r.publicId == me.publicId);
			return new LeagueClientPlayerStatusDto
			{
				currentLeagueId = LEAGUE_ID,
				remainingTime = Math.Max(0L, LeagueEnd - NowMillis()),
				theme = LeagueTheme(),
				level = 1,
				rank = mine != null ? mine.rank : 0,
				leagueZone = LeagueZoneDto.STAY,
			};
		}

		private object LeagueRanking(Call call)
		{
			Me(call);
			return new LeagueClientRankingDto
			{
				leagueId = LEAGUE_ID,
				ranking = Ranking(),
				status = LeagueClientStatusDto.NOT_FINISHED,
				remainingTime = Math.Max(0L, LeagueEnd - NowMillis()),
				theme = LeagueTheme(),
				rules = LeagueRules(),
				level = 1,
			};
		}

		private LeagueClientRulesDto LeagueRules()
		{
			return new LeagueClientRulesDto { leagueId = LEAGUE_ID, startDate = _leagueStart, endDate = LeagueEnd, maxRewardedRank = 3, maxPlayers = 50, status = LeagueClientStatusDto.NOT_FINISHED, nbRankPromoted = 5, nbRankRelegate = 5 };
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
		#endregion

		#region chat
		/// <summary>
		/// Each online game has a room "room&lt;gameId&gt;". Unread = messages of others past the
		/// caller's read mark.
		/// </summary>
		private List<ChatMessageDto> Room(string roomId)
		{
			List<ChatMessageDto> room;
			if (!_rooms.TryGetValue(roomId ?? string.Empty, out room))
			{
				room = _rooms[roomId ?? string.Empty] = new List<ChatMessageDto>();
			}
			return room;
		}

		private long Mark(Dictionary<string, long> marks, string roomId, long playerId)
		{
			long mark;
			return marks.TryGetValue(roomId + "/" + playerId, out mark) ? mark : 0L;
		}

		private object ChatCount(Call call)
		{
			Account me = Me(call);
			ChatUnreadMessageCountResponseDto dto = new ChatUnreadMessageCountResponseDto { count = new List<ChatUnreadMessageCountDto>() };
			foreach (string roomId in (call["roomId"] ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				long read = Math.Max(Mark(_read, roomId, me.id), Mark(_hidden, roomId, me.id));
				dto.count.Add(new ChatUnreadMessageCountDto { roomId = roomId, count = Room(roomId).Count(m => m.userId != me.id && m.id > read) });
			}
			return dto;
		}

		private object ChatMessages(Call call)
		{
			Account me = Me(call);
			string roomId = call["roomId"];
			long after = Math.Max(call.Long("lastMessageId"), Mark(_hidden, roomId, me.id));
			long read = Mark(_read, roomId, me.id);
			return new ChatMessageListResponseDto
			{
				roomId = roomId,
				messages = Room(roomId).Where(m => m.id > after).Select(m => new ChatMessageDto { id = m.id, userId = m.userId, content = m.content, time = m.time, isNew = m.userId != me.id && m.id > read }).ToList(),
				blockers = Blockers(roomId),
			};
		}

		private object ChatSend(Call call)
		{
			Account me = Me(call);
			ChatMessageDto message = new ChatMessageDto { id = _nextMessageId++, userId = me.id, content = call["message"], time = NowMillis() };
			Room(call["roomId"]).Add(message);
			return new ChatSendMessageResponseDto { messageId = message.id };
		}

		private object ChatLock(Call call)
		{
			Account me = Me(call);
			string roomId = call["roomId"] ?? string.Empty;
			List<long> blockers;
			if (!_roomBlockers.TryGetValue(roomId, out blockers))
			{
				blockers = _roomBlockers[roomId] = new List<long>();
			}
			blockers.Remove(me.id);
			if (call.Flag("lock"))
			{
				blockers.Add(me.id);
			}
			return new ChatLockResponseDto { blockers = Blockers(roomId) };
		}

		private List<ChatRoomBlocker> Blockers(string roomId)
		{
			List<long> blockers;
			_roomBlockers.TryGetValue(roomId ?? string.Empty, out blockers);
			return (blockers ?? new List<long>()).Select(id => new ChatRoomBlocker { userId = id }).ToList();
		}
		#endregion
	}
}

// Stand-in for the game's REST server (not rebuilt): the players, their lists, the shop and chat it holds in memory.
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
		private const int DAILY_BONUS_COINS = 50;
		private const int RUBY_COINS = 100;

		private class Account
		{
			public long id;
			public string publicId;
			public string name;
			public string locale = "en_US";
			public string picture;
			public int coins = 500;
			public int jokers = 5;
			public int rubies;
			public bool stopAds;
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
		private readonly HashSet<string> _purchaseTokens = new HashSet<string>();
		private long _nextPlayerId = 1000L;
		private long _nextMessageId = 1L;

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
			Account account = new Account { id = id, publicId = PublicIdOf(id), name = "Guest" + id, created = Now() };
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
				leagueLevel = LeagueLevel(me),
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
				leagueLevel = LeagueLevel(other),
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
				if (seat >= 0 && _accounts.TryGetValue(game.seat[1 - seat], out other) && other != me && !Blocks(me, other) && !dto.opponents.Any(o => o.publicId == other.publicId))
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

		/// <summary>The blocked player leaves the caller's friends, and each unfinished game between them is lost by the caller.</summary>
		private object Block(Call call)
		{
			Account me = Me(call);
			me.friends.Remove(call["opponentId"]);
			if (!me.blocked.Contains(call["opponentId"]))
			{
				me.blocked.Add(call["opponentId"]);
			}
			Account other = ByPublicId(call["opponentId"]);
			foreach (Game game in _games.Values.Where(g => !g.finished && other != null && other != me && SeatOf(g, other.id) >= 0 && SeatOf(g, me.id) >= 0).ToList())
			{
				Lose(game, SeatOf(game, me.id));
			}
			return new BlockPlayerResponseDto { success = true };
		}

		private static UserInventoryResponseDto Inventory(Account me)
		{
			return new UserInventoryResponseDto { coinsCount = me.coins, jokerCount = me.jokers, rubyCount = me.rubies, stopAds = me.stopAds };
		}

		/// <summary>
		/// The player's rubies become coins (RUBY_COINS each); the answer is the inventory after.
		/// </summary>
		private object ChangeRuby(Call call)
		{
			Account me = Me(call);
			me.coins += me.rubies * RUBY_COINS;
			me.rubies = 0;
			return Inventory(me);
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
		/// (time sync tries, image downloads, local league skins, no ads, chat history clearing, the
		/// special offer popup's variant A, a day between refills of the suggestions).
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
				{ "incentiveAdAvailable", "True" },
				{ "shop.special.abtesting.coins", "0" },
				{ "shop.special.abtesting.jokers", "0" },
				{ "chathistoric", "True" },
				{ "limit.TimeLeft.Draw", "86400" },
				{ "gamesuggestions.refreshdelayInSecs", "86400" },
			};
			return new PropertiesDto { entries = properties.Select(p => new EntryDto { key = p.Key, value = p.Value }).ToList(), version = "1" };
		}

		/// <summary>
		/// The shop's catalogue: real-money coin and joker packs (those with an offered part are
		/// special offers, "special.coins…" also in the coins-short offer), rubies and the no-ads
		/// feature. A client that already holds this catalogue version gets a null version, meaning
		/// "unchanged".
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
					new ProductDto { id = "special.coins_3000", name = "3000 coins", price = 2.99f, quantity = 3000, offered = 1000, currency = "EUR", type = "c" },
				},
				jokers = new List<ProductDto>
				{
					new ProductDto { id = "jokers_5", name = "5 jokers", price = 0.99f, quantity = 5, currency = "EUR", type = "c" },
					new ProductDto { id = "jokers_15", name = "15 jokers", price = 1.99f, quantity = 15, offered = 2, currency = "EUR", type = "c" },
				},
				ruby = new List<ProductDto>
				{
					new ProductDto { id = "rubies_10", name = "10 rubies", price = 0.99f, quantity = 10, currency = "EUR", type = "c" },
				},
				features = new List<ProductDto>
				{
					new ProductDto { id = "stopads", name = "No ads", price = 2.99f, quantity = 1, currency = "EUR", type = "nc" },
				},
				version = "1",
			};
		}

		/// <summary>
		/// The phone's billing validates a paid purchase here (the store's transaction URL): a
		/// product of the catalogue, a purchase token not seen before; the pack goes to the player.
		/// </summary>
		private object ValidatePurchase(Call call)
		{
			Account me = Me(call);
			StoreProductsResponseDto shop = (StoreProductsResponseDto)Shop(call);
			ProductDto product = shop.coins.Concat(shop.jokers).Concat(shop.ruby).Concat(shop.features).FirstOrDefault(p => p.id == call["productId"]);
			if (product == null || string.IsNullOrEmpty(call["token"]) || !_purchaseTokens.Add(call["token"]))
			{
				return Error("SH0001", "purchase not valid");
			}
			if (shop.coins.Contains(product))
			{
				me.coins += product.quantity;
			}
			else if (shop.jokers.Contains(product))
			{
				me.jokers += product.quantity;
			}
			else if (shop.ruby.Contains(product))
			{
				me.rubies += product.quantity;
			}
			else
			{
				me.stopAds = true;
			}
			return Done();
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

// Stand-in for the game's REST server (not rebuilt): the games it holds in memory; a played word is put on the board as sent.
using System;
using System.Collections.Generic;
using System.Linq;
using wordox.model.dto;

namespace GameServer
{
	public partial class StubGameServer
	{
		private const int BOARD_SIZE = 9;
		private const int RACK_SIZE = 6;
		private const int TOTAL_POINTS = 25;
		private const int SKIPS_AVAILABLE = 3;
		// Draw weights: one entry per tile of a common letter bag.
		private const string LETTER_BAG = "AAAAAAAAABBCCDDDDEEEEEEEEEEEEFFGGGHHIIIIIIIIIJKLLLLMMNNNNNNOOOOOOOOPPQRRRRRRSSSSTTTTTTUUUUVVWWXYYZ";

		/// <summary>
		/// Seat 0 is the creator, seat 1 the opponent: a known player, or nobody (0) when no one is
		/// matched. In a pass-and-play game both seats are the creator. The rack is shared, as the
		/// client shows it: the mover's leftover letters pass to the other seat with the refill.
		/// old and delta are the last move, which /game/load2 replays.
		/// </summary>
		private class Game
		{
			public long id;
			public GameTypeDto type;
			public string locale;
			public string roomId;
			public BetConfDto bet;
			public long[] seat = new long[2];
			public string[] names = new string[2];
			public string[] pictures = new string[2];
			public string[] colors = { "PINK", "ORANGE" };
			public bool[] paid = new bool[2];
			public bool[] moved = new bool[2];
			public int[] score = new int[2];
			public int[] played = new int[2];
			public int[] longest = new int[2];
			public List<BoardLetterDto> board = new List<BoardLetterDto>();
			public List<string> rack = new List<string>();
			public List<CharacterDto> firstRack;
			public List<GameReplayStepResponseDto> steps = new List<GameReplayStepResponseDto>();
			public int active;
			public int version = 1;
			public int passes;
			public int[] skips = { SKIPS_AVAILABLE, SKIPS_AVAILABLE };
			public bool waiting;
			public bool freeJoker;
			public BoardMessageDto message = BoardMessageDto.INITIAL_PLAY;
			public GameStateValueDto state = new WaitingForInitialMoveState();
			public int statePlayer;
			public bool finished;
			public long created;
			public long lastPlayed;
			public long deadline;
			public int nudges;
			public OldGameState old;
			public DeltaGameState delta;
		}

		private readonly Dictionary<long, Game> _games = new Dictionary<long, Game>();
		private long _nextGameId = 1L;

		#region conf
		private static readonly BetConfDto[] BETS =
		{
			new BetConfDto { id = "b0", bet = 0, gain = 0 },
			new BetConfDto { id = "b25", bet = 25, gain = 45 },
			new BetConfDto { id = "b50", bet = 50, gain = 90 },
			new BetConfDto { id = "b100", bet = 100, gain = 180, minEloLevel = 2 },
			new BetConfDto { id = "b250", bet = 250, gain = 450, minEloLevel = 3 },
		};

		/// <summary>
		/// The higher bets need a level (minEloLevel); a missing or unknown bet id is the free one.
		/// </summary>
		private static BetConfDto Bet(string betId)
		{
			return BETS.FirstOrDefault(b => b.id == betId) ?? BETS[0];
		}

		private static GameConfigsDto GameConfigs()
		{
			GameConfigsDto dto = new GameConfigsDto { betConfs = BETS.ToList(), gameConfs = new List<GameConfDto>() };
			foreach (GameTypeDto type in new GameTypeDto[] { GameTypeDto.PASS_AND_PLAY, GameTypeDto.RANDOM, GameTypeDto.FACEBOOK, GameTypeDto.FRIEND_CODE, GameTypeDto.BET_AND_WIN, GameTypeDto.PLAYER_CODE, GameTypeDto.REMOTE_AI })
			{
				IEnumerable<BetConfDto> bets = type == GameTypeDto.PASS_AND_PLAY ? BETS.Take(1) : type == GameTypeDto.BET_AND_WIN ? BETS.Skip(1) : BETS.Take(4);
				dto.gameConfs.Add(new GameConfDto { type = type, maxTurnDurationInSeconds = 48 * 3600, betIds = bets.Select(b => new BetIdDto { id = b.id }).ToList() });
			}
			return dto;
		}

		private static ConfigurationDto BoardConfiguration()
		{
			ConfigurationDto dto = new ConfigurationDto { width = BOARD_SIZE, height = BOARD_SIZE, boxes = new List<BoxDto>() };
			for (int y = 0; y < BOARD_SIZE; y++)
			{
				for (int x = 0; x < BOARD_SIZE; x++)
				{
					bool corner = (x == 0 || x == BOARD_SIZE - 1) && (y == 0 || y == BOARD_SIZE - 1);
					dto.boxes.Add(new BoxDto { box = corner ? BoxTypeDto.VORTEX : BoxTypeDto.EMPTY });
				}
			}
			return dto;
		}
		#endregion

		#region views of a game
		private static int SeatOf(Game game, long playerId)
		{
			return game.seat[0] == playerId ? 0 : game.seat[1] == playerId ? 1 : -1;
		}

		private Account SeatAccount(Game game, int seat)
		{
			Account account;
			return _accounts.TryGetValue(game.seat[seat], out account) ? account : null;
		}

		private PlayerInfoDto PlayerInfo(Game game, int seat)
		{
			Account account = SeatAccount(game, seat);
			string picture = account != null ? account.picture : game.pictures[seat];
			return new PlayerInfoDto { name = account != null ? account.name : game.names[seat] ?? string.Empty, color = game.colors[seat], picture = picture, pictureMedium = picture, publicId = account != null ? account.publicId : string.Empty, level = Level(account) };
		}

		private static PlayerScoreDto Score(Game game, int seat)
		{
			return new PlayerScoreDto { score = game.score[seat], star = 0 };
		}

		private static List<CharacterDto> Characters(List<string> letters)
		{
			return letters.Select(l => new CharacterDto { value = l }).ToList();
		}

		private static GameStateDto State(Game game)
		{
			return new GameStateDto { value = game.state, isFinished = game.finished, statePlayerIndex = game.statePlayer };
		}

		private static bool IsLocal(Game game)
		{
			return game.type == GameTypeDto.PASS_AND_PLAY;
		}

		private static bool Accepted(Game game)
		{
			return IsLocal(game) || game.moved[1];
		}

		private GameInfo Info(Game game, int seat)
		{
			return new GameInfo
			{
				id = game.id,
				boardConfig = BoardConfiguration(),
				totalPoints = TOTAL_POINTS,
				type = game.type,
				locale = game.locale,
				bet = new BetInfo { price = game.bet.bet, gain = game.bet.gain },
				player1 = PlayerInfo(game, 0),
				player2 = PlayerInfo(game, 1),
				playerIndex = seat,
				owner = seat == 0,
				roomId = game.roomId,
				creationUnixTimestamp = game.created,
				amountSkipAvailable = game.skips[IsLocal(game) ? game.active : seat],
			};
		}

		/// <summary>
		/// The state as it stands, seen as the one before a move by activePlayer (negative: no move
		/// yet, the client then takes newState's).
		/// </summary>
		private static OldGameState Snapshot(Game game, int activePlayer)
		{
			return new OldGameState { activePlayer = activePlayer, rack = Characters(game.rack), board = new List<BoardLetterDto>(game.board), player1 = Score(game, 0), player2 = Score(game, 1) };
		}

		private NewGameState NewState(Game game)
		{
			return new NewGameState
			{
				playState = PlayState(game),
				version = game.version,
				boardMessage = game.message,
				activePlayer = game.active,
				player1 = Score(game, 0),
				player2 = Score(game, 1),
				state = State(game),
				lastPlayedTimestamp = game.lastPlayed,
				playMoveTimeLimitUtcUnixTimestamp = game.deadline,
			};
		}

		private ListGameItemDto ListItem(Game game, int seat)
		{
			PlayerInfoDto opponent = PlayerInfo(game, 1 - seat);
			return new ListGameItemDto
			{
				id = game.id,
				opponentName = opponent.name,
				yourScore = game.score[seat],
				theirScore = game.score[1 - seat],
				theirColor = opponent.color,
				type = game.type,
				opponentPicture = opponent.picture,
				mediumOpponentPicture = opponent.picture,
				accepted = Accepted(game),
				locale = game.locale,
				version = game.version,
				isActivePlayer = IsLocal(game) || game.active == seat,
				owner = seat == 0,
				betPrice = game.bet.bet,
				betGain = game.bet.gain,
				state = State(game),
				haveToBet = !game.paid[seat],
				roomId = game.roomId,
				opponentLevel = Level(SeatAccount(game, 1 - seat)),
				opponentPublicId = opponent.publicId,
				lastPlayedTimestamp = game.lastPlayed,
				reminder = game.nudges,
				playMoveTimeLimitUtcUnixTimestamp = game.deadline,
			};
		}

		private PlayerAttributesDto Attributes(Game game, int seat)
		{
			PlayerInfoDto info = PlayerInfo(game, seat);
			return new PlayerAttributesDto { score = game.score[seat], name = info.name, color = info.color, picture = info.picture, publicId = info.publicId, level = info.level };
		}
		#endregion

		#region routes
		private object GameList(Call call)
		{
			Account me = Me(call);
			ListGameResponseDto dto = new ListGameResponseDto { yourMoves = new List<ListGameItemDto>(), theirMoves = new List<ListGameItemDto>() };
			foreach (Game game in _games.Values)
			{
				int seat = SeatOf(game, me.id);
				if (seat >= 0 && !game.finished)
				{
					ListGameItemDto item = ListItem(game, seat);
					(item.isActivePlayer ? dto.yourMoves : dto.theirMoves).Add(item);
				}
			}
			return dto;
		}

		private object NewGameByPublicId(Call call)
		{
			Account me = Me(call);
			Account opponent = ByPublicId(call["opponentPublicId"]);
			if (opponent == null || opponent == me)
			{
				return Error("ID1007", "unknown friend code");
			}
			if (me.blocked.Contains(opponent.publicId) || opponent.blocked.Contains(me.publicId))
			{
				return Error("PB0001", "blocked player");
			}
			if (call.Flag("addToFriend") && !me.friends.Contains(opponent.publicId))
			{
				me.friends.Add(opponent.publicId);
			}
			return NewGame(call, GameTypeDto.FRIEND_CODE, opponent, null, null);
		}

		/// <summary>
		/// The creator pays the bet now (GA0003 when short of coins); a known opponent pays when the
		/// game is first loaded by them. Pass-and-play seats take the colours sent as bot1/bot2.
		/// </summary>
		private object NewGame(Call call, GameTypeDto type, Account opponent, string opponentName, string opponentPicture)
		{
			Account me = Me(call);
			BetConfDto bet = Bet(type == GameTypeDto.PASS_AND_PLAY ? null : call["betId"]);
			if (Level(me) < bet.minEloLevel)
			{
				return Error("GA0009", "level too low for this bet");
			}
			if (me.coins < bet.bet)
			{
				return Error("GA0003", "not enough coins");
			}
			me.coins -= bet.bet;
			Game game = new Game { id = _nextGameId++, type = type, locale = call["locale"] ?? me.locale, bet = bet, created = Now(), lastPlayed = Now() };
			game.seat[0] = me.id;
			game.seat[1] = opponent != null ? opponent.id : 0L;
			game.names[1] = opponentName;
			game.pictures[1] = opponentPicture;
			game.paid[0] = true;
			game.paid[1] = bet.bet == 0 || opponent == me;
			if (IsLocal(game))
			{
				game.colors = new string[] { call["bot1"] ?? "PINK", call["bot2"] ?? "ORANGE" };
			}
			else
			{
				game.roomId = "room" + game.id;
			}
			Draw(game);
			game.firstRack = Characters(game.rack);
			_games[game.id] = game;
			return GameData(game, 0);
		}

		private Game FindGame(Call call, Account me, out int seat)
		{
			Game game;
			_games.TryGetValue(call.Long("gameId"), out game);
			Expire(game);
			seat = game != null ? SeatOf(game, me.id) : -1;
			return seat >= 0 ? game : null;
		}

		private object LoadGame(Call call)
		{
			Account me = Me(call);
			int seat;
			Game game = FindGame(call, me, out seat);
			if (game == null)
			{
				return Error("ID1000", "unknown game");
			}
			if (!game.paid[seat])
			{
				if (me.coins < game.bet.bet)
				{
					return Error("GA0003", "not enough coins");
				}
				me.coins -= game.bet.bet;
				game.paid[seat] = true;
			}
			return new GameDataWithReplayResponseDto
			{
				info = Info(game, seat),
				oldState = game.old ?? Snapshot(game, -1),
				newState = NewState(game),
				delta = game.delta ?? new DeltaGameState(),
				playerLevel = Level(me),
				postPlayAction = PostPlay(game),
			};
		}

		/// <summary>
		/// A move needs the caller's turn (either seat in pass-and-play) and the version the caller
		/// holds; otherwise a "GA" code, on which the client reloads the game.
		/// </summary>
		private Game Mover(Call call, Account me, out int seat, out ErrorResponseDto refusal)
		{
			Game game = FindGame(call, me, out seat);
			refusal = game == null ? Error("ID1000", "unknown game")
				: game.finished ? Error("GA0006", "game finished")
				: call.Int("gameVer") != game.version ? Error("GA0001", "game version changed")
				: !IsLocal(game) && game.active != seat ? Error("GA0002", "not your turn")
				: null;
			return game;
		}

		/// <summary>
		/// The word "x.y.L[.x.y.L…]" is judged by the one dictionary rule (RefusedWord); a word goes on
		/// the board as sent (a letter on a taken cell replaces it), its letters leave the rack, which
		/// is refilled; the mover scores one point a letter and the turn passes, unless the mover
		/// reaches the game's points and wins. A mover waiting for a joker or a skip cannot play.
		/// </summary>
		private object PlayWord(Call call)
		{
			Account me = Me(call);
			int seat;
			ErrorResponseDto refusal;
			Game game = Mover(call, me, out seat, out refusal);
			if (refusal != null)
			{
				return refusal;
			}
			string[] parts = (call["word"] ?? string.Empty).Split('.');
			List<LetterDto> letters = new List<LetterDto>();
			for (int i = 0; i + 2 < parts.Length; i += 3)
			{
				int x, y;
				if (!int.TryParse(parts[i], out x) || !int.TryParse(parts[i + 1], out y) || x < 0 || y < 0 || x >= BOARD_SIZE || y >= BOARD_SIZE || parts[i + 2].Length == 0)
				{
					break;
				}
				letters.Add(new LetterDto { character = parts[i + 2], x = x, y = y });
			}
			if (letters.Count == 0 || letters.Count * 3 != parts.Length)
			{
				return Error("GA0005", "bad word data");
			}
			if (game.waiting)
			{
				return Error("GA0007", "waiting for a joker or a skip");
			}
			string refused = RefusedWord(game, letters);
			if (refused != null)
			{
				return Refused(game, seat, me, refused);
			}

			int mover = game.active;
			OldGameState old = Snapshot(game, mover);
			foreach (LetterDto letter in letters)
			{
				game.rack.Remove(letter.character);
				game.board.RemoveAll(b => b.x == letter.x && b.y == letter.y);
				game.board.Add(new BoardLetterDto { character = letter.character, x = letter.x, y = letter.y, owner = mover });
			}
			old.rack = Characters(game.rack);
			DeltaGameState delta = new DeltaGameState { pendingLetters = letters, newLetters = Draw(game) };
			game.score[mover] += letters.Count;
			game.played[mover] += letters.Count;
			game.longest[mover] = Math.Max(game.longest[mover], letters.Count);
			game.moved[IsLocal(game) ? 0 : seat] = true;
			game.passes = 0;
			game.message = BoardMessageDto.NONE;
			game.state = Accepted(game) ? (GameStateValueDto)new RunningState() : game.seat[1] != 0L ? new WaitingForAcceptanceState() : new WaitingForOpponentState();
			if (game.score[mover] >= TOTAL_POINTS)
			{
				Finish(game, mover, delta, true);
			}
			else
			{
				game.active = 1 - mover;
			}
			return Moved(game, seat, old, delta);
		}

		/// <summary>
		/// Passes in a row: the first is only told, the second gives a new rack, the third also
		/// clears the board and starts the count again. Each seat has SKIPS_AVAILABLE skips a game; a
		/// skip also ends the wait for a joker.
		/// </summary>
		private object Skip(Call call)
		{
			Account me = Me(call);
			int seat;
			ErrorResponseDto refusal;
			Game game = Mover(call, me, out seat, out refusal);
			if (refusal != null)
			{
				return refusal;
			}
			if (game.skips[game.active] <= 0)
			{
				return Error("GA0008", "no skip left");
			}
			game.skips[game.active]--;
			game.waiting = false;
			OldGameState old = Snapshot(game, game.active);
			DeltaGameState delta = new DeltaGameState { events = new List<GameEventDto>() };
			game.passes++;
			game.message = BoardMessageDto.NONE_1PASS;
			if (game.passes >= 2)
			{
				bool boardReset = game.passes >= 3;
				game.rack.Clear();
				Draw(game);
				game.message = boardReset ? BoardMessageDto.BOARD_RESETED_3PASS : BoardMessageDto.RACK_RESET_2PASS;
				if (boardReset)
				{
					game.board.Clear();
					game.passes = 0;
					delta.events.Add(new BoardResetedDto { rack = Characters(game.rack) });
				}
				delta.events.Add(new RackResetedDto { rack = Characters(game.rack) });
			}
			game.active = 1 - game.active;
			return Moved(game, seat, old, delta);
		}

		private object Moved(Game game, int seat, OldGameState old, DeltaGameState delta)
		{
			game.version++;
			game.lastPlayed = Now();
			game.deadline = 0L;
			game.old = old;
			game.delta = delta;
			game.steps.Add(new GameReplayStepResponseDto { newState = NewState(game), delta = delta });
			return new PlayWord2ResponseDto { valid = true, oldState = old, newState = NewState(game), delta = delta, info = Info(game, seat), playerLevel = Level(SeatAccount(game, seat)) };
		}

		/// <summary>
		/// Ends the game for winner; when it counts, the winner's account gets the bet's gain. The
		/// finish travels in the delta's events as the client reads it. A pass-and-play game counts
		/// for nobody. A game won (not resigned) that counts gets its rematch prepared.
		/// </summary>
		private void Finish(Game game, int winner, DeltaGameState delta, bool counts)
		{
			int loser = 1 - winner;
			game.finished = true;
			if (!(game.state is ResignedState || game.state is RejectedState))
			{
				game.state = new WonState();
				game.statePlayer = winner;
			}
			Account winning = SeatAccount(game, winner);
			Account losing = SeatAccount(game, loser);
			if (counts && !IsLocal(game))
			{
				if (winning != null)
				{
					winning.won++;
					winning.coins += game.bet.gain;
					winning.wonCoins += game.bet.gain;
				}
				if (losing != null)
				{
					losing.lost++;
				}
			}
			if (delta.events == null)
			{
				delta.events = new List<GameEventDto>();
			}
			GameFinishedDto finished = new GameFinishedDto
			{
				winner = winner,
				pictureUrl = PlayerInfo(game, winner).picture,
				longestWordStats = new GameStatsDto { winnerValue = game.longest[winner], looserValue = game.longest[loser] },
				playedLettersStats = new GameStatsDto { winnerValue = game.played[winner], looserValue = game.played[loser] },
				stolenLettersStats = new GameStatsDto(),
			};
			if (counts && !(game.state is ResignedState))
			{
				PrepareRematch(game, finished);
			}
			delta.events.Add(finished);
		}

		private object Joker(Call call)
		{
			Account me = Me(call);
			int seat;
			ErrorResponseDto refusal;
			Game game = Mover(call, me, out seat, out refusal);
			return refusal ?? UseJoker(game, me);
		}

		private object Resign(Call call)
		{
			Account me = Me(call);
			int seat;
			Game game = FindGame(call, me, out seat);
			if (game == null)
			{
				return Error("ID1000", "unknown game");
			}
			if (!game.finished)
			{
				seat = Lose(game, seat);
			}
			return new GameResignResponseDto { id = game.id, type = game.type, theirTurn = game.active != seat, version = game.version };
		}

		/// <summary>
		/// The seat loses an unfinished game and the other wins (in a pass-and-play game the seat to
		/// move loses); returns the seat that lost. A game still waiting for its first moves gives the
		/// bets paid back, as the client counts it, and counts for nobody; so does a challenge that the
		/// invited player declines before their first move (the game is then rejected).
		/// </summary>
		private int Lose(Game game, int seat)
		{
			bool declined = !IsLocal(game) && seat == 1 && !game.moved[1];
			bool waiting = declined || game.state is WaitingForInitialMoveState || game.state is WaitingForOpponentState || game.state is WaitingForAcceptanceState;
			if (IsLocal(game))
			{
				seat = game.active;
			}
			OldGameState old = Snapshot(game, seat);
			DeltaGameState delta = new DeltaGameState();
			game.state = declined ? (GameStateValueDto)new RejectedState() : new ResignedState();
			game.statePlayer = seat;
			for (int paying = 0; waiting && paying < 2; paying++)
			{
				Account account = SeatAccount(game, paying);
				if (account != null && game.paid[paying])
				{
					account.coins += game.bet.bet;
				}
			}
			Finish(game, 1 - seat, delta, !waiting);
			Moved(game, seat, old, delta);
			return seat;
		}

		/// <summary>
		/// The moves of a game as they were played: gameId, or else the last game of the player whose
		/// public id is given.
		/// </summary>
		private object Replay(Call call)
		{
			Game game;
			Account player = ByPublicId(call["hofPlayerPublicId"]);
			if (!_games.TryGetValue(call.Long("gameId"), out game))
			{
				game = player == null ? null : _games.Values.LastOrDefault(g => SeatOf(g, player.id) >= 0);
			}
			if (game == null)
			{
				return Error("GR0000", "no game to replay");
			}
			PlayerInfoDto player1 = PlayerInfo(game, 0);
			PlayerInfoDto player2 = PlayerInfo(game, 1);
			return new GameReplayResponseDto
			{
				startState = new GameReplayStartStateResponseDto
				{
					totalPoints = TOTAL_POINTS,
					gain = game.bet.gain,
					player1Name = player1.name,
					player1Picture = player1.picture,
					player1Color = player1.color,
					player1EloLevel = 1,
					player1PublicId = player1.publicId,
					player2Name = player2.name,
					player2Picture = player2.picture,
					player2Color = player2.color,
					player2EloLevel = 1,
					player2PublicId = player2.publicId,
					rack = game.firstRack,
				},
				steps = game.steps,
			};
		}

		/// <summary>
		/// Refills the shared rack to six letters and returns the ones drawn.
		/// </summary>
		private List<CharacterDto> Draw(Game game)
		{
			List<string> drawn = new List<string>();
			while (game.rack.Count < RACK_SIZE)
			{
				string letter = LETTER_BAG[_random.Next(LETTER_BAG.Length)].ToString();
				game.rack.Add(letter);
				drawn.Add(letter);
			}
			return Characters(drawn);
		}
		#endregion
	}
}

// Stand-in for the game's REST server (not rebuilt): players meeting on it (matching, nudges), public ids, maintenance and the lowest client version.
using System;
using System.Collections.Generic;
using System.Linq;
using wordox.model.dto;

namespace GameServer
{
	public partial class StubGameServer
	{
		private const long PUBLIC_ID_SPACE = 2176782336L; // 36^6: six letters or digits
		private const long NUDGE_DELAY_SECONDS = 24 * 3600;

		/// <summary>While on, every route answers HTTP 503.</summary>
		public bool Maintenance { get; set; }

		/// <summary>A client whose "version" is lower gets HTTP 404; null: every version is served.</summary>
		public string MinVersion { get; set; }

		/// <summary>
		/// The HTTP status the call gets before any route: 503 during maintenance, 404 for a client
		/// older than MinVersion, else 200.
		/// </summary>
		private int Admission(Call call)
		{
			return Maintenance ? 503 : MinVersion != null && call["version"] != null && CompareVersions(call["version"], MinVersion) < 0 ? 404 : 200;
		}

		private static int CompareVersions(string a, string b)
		{
			string[] x = a.Split('.'), y = b.Split('.');
			for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
			{
				int p, q;
				int.TryParse(i < x.Length ? x[i] : "0", out p);
				int.TryParse(i < y.Length ? y[i] : "0", out q);
				if (p != q)
				{
					return p.CompareTo(q);
				}
			}
			return 0;
		}

		/// <summary>
		/// A player's public id follows from the player id (a one-to-one scramble into six letters or
		/// digits), so a returning player keeps it whichever server run holds them.
		/// </summary>
		private static string PublicIdOf(long id)
		{
			long n = ((id % PUBLIC_ID_SPACE) * 1234567891L + 7919L) % PUBLIC_ID_SPACE;
			char[] code = new char[6];
			for (int i = code.Length - 1; i >= 0; i--, n /= 36)
			{
				code[i] = LETTERS_AND_DIGITS[(int)(n % 36)];
			}
			return new string(code);
		}

		private static bool Blocks(Account a, Account b)
		{
			return a != null && b != null && (a.blocked.Contains(b.publicId) || b.blocked.Contains(a.publicId));
		}

		/// <summary>
		/// A random or bet game takes the empty seat of the oldest game of the same bet that waits for
		/// an opponent (another player's, neither blocking the other); the joiner pays the bet now.
		/// With none waiting, a new game waits.
		/// </summary>
		private object NewRandomGame(Call call)
		{
			Account me = Me(call);
			BetConfDto bet = Bet(call["betId"]);
			Game game = _games.Values.FirstOrDefault(g => g.type == GameTypeDto.BET_AND_WIN && g.seat[1] == 0L && !g.finished && g.bet.id == bet.id && g.seat[0] != me.id && !Blocks(me, SeatAccount(g, 0)));
			if (game == null)
			{
				return NewGame(call, GameTypeDto.BET_AND_WIN, null, null, null);
			}
			if (me.coins < bet.bet)
			{
				return Error("GA0003", "not enough coins");
			}
			me.coins -= bet.bet;
			game.paid[1] = true;
			game.seat[1] = me.id;
			if (game.moved[0])
			{
				game.state = new WaitingForAcceptanceState();
			}
			return GameData(game, 1);
		}

		private GameDataResponseDto GameData(Game game, int seat)
		{
			return new GameDataResponseDto
			{
				id = game.id,
				configuration = BoardConfiguration(),
				totalPoints = TOTAL_POINTS,
				rack = Characters(game.rack),
				activePlayer = game.active,
				playerIndex = seat,
				player1 = Attributes(game, 0),
				player2 = Attributes(game, 1),
				board = new List<BoardLetterDto>(game.board),
				type = game.type,
				locale = game.locale,
				playState = new PlayingStateDto(),
				version = game.version,
				boardMessage = game.message,
				owner = seat == 0,
				accepted = Accepted(game),
				playMoveTimeLimitUtcUnixTimestamp = game.deadline,
				betPrice = game.bet.bet,
				betGain = game.bet.gain,
				state = State(game),
				roomId = game.roomId,
				creationUnixTimestamp = game.created,
				amountSkipAvailable = game.skips[IsLocal(game) ? game.active : seat],
			};
		}

		/// <summary>
		/// Only while the other player is to move: their turn gets a deadline a day away, which their
		/// game and list show; their next move clears it, else the turn passes when it is over.
		/// </summary>
		private object Nudge(Call call)
		{
			int seat;
			Game game = FindGame(call, Me(call), out seat);
			if (game == null || game.finished || IsLocal(game))
			{
				return Error("ID1000", "unknown game");
			}
			if (game.seat[1 - seat] == 0L || game.active == seat)
			{
				return Error("GA0007", "nobody to nudge");
			}
			game.deadline = Now() + NUDGE_DELAY_SECONDS;
			game.nudges++;
			return new NudgeResponseDto { type = game.type };
		}

		/// <summary>A nudged turn not played by its deadline passes to the other player.</summary>
		private void Expire(Game game)
		{
			if (game != null && !game.finished && game.deadline > 0L && game.deadline <= Now())
			{
				OldGameState old = Snapshot(game, game.active);
				game.message = BoardMessageDto.TURN_TIMEOVER;
				game.active = 1 - game.active;
				Moved(game, game.active, old, new DeltaGameState());
			}
		}
	}
}

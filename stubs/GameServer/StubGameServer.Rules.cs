// Stand-in for the game's REST server (not rebuilt): its rules of play — the one dictionary rule, jokers, skips, levels and rematches.
using System;
using System.Collections.Generic;
using System.Linq;
using wordox.model.dto;

namespace GameServer
{
	public partial class StubGameServer
	{
		private const string VOWELS = "AEIOUY";
		private const int MAX_LEVEL = 9;

		/// <summary>
		/// One level a game won, from 1 up to the client's highest level; nobody is level 1.
		/// </summary>
		private static int Level(Account account)
		{
			return account == null ? 1 : Math.Min(MAX_LEVEL, 1 + account.won);
		}

		/// <summary>
		/// The one dictionary rule: a word with no vowel (A E I O U Y) is not in the dictionary. The
		/// words judged are the runs of two letters or more, across and down, through each letter
		/// placed; the first refused one is returned, or null when all are words.
		/// </summary>
		private static string RefusedWord(Game game, List<LetterDto> letters)
		{
			Dictionary<int, string> cells = new Dictionary<int, string>();
			foreach (BoardLetterDto b in game.board)
			{
				cells[b.y * BOARD_SIZE + b.x] = b.character;
			}
			foreach (LetterDto l in letters)
			{
				cells[l.y * BOARD_SIZE + l.x] = l.character;
			}
			foreach (LetterDto l in letters)
			{
				foreach (int[] step in new int[][] { new int[] { 1, 0 }, new int[] { 0, 1 } })
				{
					int x = l.x, y = l.y;
					while (x - step[0] >= 0 && y - step[1] >= 0 && cells.ContainsKey((y - step[1]) * BOARD_SIZE + x - step[0]))
					{
						x -= step[0];
						y -= step[1];
					}
					string word = string.Empty;
					for (string c; x < BOARD_SIZE && y < BOARD_SIZE && cells.TryGetValue(y * BOARD_SIZE + x, out c); x += step[0], y += step[1])
					{
						word += c;
					}
					if (word.Length > 1 && word.ToUpperInvariant().IndexOfAny(VOWELS.ToCharArray()) < 0)
					{
						return word;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A refused word leaves the board as it was and the turn to the mover, who now waits for a
		/// joker or a skip (code "8": not a word). A player's first refused word shows the
		/// dictionary rules and gets a free joker.
		/// </summary>
		private object Refused(Game game, int seat, Account me, string word)
		{
			Account mover = SeatAccount(game, game.active) ?? me;
			game.version++;
			game.waiting = true;
			game.freeJoker = mover.refused++ == 0;
			game.message = BoardMessageDto.NONE;
			return new PlayWord2ResponseDto
			{
				valid = false,
				invalidWord = word,
				invalidCode = "8",
				oldState = Snapshot(game, game.active),
				newState = NewState(game),
				delta = new DeltaGameState(),
				info = Info(game, seat),
				playerLevel = Level(me),
				postPlayAction = PostPlay(game),
			};
		}

		private PlayStateDto PlayState(Game game)
		{
			Account mover = SeatAccount(game, game.active);
			return game.waiting ? new WaitingForJokerOrSkipStateDto { availJokerCount = mover != null ? mover.jokers : 0 } : (PlayStateDto)new PlayingStateDto();
		}

		private static List<PostPlayAction> PostPlay(Game game)
		{
			return game.waiting && game.freeJoker ? new List<PostPlayAction> { new DisplayDictionaryRulesAction { isFreeJoker = true } } : null;
		}

		/// <summary>
		/// A joker lets the mover of a refused word play again: one is spent from the inventory
		/// (none for the free one), the version kept.
		/// </summary>
		private object UseJoker(Game game, Account me)
		{
			if (!game.waiting)
			{
				return Error("GA0007", "no refused word to replay");
			}
			if (!game.freeJoker)
			{
				if (me.jokers <= 0)
				{
					return Error("JK0000", "no joker left");
				}
				me.jokers--;
			}
			game.waiting = false;
			game.freeJoker = false;
			return Done();
		}

		/// <summary>
		/// A won game prepares the next one between the same seats, for the same bet, paid when
		/// each player opens it (the one who leaves for the menu resigns it).
		/// </summary>
		private void PrepareRematch(Game game, GameFinishedDto finished)
		{
			Game next = new Game { id = _nextGameId++, type = game.type, locale = game.locale, bet = game.bet, created = Now(), lastPlayed = Now(), colors = game.colors };
			next.seat = (long[])game.seat.Clone();
			next.names = game.names;
			next.pictures = game.pictures;
			next.paid = new bool[] { game.bet.bet == 0, game.bet.bet == 0 };
			next.roomId = IsLocal(game) ? null : "room" + next.id;
			Draw(next);
			next.firstRack = Characters(next.rack);
			_games[next.id] = next;
			finished.nextGameId = next.id;
			finished.nextBet = game.bet.bet;
			finished.nextGain = game.bet.gain;
		}
	}
}

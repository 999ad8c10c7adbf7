using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using wordox.model;
using wordox.model.dto;
using Xunit;
using static Assembly_CSharp.Tests.GameboardTests;

namespace Assembly_CSharp.Tests
{
	/// <summary>A pass-and-play game from start to end: words judged by the server stand-in's one
	/// dictionary rule (no vowel, no word), jokers, skips and the rematch; left for Home at the end.</summary>
	[Collection("App")]
	public class GameRulesTests : System.IDisposable
	{
		private static GameDataWithReplayResponseDto Game { get { return AppContext.instance.gameContext.gameDto; } }

		[Fact]
		public void AWordIsPlayedAndTheTurnPasses()
		{
			do
			{
				Dispose();
				Assert.Null(Device.Click("Home/Content/PartyPanel/Content/NewGame"));
				AppFixture.Settle("NewGame");
				Assert.Null(Device.Click("NewGame/PlayLocal"));
				foreach (string next in new[] { "warnPopupAboutLocalGame/Valid", "Tutorial/PlayButton" })
				{
					// the warning until confirmed once, the tutorial once
					Assert.True(FrameLoop.RunUntil(() => (WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" || Device.Find(next) != null) && !Device.Busy(), 10));
					if (Device.Find(next) != null) Assert.Null(Device.Click(next));
				}
				Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" && Idle(), 10));
			}
			while (RackLetters().IndexOfAny(VOWELS.ToCharArray()) < 0);
			SkipNaming();

			string word = Play(new[] { 4, 4, 5, 4 }, VOWELS);

			Assert.Equal(1, Game.newState.activePlayer);
			Assert.Equal(word, Cell(4, 4).letter.letterBuilder.letter + Cell(5, 4).letter.letterBuilder.letter);
			Assert.Equal(2, Game.newState.player1.score);
		}

		/// <summary>A player's first refused word shows the dictionary popup with a free joker; a later
		/// one the joker popup, whose joker is taken from the inventory; either lets the player play again.</summary>
		[Fact]
		public void ARefusedWordTakesTheJokerPath()
		{
			StartGame(r => r.Count(c => !VOWELS.Contains(c)) >= 2 && r.IndexOfAny(VOWELS.ToCharArray()) >= 0);
			SkipNaming();
			int jokers = Jokers();

			string refused = Drop(4, 4, CONSONANTS) + Drop(5, 4, CONSONANTS);
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			// the board's message, up while the refused letters animate
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Gameboard/PopupBadWord") != null, 10));
			Assert.Equal("This word is not in the dictionary.", Texts("Gameboard/PopupBadWord/Message").Single());
			Assert.Equal(refused, string.Concat(Texts(Popup("PopupFirstWrongWordController") + "/Word")));
			Assert.Null(Device.Click("PopupFirstWrongWordController" + "/Button"));
			Assert.True(FrameLoop.RunUntil(() => Game.newState.playState is PlayingStateDto && Idle(), 10));
			Assert.Equal(0, Game.newState.activePlayer);
			Assert.Null(Cell(4, 4).letter);

			Drop(4, 4, CONSONANTS);
			Drop(5, 4, CONSONANTS);
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			Assert.Null(Device.Click(Popup(PopupWrongWordUseJokersController.KEY) + "/UseJoker"));
			Assert.True(FrameLoop.RunUntil(() => Game.newState.playState is PlayingStateDto && Idle(), 10));
			Assert.Equal(jokers - 1, Jokers());

			Play(new[] { 4, 4, 5, 4 }, VOWELS);
			Assert.Equal(1, Game.newState.activePlayer);
		}

		/// <summary>Each seat has three skips a game; the fourth tap offers to play or resign.</summary>
		[Fact]
		public void SkipsAreCountedDownToTheNoSkipsPath()
		{
			StartGame();
			SkipNaming();
			for (int i = 0; i < 6; i++)
			{
				Assert.Equal(3 - i / 2, Game.info.amountSkipAvailable);
				Skip();
			}
			Assert.Equal(0, Game.info.amountSkipAvailable);

			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Skip"));
			Assert.Null(Device.Click(Popup("PopupPlayOrResign") + "/Valid"));
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPopup>.Instance.ContainsPopup("PopupPlayOrResign") && Idle(), 10));
			Assert.Equal(0, Game.newState.activePlayer);
		}

		/// <summary>Seat 0 plays 25 letters (the game's points): six across the centre row, six down
		/// each of three columns through it, then one; seat 1 skips three times and plays one letter.
		/// The end of game offers the rematch that the server prepared, and Rematch opens it.</summary>
		[Fact]
		public void AWonGameOffersTheRematch()
		{
			// the level as the server holds it: games won behind the app's back (other tests) would show the level-up popup
			SvcPlayerStats.Refresh();
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPlayerStats>.Instance.HasActiveRequest, 10));
			StartGame();
			SkipNaming();
			Play(new[] { 4, 4, 2, 4, 3, 4, 5, 4, 6, 4, 7, 4 });
			var columns = new List<int>();
			for (int move = 0; move < 3; move++)
			{
				Skip();
				int x = new[] { 2, 3, 4, 5, 6, 7 }.Where(c => !columns.Any(u => System.Math.Abs(u - c) < 2)).OrderBy(c => RackLetters().IndexOfAny(VOWELS.ToCharArray()) >= 0 || VOWELS.Contains(Cell(c, 4).letter.letterBuilder.letter) ? 0 : 1).First();
				columns.Add(x);
				Play(new[] { x, 3, x, 2, x, 1, x, 5, x, 6, x, 7 });
			}
			Play(new[] { 1, 4 });
			Assert.Equal(24, Game.newState.player1.score);
			Play(new[] { columns[0], 8 }, null, "EndOfGame");

			long next = Game.delta.events.OfType<GameFinishedDto>().Single().nextGameId;
			Assert.NotEqual(0L, next);
			Assert.Null(Device.Click("EndOfGame/Rematch"));
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" && Game.info.id == next && Idle(), 10));
		}

		private const string CONSONANTS = "BCDFGHJKLMNPQRSTVWXZ";

		/// <summary>Drops rack letters on the cells given as x, y pairs (the first one among the given
		/// letters), sends them and waits for the turn to pass (or for the level given); returns the word.</summary>
		private static string Play(int[] cells, string among = null, string level = "Gameboard")
		{
			int player = Game.newState.activePlayer;
			string word = string.Empty;
			for (int i = 0; i < cells.Length; i += 2) word += Drop(cells[i], cells[i + 1], i == 0 ? among : null);
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == level && (level != "Gameboard" || Game.newState.activePlayer != player && Idle()), 10));
			return word;
		}

		/// <summary>The guest's first game asks for a name: left as it is.</summary>
		private static void SkipNaming()
		{
			if (Svc<SvcPopup>.Instance.ContainsPopup("EditName")) Assert.Null(Device.Click(Popup("EditName") + "/CancelButton"));
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPopup>.Instance.ContainsPopup("EditName") && !Device.Busy(), 10));
		}

		private static void Skip()
		{
			int version = Game.newState.version;
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Skip"));
			Assert.Null(Device.Click(Popup("SkipConfirm") + "/Valid"));
			// the second and third passes in a row are told (new rack, cleared board)
			Assert.True(FrameLoop.RunUntil(() => Game.newState.version > version, 10));
			string told = "Gameboard_Message_" + Game.newState.boardMessage;
			Assert.True(FrameLoop.RunUntil(() => Idle() || Svc<SvcPopup>.Instance.ContainsPopup(told), 10));
			if (Svc<SvcPopup>.Instance.ContainsPopup(told)) Assert.Null(Device.Click(Popup(told) + "/ValidSingle"));
			Assert.True(FrameLoop.RunUntil(() => Idle() && !Svc<SvcPopup>.Instance.ContainsPopup(told), 10));
		}

		/// <summary>Waits for the popup to be up and idle; returns its key.</summary>
		private static string Popup(string key)
		{
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup(key) && !Device.Busy(), 10));
			return key;
		}

		private static IEnumerable<string> Texts(string path)
		{
			return Device.Find(path).GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text);
		}

		/// <summary>The joker count of the inventory, as the server holds it.</summary>
		private static int Jokers()
		{
			int jokers = -1;
			Svc<network.SvcNetworkServices>.Instance.GetUserInventory(dto => jokers = dto.jokerCount, null);
			Assert.True(FrameLoop.RunUntil(() => jokers >= 0, 10));
			return jokers;
		}

		public void Dispose()
		{
			if (WordoxAppRoot.root.getCurrentLevelName() != "Home") WordoxAppRoot.root.GoBackTo("Home");
			AppFixture.Settle("Home");
		}
	}
}

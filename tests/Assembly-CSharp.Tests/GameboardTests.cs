using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using wordox.model;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>A fresh pass-and-play game per test, left for Home at the end.</summary>
	[Collection("App")]
	public class GameboardTests : System.IDisposable
	{
		[Fact]
		public void PlayedWordIsLockedOnTheBoardAndTheTurnPasses()
		{
			StartGame();
			string word = Drop(4, 4, VOWELS) + Drop(5, 4);
			Assert.Equal("+ 2", Device.Find("Gameboard/ScoreIcon/Value").GetComponent<UnityEngine.UI.Text>().text);

			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			Assert.True(FrameLoop.RunUntil(() => AppContext.instance.gameContext.gameDto.newState.activePlayer == 1 && Idle(), 10));

			Assert.Equal(word, Cell(4, 4).letter.letterBuilder.letter + Cell(5, 4).letter.letterBuilder.letter);
			Assert.True(Cell(4, 4).letter.letterState.isFixedOnBoard && Cell(5, 4).letter.letterState.isFixedOnBoard);
			Assert.Equal(2, AppContext.instance.gameContext.gameDto.newState.player1.score);
			Assert.All(Device.Find("Gameboard/Rack").GetComponentsInChildren<LetterState>(), l => Assert.Equal(1, l.owner));
		}

		/// <summary>statics: "x.y" letters of the other seat already on the board; drops: the cells the
		/// rack letters are dragged to, in order; code: the local refusal (null = none).</summary>
		[Theory]
		[InlineData("", "4.4", null, false)] // sendable: only the opening rule (two letters, one on the centre)
		[InlineData("", "1.1 2.1", "4", false)] // an opening word off the centre
		[InlineData("", "4.4 5.5", "5", true)]
		[InlineData("", "4.4 5.4 5.5", "5", true)] // the third letter leaves the first two's row
		[InlineData("", "3.4 5.4", "7", false)]
		[InlineData("4.4", "3.4 5.4", null, true)] // a board letter fills the gap
		[InlineData("4.4", "7.7", "7", true)] // a lone letter touching nothing
		[InlineData("4.4", "0.0 1.0", "4", true)]
		public void PlacementIsCheckedAsLettersAreDropped(string statics, string drops, string code, bool sendable)
		{
			StartGame();
			Letters.AddLetters(Cells(statics).Select(c => new BoardLetterDto { character = "A", x = c[0], y = c[1], owner = 1 }).ToList());
			foreach (int[] c in Cells(drops)) Drop(c[0], c[1]);

			Assert.Equal(code, Letters.invalidWordCode);
			Assert.Equal(sendable, Letters.CanSendWord());
		}

		/// <summary>The preview: a point a dropped letter, one more for each fixed letter of the other
		/// seat in the runs through them (each counted once), also counted as stolen.</summary>
		[Theory]
		[InlineData(1, 3, 1)] // the other seat's letter between the two dropped ones
		[InlineData(0, 2, 0)] // the mover's own letter is passed over
		public void ScorePreviewCountsTheOtherSeatsLettersInTheRuns(int owner, int score, int stolen)
		{
			StartGame();
			Letters.AddLetters(new[] { new BoardLetterDto { character = "A", x = 4, y = 4, owner = owner } }.ToList());
			Drop(4, 3);
			Drop(4, 5);
			int shown = -1, steal = 0;
			Letters.OnIconScore.AddListener(s => shown = s);
			Letters.OnStealScore.AddListener(s => steal = s);

			Letters.ComputeScore();

			Assert.Equal(score, shown);
			Assert.Equal(stolen, steal);
		}

		/// <summary>The side menu shows nothing until opened, and nothing again once back closes it.</summary>
		[Fact]
		public void MenuShowsOnlyWhileOpen()
		{
			StartGame();
			Assert.Null(Device.Find("Gameboard/Menu/Content"));
			Assert.Null(Device.Click("Gameboard/Header/MenuButton"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Gameboard/Menu/Content/Resign") != null, 5));
			Device.Back();
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Gameboard/Menu/Content") == null, 5));
			Assert.Equal("Gameboard", WordoxAppRoot.root.getCurrentLevelName());
		}

		internal const string VOWELS = "AEIOUY";

		internal static BoardLettersBuilder Letters { get { return Device.Find("Gameboard/Board").GetComponent<BoardLettersBuilder>(); } }

		internal static CellContainer Cell(int x, int y) { return Letters.GetContainer(x, y); }

		private static int[][] Cells(string list)
		{
			return list.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('.').Select(int.Parse).ToArray()).ToArray();
		}

		/// <summary>The board's animations over (the rack takes input again) and the rack full.</summary>
		internal static bool Idle()
		{
			var rack = Device.Find("Gameboard/Rack");
			return !Device.Busy() && rack != null && rack.GetComponent<CanvasGroup>().blocksRaycasts && rack.GetComponentsInChildren<LetterObject>().Length == Rack.RACK_SIZE;
		}

		/// <summary>Starts pass-and-play games until one deals a rack that fits (by default: holds a vowel, so a word can be played).</summary>
		internal static void StartGame(System.Func<string, bool> fits = null)
		{
			for (int i = 0; i < 20; i++)
			{
				WordoxAppRoot.root.gameLauncher.createGameAndStart(GameType.PASS_AND_PLAY, null, null, false);
				Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" && Idle(), 10));
				if ((fits ?? (r => r.IndexOfAny(VOWELS.ToCharArray()) >= 0))(RackLetters())) return;
			}
			Assert.Fail("no fitting rack dealt");
		}

		internal static string RackLetters()
		{
			return string.Concat(Device.Find("Gameboard/Rack").GetComponentsInChildren<LetterBuilder>().Select(l => l.letter));
		}

		/// <summary>Drags the first rack letter (the first one among the given letters) onto cell (x, y) as the event system sends a drag; returns the letter.</summary>
		internal static string Drop(int x, int y, string among = null)
		{
			GameObject letter = Device.Find("Gameboard/Rack").GetComponentsInChildren<LetterObject>().First(l => among == null || among.Contains(l.GetComponent<LetterBuilder>().letter)).gameObject;
			var drag = new PointerEventData(EventSystem.current) { pointerDrag = letter, position = letter.transform.position, dragging = true };
			ExecuteEvents.Execute(letter, drag, ExecuteEvents.beginDragHandler);
			drag.position = Cell(x, y).transform.position;
			ExecuteEvents.Execute(letter, drag, ExecuteEvents.dragHandler);
			ExecuteEvents.Execute(letter, drag, ExecuteEvents.endDragHandler);
			Assert.Same(letter, Cell(x, y).letter.gameObject);
			return letter.GetComponent<LetterBuilder>().letter;
		}

		public void Dispose()
		{
			if (WordoxAppRoot.root.getCurrentLevelName() == "Gameboard") WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
		}
	}
}

using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The device's drag on the game screen, taken as soon as the device is no longer busy, and the
	/// animations that end what the jobs start (the header score, the board's messages, a removed row).</summary>
	[Collection("App")]
	public class DeviceTests
	{
		[Fact]
		public void DraggedLettersArePlayedLockedAndScoredInTheHeader()
		{
			// the server takes no word without a vowel: one among the two letters dragged (the rack closes up
			// after the first, so Slot1 then holds the third letter)
			do StartGame();
			while (GameboardTests.VOWELS.IndexOfAny(new[] { GameboardTests.RackLetters()[0], GameboardTests.RackLetters()[2] }) < 0);
			Assert.Null(Device.Drag("Gameboard/Rack/Slot0", "Gameboard/Board/Row4/Cell_4_4"));
			Assert.Null(Device.Drag("Gameboard/Rack/Slot1", "Gameboard/Board/Row4/Cell_4_5"));
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			Assert.True(FrameLoop.RunUntil(() => AppContext.instance.gameContext.gameDto.newState.activePlayer == 1 && !Device.Busy(), 10));

			Assert.True(Letter("Row4/Cell_4_4").isFixedOnBoard && Letter("Row4/Cell_4_5").isFixedOnBoard);
			Assert.Equal("2", Device.Find("Gameboard/Header/Player/Score").GetComponent<Text>().text);
			LeaveGame();
		}

		/// <summary>A word refused on the device shows its rule in the board's message while the letters go back.</summary>
		[Fact]
		public void RefusedWordShowsItsRuleThenTheLettersGoBackToTheRack()
		{
			StartGame();
			Assert.Null(Device.Drag("Gameboard/Rack/Slot0", "Gameboard/Board/Row4/Cell_4_4"));
			Assert.Null(Device.Drag("Gameboard/Rack/Slot1", "Gameboard/Board/Row5/Cell_5_5"));
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			Assert.True(FrameLoop.RunUntil(() => !Device.Busy(true), 5));

			Assert.Equal("Your letters must be on one line.", Device.Find("Gameboard/PopupBadWord/Message").GetComponent<Text>().text);
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Gameboard/PopupBadWord") == null && !Device.Busy(), 10));
			Assert.Equal(Rack.RACK_SIZE, Device.Find("Gameboard/Rack").GetComponentsInChildren<LetterState>().Count(l => l.isOnRack));
			LeaveGame();
		}

		[Fact]
		public void ClaimedDailyBonusRowIsRemoved()
		{
			const string ROW = "Home/GiftsRight/GiftsPanelRight/List/Content/DailyBonusEntry";
			AppFixture.OnHome();
			Assert.Null(Device.Click("Home/Bonus"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find(ROW) != null && !Device.Busy(), 10));

			Assert.Null(Device.Click(ROW + "/Collect"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find(ROW) == null && !Device.Busy(), 10));
			Assert.Null(Device.Click("Home/GiftsRight/GiftsPanelRight/Close"));
			AppFixture.Settle("Home");
		}

		/// <summary>A new game, once the device may play.</summary>
		private static void StartGame()
		{
			WordoxAppRoot.root.gameLauncher.createGameAndStart(GameType.PASS_AND_PLAY, null, null, false);
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" && !Device.Busy(), 10));
		}

		private static void LeaveGame()
		{
			WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
		}

		private static LetterState Letter(string cell)
		{
			return Device.Find("Gameboard/Board/" + cell).GetComponentInChildren<LetterState>();
		}
	}
}

using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The device's drag on the game screen, taken as soon as the device is no longer busy.</summary>
	[Collection("App")]
	public class DeviceDragTests
	{
		[Fact]
		public void DraggedLettersArePlayedLockedAndScoredInTheHeader()
		{
			WordoxAppRoot.root.gameLauncher.createGameAndStart(GameType.PASS_AND_PLAY, null, null, false);
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" && !Device.Busy(), 10));

			Assert.Null(Device.Drag("Gameboard/Rack/Slot0", "Gameboard/Board/Row4/Cell_4_4"));
			Assert.Null(Device.Drag("Gameboard/Rack/Slot1", "Gameboard/Board/Row4/Cell_4_5"));
			Assert.Null(Device.Click("Gameboard/Footer/YourTurn/Validate"));
			Assert.True(FrameLoop.RunUntil(() => AppContext.instance.gameContext.gameDto.newState.activePlayer == 1 && !Device.Busy(), 10));

			Assert.True(Letter("Row4/Cell_4_4").isFixedOnBoard && Letter("Row4/Cell_4_5").isFixedOnBoard);
			Assert.Equal("2", Device.Find("Gameboard/Header/Player/Score").GetComponent<Text>().text);

			WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
		}

		private static LetterState Letter(string cell)
		{
			return Device.Find("Gameboard/Board/" + cell).GetComponentInChildren<LetterState>();
		}
	}
}

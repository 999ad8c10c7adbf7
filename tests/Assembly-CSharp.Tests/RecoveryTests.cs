using Example;
using UnityEngine;
using wordox.model;
using Xunit;

namespace Assembly_CSharp.Tests
{
	[Collection("App")]
	public class RecoveryTests
	{
		/// <summary>A player who has played is offered recovery in Settings: confirming it runs
		/// /player/recovery, then signs out and in again.</summary>
		[Fact]
		public void SettingsOffersRecoveryToAPlayerWhoHasPlayed()
		{
			AppFixture.OnHome();
			WordoxAppRoot.root.gameLauncher.createGameAndStart(GameType.PASS_AND_PLAY, null, null, false);
			AppFixture.Settle("Gameboard");
			WordoxAppRoot.root.switchToLevel("Settings");
			AppFixture.Settle("Settings");
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Settings/Recovery") != null, 5));
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly(); // one that Home opened by itself (the hall of fame's congratulation)

			Assert.Null(Device.Click("Settings/Recovery/Switch"));
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("PopupRecoveryAccount"), 5));
			Assert.Null(Device.Click("PopupRecoveryAccount/Valid"));

			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Login", 10));
			AppFixture.Settle("Settings");
			Assert.Equal(1000L, AppContext.instance.localPlayer.playerId);
			WordoxAppRoot.root.switchToLevel("Home");
			AppFixture.Settle("Home");
		}
	}
}

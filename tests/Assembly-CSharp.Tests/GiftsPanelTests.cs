/*
 * Drives the Home gifts panel through clicks and frame polling, starting from Home each time. One
 * test opens the panel, picks the rewarded-video entry and expects the NoVideoAds popup with a
 * localised message; the other checks that back closes the open panel. Both build child paths from
 * the shared panel path.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using Xunit;

namespace Assembly_CSharp.Tests
{
	[Collection("App")]
	public class GiftsPanelTests
	{
		/// <summary>
		/// The panel's path under Home; every node the tests click or wait for is found below it.
		/// </summary>
		private const string PANEL = "Home/GiftsRight/GiftsPanelRight";

		/// <summary>The server offers rewarded videos; the ads stand-in never has one.</summary>
		[Fact]
		public void VideoEntryAnswersUnavailable()
		{
			AppFixture.OnHome();
			Assert.Null(Device.Click("Home/Bonus"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find(PANEL + "/List/Content/VideoCoinsEntry") != null && !Device.Busy(), 5));

			Assert.Null(Device.Click(PANEL + "/List/Content/VideoCoinsEntry"));

			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("NoVideoAds") && !Device.Busy(), 15));
			Assert.Equal(LocaleUtils.Get("Txt.Video.Unavailable"), Device.Find("NoVideoAds/Message").GetComponent<Text>().text);
			// The equality above would also pass if LocaleUtils.Get returned the raw key, so this
			// also checks that no key text is shown.
			Assert.DoesNotContain("Txt.", Device.Find("NoVideoAds/Message").GetComponent<Text>().text);
			Assert.Null(Device.Click("NoVideoAds/ValidSingle"));
			Assert.Null(Device.Click(PANEL + "/Close"));
			AppFixture.Settle("Home");
		}

		/// <summary>The panel is hidden until opened; back closes it rather than asking to leave the app.</summary>
		[Fact]
		public void BackClosesTheOpenPanel()
		{
			AppFixture.OnHome();
			Assert.True(FrameLoop.RunUntil(() => Device.Find(PANEL) == null, 5));
			Assert.Null(Device.Click("Home/Bonus"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find(PANEL + "/Close") != null && !Device.Busy(), 5));

			Device.Back();
			Assert.True(FrameLoop.RunUntil(() => Device.Find(PANEL) == null && !Device.Busy(), 5));
			// IsPopupOpened covers any popup, so this fails if back left another dialog up instead
			// of only closing the panel.
			Assert.False(Svc<SvcPopup>.Instance.IsPopupOpened());
		}
	}
}

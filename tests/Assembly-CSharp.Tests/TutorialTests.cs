using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The tutorial's pages turned by the device's drag, as its pages' animation wires it; a leftward drag turns to the next page whatever its slant.</summary>
	[Collection("App")]
	public class TutorialTests
	{
		[Fact]
		public void DragTurnsToTheNextPageAndBack()
		{
			AppFixture.OnHome();
			Assert.Null(Device.Click("Home/Tabs/More"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Home/Content/MorePanel/Tutorial") != null && !Device.Busy(), 5));
			Assert.Null(Device.Click("Home/Content/MorePanel/Tutorial"));
			AppFixture.Settle("Tutorial");
			Assert.Equal(new[] { "Page1" }, Shown());

			Assert.Null(Device.Drag("Tutorial/Pages", "Tutorial/CloseButton"));
			Assert.True(FrameLoop.RunUntil(() => Shown().SequenceEqual(new[] { "Page2" }) && !Device.Busy(), 5));
			Assert.Null(Device.Drag("Tutorial/Pages", "Tutorial/PlayButton"));
			Assert.True(FrameLoop.RunUntil(() => Shown().SequenceEqual(new[] { "Page1" }) && !Device.Busy(), 5));

			// leftward and a little down: still the next page
			var downLeft = new GameObject("DownLeft");
			downLeft.transform.SetParent(Device.Find("Tutorial").transform, false);
			downLeft.transform.position = Device.Find("Tutorial/Pages").transform.position + new Vector3(-300, -20, 0);
			Assert.Null(Device.Drag("Tutorial/Pages", "Tutorial/DownLeft"));
			Assert.True(FrameLoop.RunUntil(() => Shown().SequenceEqual(new[] { "Page2" }) && !Device.Busy(), 5));
			Object.Destroy(downLeft);

			Assert.Null(Device.Click("Tutorial/CloseButton"));
			AppFixture.Settle("Home");
		}

		/// <summary>The first game's tutorial is kept out of the history: Play goes on to the bet choice, and back returns to New game once, then Home.</summary>
		[Fact]
		public void TutorialBeforeTheFirstGameIsLeftOutOfTheHistory()
		{
			AppFixture.OnHome();
			com.selrilio.core.services.ServiceRepository.GetService<com.selrilio.core.preferences.UserPreferenceService>(true).SaveValue("isMyFirstGame", "1");
			Assert.Null(Device.Click("Home/Content/PartyPanel/Content/NewGame"));
			AppFixture.Settle("NewGame");
			Assert.Null(Device.Click("NewGame/PlayRandom"));
			AppFixture.Settle("Tutorial");
			Assert.Null(Device.Click("Tutorial/PlayButton"));
			AppFixture.Settle("BetChoice");

			Device.Back();
			AppFixture.Settle("NewGame");
			Device.Back();
			AppFixture.Settle("Home");
		}

		private static string[] Shown()
		{
			return Device.Find("Tutorial/Pages").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
		}
	}
}

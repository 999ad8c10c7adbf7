/*
 * Checks the Hall of Fame end to end. A game is won over HTTP against a new guest, and the hall
 * data is refreshed until it lists that game. The local player's entry then opens a replay, and
 * the replay's Next, End, Previous, Start and Play controls are stepped while the Letter and Score
 * helpers read the board and header back. On return to Home, the month's congratulation is reset
 * through preferences, then shown and dismissed.
 */
using System.Linq;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using Example;
using UnityEngine;
using wordox.model;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	[Collection("App")]
	public class HallOfFameTests
	{
		[Fact]
		public void ListedPlayerReplaysTheirLastGameStepByStep()
		{
			AppFixture.OnHome();
			// Connecting with playerId=0 gives a new guest; WinGameAgainst has it play A at 4.4
			// and the local player B and C at 5.4 and 6.4, which is what the replay checks below
			// expect.
			FacebookConnectResponseDto other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "playerId=0");
			long game = LeaguesTests.WinGameAgainst(other.id);
			string me = AppContext.instance.localPlayer.name;
			SvcHallOfFame.Refresh();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcHallOfFame>.Instance.IsAvailable && Svc<SvcHallOfFame>.Instance.data.bestPlayers.Any(p => p.lastGameId == game), 5));

			Assert.Null(Device.Click("Home/Tabs/HallOfFame"));
			HallOfFamePlayerController entry = null;
			// Only active entries count, so a hidden row carrying the same name is not picked; the
			// player name is the one the view shows.
			Assert.True(FrameLoop.RunUntil(() => (entry = Object.FindObjectsOfType<HallOfFamePlayerController>().FirstOrDefault(p => p.gameObject.activeInHierarchy && p.playerName.text == me)) != null && !Device.Busy(), 5));
			// PathOf turns the entry's Replay child into the path Device.Click looks up.
			Assert.Null(Device.Click(PathOf(entry.transform.Find("Replay"))));
			AppFixture.Settle("ReplayGameboard");

			Assert.Null(Letter(4, 4));
			Assert.Null(Device.Click("ReplayGameboard/Controls/Next"));
			Assert.True(FrameLoop.RunUntil(() => Letter(4, 4) == "A" && Letter(5, 4) == null, 5));
			Assert.Null(Device.Click("ReplayGameboard/Controls/End"));
			Assert.True(FrameLoop.RunUntil(() => Letter(5, 4) == "B" && Letter(6, 4) == "C", 5));
			Assert.Null(Device.Click("ReplayGameboard/Controls/Previous"));
			Assert.True(FrameLoop.RunUntil(() => Letter(4, 4) == "A" && Letter(5, 4) == null, 5));
			Assert.Null(Device.Click("ReplayGameboard/Controls/Start"));
			Assert.True(FrameLoop.RunUntil(() => Letter(4, 4) == null, 5));
			Assert.Null(Device.Click("ReplayGameboard/Controls/Play"));
			// Play steps through on its own; the test waits up to 30 seconds for currentStep to
			// reach 3, by which point B is back at 5.4.
			Assert.True(FrameLoop.RunUntil(() => Replay.currentStep == 3, 30));
			Assert.Equal("B", Letter(5, 4));
			Assert.True(FrameLoop.RunUntil(() => Score("Player") == "1" && Score("Opponent") == "2", 5)); // the header follows the moves played

			// the month's congratulation shows once: an earlier test's visit to Home may have shown it
			foreach (string key in new[] { "HOF_B", SvcHallOfFame.HOF_ACTIVE_KEY }) ServiceRepository.GetService<UserPreferenceService>().SaveValue(key, "");
			Device.Back();
			AppFixture.Settle("Home");
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("HallOfFame_Congrats_Popup_Key") && !Device.Busy(), 5));
			Assert.Null(Device.Click("HallOfFame_Congrats_Popup_Key/OkButton"));
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPopup>.Instance.IsPopupOpened() && !Device.Busy(), 5));
			Assert.Null(Device.Click("Home/Tabs/Party"));
		}

		/// <summary>
		/// Last picks the final ReplayController in hierarchy order when more than one sits under
		/// the board.
		/// </summary>
		private static ReplayController Replay { get { return Device.Find("ReplayGameboard/Board").GetComponentsInChildren<ReplayController>().Last(); } }

		private static string Score(string side)
		{
			return Replay.transform.Find("Header/" + side + "/Score").GetComponent<UnityEngine.UI.Text>().text;
		}

		private static string Letter(int x, int y)
		{
			// An empty cell has no contained letter, so Letter reads it as null rather than
			// throwing.
			LetterBuilder letter = Replay.GetComponentInChildren<BoardLettersBuilder>().GetContainer(x, y).containedLetterBuilder;
			return letter == null ? null : letter.letter;
		}

		/// <summary>The path Device.Find reads: names from the view, "#n" for the n-th active sibling of the same name.</summary>
		private static string PathOf(Transform t)
		{
			string path = null;
			// Walks up from t, prepending each name, and stops at the first ancestor holding a
			// WordoxViewManager; the transform must sit under such a view, whose name then heads
			// the path.
			for (; t != null && t.GetComponent<WordoxViewManager>() == null; t = t.parent)
			{
				// n is t's index among active siblings sharing its name: the first gets no suffix,
				// the second "#1"; an inactive t gives -1 and also no suffix.
				int n = t.parent.Cast<Transform>().Where(s => s.gameObject.activeInHierarchy && s.name == t.name).ToList().IndexOf(t);
				path = t.name.Replace("(Clone)", "") + (n > 0 ? "#" + n : "") + (path == null ? "" : "/" + path);
			}
			return t.name.Replace("(Clone)", "") + "/" + path;
		}
	}
}

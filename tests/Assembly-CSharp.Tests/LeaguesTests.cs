/*
 * Exercises leagues against the server reached through AppFixture. A second guest created over
 * HTTP plays games with the local player, and EndLeague rolls the current league over by briefly
 * setting the server's league length to one millisecond. One test plays two leagues, then checks
 * the end-of-league popup, its shared screenshot, the rankings history paging and the credited
 * reward. The other reads an absent player's status, rules and ranking before and after a
 * rollover. WinGameAgainst and EndLeague are also called by HallOfFameTests and LanguageTests.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>Leagues ended by a short length set on the server stand-in; a second player is driven over HTTP.</summary>
	[Collection("App")]
	public class LeaguesTests
	{
		/// <summary>
		/// 7 × 24 × 3600 × 1000 = 604,800,000 ms; EndLeague puts this length back after each
		/// rollover.
		/// </summary>
		private const long WEEK_MILLIS = 7L * 24 * 3600 * 1000;

		[Fact]
		public void EndedLeagueShowsItsPopupHistoryAndCreditsItsReward()
		{
			long me = AppContext.instance.localPlayerId;
			FacebookConnectResponseDto other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "playerId=0");
			// A win in each of two leagues gives the history at least two entries; the inventory
			// is read just before the second end so the reward can be measured against it.
			WinGameAgainst(other.id);
			EndLeague(other.id);
			WinGameAgainst(other.id);
			UserInventoryResponseDto before = AppFixture.Get<UserInventoryResponseDto>("/player/inventory", "playerId=" + me);
			EndLeague(other.id);

			SvcLeagues.Refresh();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("LeagueEndOfLeague_Popup") && !Device.Busy(), 10));
			Assert.Equal("Champion!", Text("LeagueEndOfLeague_Popup/Zone"));
			Assert.StartsWith("Congratulations! You finished 1 of 50.\nYou win 500", Text("LeagueEndOfLeague_Popup/Result"));
			Assert.Null(Device.Click("LeagueEndOfLeague_Popup/ShareButton"));
			// Any screen*.jpg under persistentDataPath satisfies this, including one left there
			// earlier.
			Assert.True(FrameLoop.RunUntil(() => Directory.GetFiles(Application.persistentDataPath, "screen*.jpg").Length > 0, 5));
			Assert.Null(Device.Click("LeagueEndOfLeague_Popup/OkButton"));
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPopup>.Instance.IsPopupOpened() && !Device.Busy(), 5));

			// the history (kept by the app for two minutes): the last league first, then the one before, and back
			SvcLeagueHistory.Refresh();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcLeagueHistory>.Instance.data != null && Svc<SvcLeagueHistory>.Instance.data.leagues.Count >= 2, 5));
			Assert.Null(Device.Click("Home/Tabs/More"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Home/Content/MorePanel/Leagues") != null && !Device.Busy(), 5));
			Assert.Null(Device.Click("Home/Content/MorePanel/Leagues"));
			AppFixture.Settle("Leagues_Rankings");
			// On opening, the newest league is shown with Next disabled, and the local score reads
			// 1.
			Assert.Equal("1", MyScore());
			Assert.False(Device.Find("Leagues_Rankings/Next").GetComponent<Button>().interactable);
			Assert.Null(Device.Click("Leagues_Rankings/Previous"));
			// Previous loads the older league, which enables Next; Next then comes back to the
			// newest, where it is disabled again.
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Leagues_Rankings/Next").GetComponent<Button>().interactable && !Device.Busy(), 10));
			Assert.Null(Device.Click("Leagues_Rankings/Next"));
			Assert.True(FrameLoop.RunUntil(() => !Device.Find("Leagues_Rankings/Next").GetComponent<Button>().interactable && MyScore() == "1" && !Device.Busy(), 10));
			Assert.Null(Device.Click("Leagues_Rankings/Back"));
			AppFixture.Settle("Home");
			Assert.Null(Device.Click("Home/Tabs/Party"));

			// the reward of rank 1, credited when the league ended
			SvcPlayerInventory.Refresh();
			// Rank 1's reward is checked as 500 coins and 5 jokers above the counts read before
			// the second league ended.
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPlayerInventory>.Instance.data.coinsCount == before.coinsCount + 500 && Svc<SvcPlayerInventory>.Instance.data.jokerCount == before.jokerCount + 5 && !Device.Busy(), 5));
		}

		/// <summary>A league's zones as its rules place ranks, and the absent player's fall.</summary>
		[Fact]
		public void StatusPlacesTheRankInItsZoneAndAnAbsentPlayerFallsOneLeague()
		{
			FacebookConnectResponseDto absent = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "playerId=0");
			LeagueClientPlayerStatusDto status = AppFixture.Get<LeagueClientPlayerStatusDto>("/league/player/status", "playerId=" + absent.id);
			LeagueClientRulesDto rules = AppFixture.Get<LeagueClientRulesDto>("/league/rules", "playerId=" + absent.id + "&leagueId=" + status.currentLeagueId);
			// A rank within nbRankPromoted gives PROMOTION, otherwise STAY: rank 3 with
			// nbRankPromoted 5 is PROMOTION.
			Assert.Equal(status.rank <= rules.nbRankPromoted ? LeagueZoneDto.PROMOTION : LeagueZoneDto.STAY, status.leagueZone);

			// After a league without a game, the player has no finished result and drops one
			// level: a status.level of 3 gives lastLevel 3, nextLevel 2 and level 2.
			EndLeague(absent.id);
			LeagueClientPlayerStatusDto after = AppFixture.Get<LeagueClientPlayerStatusDto>("/league/player/status", "playerId=" + absent.id);
			Assert.Null(after.finishedDto);
			Assert.Equal(status.level, after.levelEvolve.lastLevel);
			Assert.Equal(status.level - 1, after.levelEvolve.nextLevel);
			Assert.Equal(status.level - 1, after.level);
			// The absent player is no longer listed in the ranking of the league they were in.
			Assert.DoesNotContain(AppFixture.Get<LeagueClientRankingDto>("/league/ranking", "playerId=" + absent.id + "&leagueId=" + status.currentLeagueId).ranking, r => r.publicId == absent.publicId);
			// The level change is reported once: the next status call has no levelEvolve.
			Assert.Null(AppFixture.Get<LeagueClientPlayerStatusDto>("/league/player/status", "playerId=" + absent.id).levelEvolve);
			AppFixture.Get<LeagueClientPlayerStatusDto>("/league/player/status", "playerId=" + AppContext.instance.localPlayerId); // the app's own result, seen
		}

		private static string Text(string path)
		{
			return Device.Find(path).GetComponent<Text>().text;
		}

		private static string MyScore()
		{
			// The local player's row is found by its name text; the score is the Score node under
			// the same parent, or null when no row matches.
			var entry = Device.Find("Leagues_Rankings/List/Content").GetComponentsInChildren<Text>().FirstOrDefault(t => t.text == AppContext.instance.localPlayer.name);
			return entry == null ? null : entry.transform.parent.Find("Score").GetComponent<Text>().text;
		}

		/// <summary>Ends the league under way at once: a league route called past its end rolls it over.</summary>
		internal static void EndLeague(long caller)
		{
			// A one-millisecond length plus a 5 ms sleep puts the league past its end, so the
			// history call below rolls it over; the week length is then restored for later calls.
			AppFixture.Server.LeagueDurationMillis = 1;
			Thread.Sleep(5);
			AppFixture.Get<LeagueClientHistoryDto>("/league/history", "playerId=" + caller);
			AppFixture.Server.LeagueDurationMillis = WEEK_MILLIS;
		}

		/// <summary>A friend-code game of other's against the local player: other plays A, the local player B C, other resigns.</summary>
		internal static long WinGameAgainst(long other)
		{
			long me = AppContext.instance.localPlayerId;
			// Opens a game from other's side naming the local player by public id; the returned id
			// is used for the moves and the resign.
			long game = AppFixture.Get<GameDataResponseDto>("/game/new/wordox", "playerId=" + other + "&opponentPublicId=" + AppContext.instance.localPlayer.publicId + "&betId=b0").id;
			// gameVer is 1 for other's A at 4.4 and 2 for the local player's B and C at 5.4 and
			// 6.4, and each move must come back valid.
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + other + "&gameId=" + game + "&gameVer=1&word=4.4.A").valid);
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + me + "&gameId=" + game + "&gameVer=2&word=5.4.B.6.4.C").valid);
			// Other resigns, which leaves the local player the winner.
			AppFixture.Get<GameResignResponseDto>("/play/resign", "playerId=" + other + "&gameId=" + game);
			return game;
		}

	}
}

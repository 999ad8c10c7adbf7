using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The Home games list: suggestion rows and chat badges; another guest of the server stand-in plays the other side.</summary>
	[Collection("App")]
	public class HomeListTests : System.IDisposable
	{
		private const string PANEL = "Home/Content/PartyPanel/Content/";
		private FacebookConnectResponseDto _other;

		public HomeListTests()
		{
			AppFixture.OnHome();
		}

		[Fact]
		public void SuggestedFavouriteOpensBetChoice()
		{
			string name = SuggestNewFavourite();

			Assert.Null(Device.Click(PANEL + "Suggestions/SuggestionEntry/Play"));
			AppFixture.Settle("BetChoice");
			Assert.Equal(name, Device.Find("BetChoice/FbOpponent/Name").GetComponent<Text>().text);
		}

		[Fact]
		public void SkippedSuggestionStaysAway()
		{
			string name = SuggestNewFavourite();

			Assert.Null(Device.Click(PANEL + "Suggestions/SuggestionEntry/Skip"));
			Assert.True(FrameLoop.RunUntil(() => Row() != name && !Svc<SvcPlayerGames>.Instance.HasActiveRequest && !Device.Busy(), 10));
			SvcPlayerGames.Refresh();
			FrameLoop.RunUntil(() => false, 1);
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPlayerGames>.Instance.HasActiveRequest && !Device.Busy(), 10));
			Assert.NotEqual(name, Row());
		}

		[Fact]
		public void ChatPushRaisesTheRowsBadge()
		{
			_other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "playerId=0");
			var game = AppFixture.Get<GameDataResponseDto>("/game/new/wordox", "playerId=" + _other.id + "&opponentPublicId=" + AppContext.instance.localPlayer.publicId);
			SvcPlayerGames.Refresh();
			CtrlerPlayerEntryList row = null;
			Assert.True(FrameLoop.RunUntil(() => (row = Rows().FirstOrDefault(r => r.DtoListGameItem != null && r.DtoListGameItem.id == game.id)) != null && !Device.Busy(), 10));

			Assert.Null(Device.Push("{\"t\":\"11\",\"u\":\"" + AppContext.instance.localUserId + "\",\"r\":\"" + game.roomId + "\",\"us\":\"" + _other.id + "\",\"m\":\"1\"}"));

			Assert.True(row.transform.Find("Chat").gameObject.activeSelf);
			Assert.Equal("1", row.transform.Find("Chat/Count").GetComponent<Text>().text);
			AppFixture.Get<GameResignResponseDto>("/play/resign", "playerId=" + _other.id + "&gameId=" + game.id);
		}

		[Fact]
		public void ChatBlockedPushOnHomeReachesTheView()
		{
			GameContext loaded = AppContext.instance.gameContext;
			AppContext.instance.gameContext = null; // no game loaded yet in this run
			try
			{
				Assert.Null(Device.Push("{\"t\":\"12\",\"u\":\"" + AppContext.instance.localUserId + "\",\"r\":\"room0\",\"b\":\"1\"}"));

				// the view's answer to a push it does not know: the games list reloads
				Assert.True(Svc<SvcPlayerGames>.Instance.HasActiveRequest);
			}
			finally
			{
				AppContext.instance.gameContext = loaded;
			}
		}

		/// <summary>A new guest made a favourite of the app's player, once the suggestions may refill; returns its name when its row shows.</summary>
		private string SuggestNewFavourite()
		{
			_other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "playerId=0");
			bool added = false;
			Svc<SvcPlayerFriendsStats>.Instance.AddFriend(_other.publicId, () => added = true, () => { });
			Assert.True(FrameLoop.RunUntil(() => added && Settled(), 10));
			// past the refill delay of the last pass (a day, as the server sends it)
			typeof(SvcGameSuggestions).GetField("_dateTimeToRefresh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Svc<SvcGameSuggestions>.Instance, (System.DateTime?)System.DateTime.MinValue);
			// the row of this refresh, not one still up from before it
			bool refreshed = false;
			System.Action<ListGameResponseDto, System.Collections.Generic.List<SuggestionPlayer>> done = (list, suggestions) => refreshed = true;
			Svc<SvcGameSuggestions>.Instance.OnSuggestionsRefreshed += done;
			SvcPlayerGames.Refresh();
			Assert.True(FrameLoop.RunUntil(() => refreshed && Settled() && Row() != null, 10));
			Svc<SvcGameSuggestions>.Instance.OnSuggestionsRefreshed -= done;
			return Row();
		}

		/// <summary>No request of the games list or of the suggestions' sources under way, the screen idle.</summary>
		private static bool Settled()
		{
			return !Svc<SvcPlayerGames>.Instance.HasActiveRequest && !Svc<SvcLastOpponents>.Instance.HasActiveRequest && !Svc<SvcPlayerFriendsStats>.Instance.HasActiveRequest && !Device.Busy();
		}

		private static CtrlerPlayerEntryList[] Rows()
		{
			return Device.Find("Home/Content/PartyPanel").GetComponentsInChildren<CtrlerPlayerEntryList>();
		}

		/// <summary>The name on the suggestion row shown, or null.</summary>
		private static string Row()
		{
			// a favourite shows its name beside the score, a last opponent its name alone
			var name = Device.Find(PANEL + "Suggestions/SuggestionEntry/Play/Opponent") ?? Device.Find(PANEL + "Suggestions/SuggestionEntry/Play/Name");
			return name == null ? null : name.GetComponent<Text>().text;
		}


		public void Dispose()
		{
			bool removed = _other == null;
			if (!removed) Svc<SvcPlayerFriendsStats>.Instance.RemoveFriend(_other.publicId, () => removed = true, () => removed = true);
			Assert.True(FrameLoop.RunUntil(() => removed, 10));
			if (WordoxAppRoot.root.getCurrentLevelName() != "Home") WordoxAppRoot.root.GoBack();
			SvcPlayerGames.Refresh();
			AppFixture.Settle("Home");
		}
	}
}

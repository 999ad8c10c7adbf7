/*
 * Drives a second player by sending requests straight to the server through AppFixture.Get, while
 * the app's own player acts through the device, its services and the frame loop. Each test sets up
 * or advances a game as the other player, refreshes the app's services, and waits with
 * FrameLoop.RunUntil until the app catches up. It then checks the app's screens and the server's
 * answers against each other. PlayRack plays rack letters on spaced-out cells so that a game's
 * score can be pushed along move by move.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The app's player and a second player on the one server stand-in; the second player's side is played by requests.</summary>
	[Collection("App")]
	public class TwoPlayersTests
	{
		[Fact]
		public void GameCreatedByFriendCodeIsPlayedByTheOtherPlayer()
		{
			long other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "").id;
			string me = AppContext.instance.localPlayer.publicId;
			long id = AppFixture.Get<GameDataResponseDto>("/game/new/wordox", "playerId=" + other + "&opponentPublicId=" + me).id;
			// Moves are column.row.letter triples joined by dots, so this puts O at (4,4) and N at
			// (5,4); gameVer 1 is the version of the game just created.
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + other + "&gameId=" + id + "&gameVer=1&word=4.4.O.5.4.N").valid);

			SvcPlayerGames.Refresh();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPlayerGames>.Instance.data.yourMoves.Any(g => g.id == id), 10));
			WordoxAppRoot.root.gameLauncher.loadGameAndStart(id, GameTypeDto.FRIEND_CODE);
			// Device.Click is tried again on each frame, and a null result counts as success, so
			// this loop both waits for the board and presses Skip.
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Gameboard" && Device.Click("Gameboard/Footer/YourTurn/Skip") == null, 10));
			Assert.Equal(1, AppContext.instance.gameContext.gameDto.info.playerIndex);
			Assert.Equal(2, AppContext.instance.gameContext.gameDto.newState.player1.score);
			Assert.True(FrameLoop.RunUntil(() => Device.Click("SkipConfirm/Valid") == null, 5));
			// Confirming the skip hands the turn back to player 0, which is the other player here.
			Assert.True(FrameLoop.RunUntil(() => AppContext.instance.gameContext.gameDto.newState.activePlayer == 0, 10));

			ListGameItemDto item = AppFixture.Get<ListGameResponseDto>("/game/list", "playerId=" + other).yourMoves.Single(g => g.id == id);
			Assert.Equal(me, item.opponentPublicId);
			// The version counts the creation (1), the word (2) and the local player's skip (3).
			Assert.Equal(3, item.version);

			// Open popups are closed first so that GoBack leaves the board and reaches Home.
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
			WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
		}

		/// <summary>The other player resigns: opening the game leads to the end of game with its note and Continue.</summary>
		[Fact]
		public void OpponentsResignationEndsOnItsNote()
		{
			AppFixture.OnHome();
			long game = LeaguesTests.WinGameAgainst(AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "playerId=0").id);
			// the level as the server holds it, so that no level-up popup comes first
			SvcPlayerStats.Refresh();
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPlayerStats>.Instance.HasActiveRequest, 10));

			WordoxAppRoot.root.gameLauncher.loadGameAndStart(game, GameTypeDto.FRIEND_CODE);
			// The CanceledState popup has to be confirmed before the app moves on to the end of
			// game.
			Assert.True(FrameLoop.RunUntil(() => Device.Click("CanceledState/ValidSingle") == null, 10));
			AppFixture.Settle("EndOfGame");
			Assert.Equal(LocaleUtils.Get("Txt.EndOfGame.HisAbandon"), Device.Find("EndOfGame/Information/HisAbandon").GetComponent<Text>().text);
			Assert.Null(Device.Click("EndOfGame/Continue"));
			AppFixture.Settle("Home");
		}

		/// <summary>The other player reaches the game's points: Menu on the end of game resigns the prepared rematch, then goes Home once.</summary>
		[Fact]
		public void MenuAfterALostGameResignsTheRematchAndGoesHomeOnce()
		{
			AppFixture.OnHome();
			long other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "").id;
			long id = AppFixture.Get<GameDataResponseDto>("/game/new/wordox", "playerId=" + other + "&opponentPublicId=" + AppContext.instance.localPlayer.publicId + "&betId=b0").id;
			// The loop runs for points 0, 6, 12, 18 and 24. The other player plays 6, 6, 6, 6 and
			// then 1 letter, 25 in all. The local player plays one letter after every rack but the
			// last, because 24 + 6 is not below 25.
			int cell = 0;
			for (int points = 0; points < 25; points += 6)
			{
				PlayRack(other, id, System.Math.Min(6, 25 - points), ref cell);
				if (points + 6 < 25) PlayRack(AppContext.instance.localPlayerId, id, 1, ref cell);
			}
			WordoxAppRoot.root.gameLauncher.loadGameAndStart(id, GameTypeDto.FRIEND_CODE);
			AppFixture.Settle("EndOfGame");
			// The GameFinished event carries the id of the rematch, which Menu is expected to
			// resign.
			long next = AppContext.instance.gameContext.gameDto.delta.events.OfType<GameFinishedDto>().Single().nextGameId;
			int homes = 0;
			// Counts each HomeView the loader initialises, so that a second arrival at Home would
			// show up in the count.
			System.Action<WordoxViewManager, WordoxViewManager, bool> counted = (view, old, reload) => { if (view is HomeView) homes++; };
			wordox.managers.ViewLoaderManager.Instance._onViewInited += counted;

			Assert.Null(Device.Click("EndOfGame/Menu"));
			// Waits until the server reports the rematch as finished, which shows that Menu sent
			// the resignation.
			Assert.True(FrameLoop.RunUntil(() => AppFixture.Get<GameDataWithReplayResponseDto>("/game/load2", "playerId=" + other + "&gameId=" + next).newState.state.isFinished, 10));
			AppFixture.Settle("Home");
			// One extra frame lets a late second Home init be counted before the handler is
			// removed.
			FrameLoop.Run(1);
			wordox.managers.ViewLoaderManager.Instance._onViewInited -= counted;
			Assert.Equal(1, homes);
		}

		/// <summary>Plays the first count letters of the shared rack, each on a cell that touches no other (so no word to judge).</summary>
		private static void PlayRack(long player, long id, int count, ref int cell)
		{
			GameDataWithReplayResponseDto game = AppFixture.Get<GameDataWithReplayResponseDto>("/game/load2", "playerId=" + player + "&gameId=" + id);
			// The letters drawn in the last delta are added after the old rack, and a null
			// newLetters counts as none.
			List<CharacterDto> rack = game.oldState.rack.Concat(game.delta.newLetters ?? new List<CharacterDto>()).ToList();
			var letters = new List<string>();
			// Maps the shared cell counter onto a 9-wide grid, so cell 11 gives "2.1.X". Each
			// letter moves the counter by 2, and the ref carries it over to the next call.
			for (int i = 0; i < count; i++, cell += 2) letters.Add(cell % 9 + "." + cell / 9 + "." + rack[i].value);
			// The move is sent against the version just loaded, so each call first reads the
			// current state.
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + player + "&gameId=" + id + "&gameVer=" + game.newState.version + "&word=" + string.Join(".", letters)).valid);
		}

		/// <summary>Blocking ends the game between the two players, lost by the blocker, and the blocked player leaves the last opponents.</summary>
		[Fact]
		public void BlockingAPlayerEndsTheirGameAndDropsThemFromLastOpponents()
		{
			FacebookConnectResponseDto other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "");
			long me = AppContext.instance.localPlayerId;
			long id = AppFixture.Get<GameDataResponseDto>("/game/new/wordox", "playerId=" + other.id + "&opponentPublicId=" + AppContext.instance.localPlayer.publicId).id;
			// The other player moves at version 1, then the local player moves at version 2. The
			// game is then the other player's turn in the app's list.
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + other.id + "&gameId=" + id + "&gameVer=1&word=4.4.A").valid);
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + me + "&gameId=" + id + "&gameVer=2&word=5.4.E").valid);
			SvcPlayerGames.Refresh();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPlayerGames>.Instance.data.theirMoves.Any(g => g.id == id), 10));

			bool blocked = false;
			Svc<SvcPlayerFriendsStats>.Instance.BlackListFriend(other.publicId, () => blocked = true, () => { });
			// Blocking may refresh the game list, so the wait covers that request and any busy
			// device, not just the callback.
			Assert.True(FrameLoop.RunUntil(() => blocked && !Svc<SvcPlayerGames>.Instance.HasActiveRequest && !Device.Busy(), 10));

			Assert.DoesNotContain(Svc<SvcPlayerGames>.Instance.data.yourMoves.Concat(Svc<SvcPlayerGames>.Instance.data.theirMoves), g => g.id == id);
			Assert.DoesNotContain(AppFixture.Get<ListGameResponseDto>("/game/list", "playerId=" + other.id).yourMoves, g => g.id == id);
			GameStateDto state = AppFixture.Get<GameDataWithReplayResponseDto>("/game/load2", "playerId=" + other.id + "&gameId=" + id).newState.state;
			Assert.IsType<ResignedState>(state.value);
			// Index 1 is the invited local player, who blocked and so lost the game.
			Assert.Equal(1, state.statePlayerIndex);
			Assert.DoesNotContain(AppFixture.Get<OpponentsHistoryResponseDto>("/player/opponents", "playerId=" + me).opponents, o => o.publicId == other.publicId);
		}

		/// <summary>The invited player opens a challenge (paying its bet) and declines it before moving: the bet comes back.</summary>
		[Fact]
		public void DecliningAnOpenedChallengeGivesTheBetBack()
		{
			long other = AppFixture.Get<FacebookConnectResponseDto>("/facebook/connect", "").id;
			// Bet b25 is matched by the 25-coin drop checked below.
			GameDataResponseDto game = AppFixture.Get<GameDataResponseDto>("/game/new/wordox", "playerId=" + other + "&opponentPublicId=" + AppContext.instance.localPlayer.publicId + "&betId=b25");
			long id = game.id;
			// a letter of the rack: the board replays it from there
			Assert.True(AppFixture.Get<PlayWord2ResponseDto>("/play/word2", "playerId=" + other + "&gameId=" + id + "&gameVer=1&word=4.4." + game.rack[0].value).valid);
			SvcPlayerGames.Refresh();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPlayerGames>.Instance.data.yourMoves.Any(g => g.id == id) && !Device.Busy(), 10));
			int coins = Svc<SvcPlayerInventory>.Instance.coinsCount;
			WordoxAppRoot.root.gameLauncher.loadGameAndStart(id, GameTypeDto.FRIEND_CODE);
			// Opening the challenge asks for the bet, and Valid pays it.
			Assert.True(FrameLoop.RunUntil(() => Device.Click("HasToPayToPlay/Valid") == null, 10));
			AppFixture.Settle("Gameboard");
			Assert.Equal(coins - 25, Svc<SvcPlayerInventory>.Instance.coinsCount);
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
			WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
			// The list is refreshed after leaving the board so that the decline sees the game's
			// current state.
			SvcPlayerGames.Refresh();
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPlayerGames>.Instance.HasActiveRequest && !Device.Busy(), 10));

			bool declined = false;
			Svc<SvcPlayerGames>.Instance.ResignOrDeclineGame(id, () => declined = true);
			// Declining asks for confirmation in PopupCancelGame before the callback runs.
			Assert.True(FrameLoop.RunUntil(() => Device.Click("PopupCancelGame/Valid") == null, 5));
			Assert.True(FrameLoop.RunUntil(() => declined, 10));
			// The coin count is back to its value before the bet was paid.
			Assert.Equal(coins, Svc<SvcPlayerInventory>.Instance.coinsCount);
		}
	}
}

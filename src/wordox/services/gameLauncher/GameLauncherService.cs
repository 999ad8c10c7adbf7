/*
 * Starts games for the local player by asking the network layer either to create a game or to load
 * an existing one. It then sets up the game context, raises a created or joined event and switches
 * to the Gameboard level. Creation deducts the bet price from the response in the success
 * callback. Loading first resolves the price and may show a confirmation popup, then checks coins
 * and may offer the shop. It deducts the price locally, may hand off to a tutorial, and only then
 * sends the load request. Error callbacks fall back to the delegate given to the constructor.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using commons.utils;
using network;
using UnityEngine;
using UnityEngine.Events;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.game.util;
using wordox.managers;
using wordox.common;

namespace wordox.services.gameLauncher
{
	public class GameLauncherService
	{

		/// <summary>
		/// Used whenever a caller passes no error callback.
		/// </summary>
		private OnServiceError<ErrorResponseDto> _defaultErrorDelegate;

		public GameLauncherService(OnServiceError<ErrorResponseDto> defaultErrorDelegate)
		{
			_defaultErrorDelegate = defaultErrorDelegate;
		}

		/// <summary>
		/// Preference key for the remote AI first-message flag, stored as "1" or "0".
		/// </summary>
		private static string IsRemoteAiPayToPlayFirstMessageKey = "isRemoteAiPayToPlayFirstMessage";

		private WordoxAppRoot app {
			get {
				return WordoxAppRoot.root;
			}
		}

		/// <summary>
		/// Requests a bet-and-win game with no bet id; coins are taken from the bet price in the
		/// response.
		/// </summary>
		public void createDefaultBetAndWin(OnServiceError<ErrorResponseDto> onError = null)
		{
			long playerId = AppContext.instance.localPlayer.playerId;
			if (onError == null)
			{
				onError = _defaultErrorDelegate;
			}
			Svc<SvcNetworkServices>.Instance.CreateGameBetAndWin(playerId, null, onLoadCreateGameSuccess, onError);
		}

		public void createGameAndStart(GameType type, string opponent, string betId, bool autoAddFriend, OnServiceError<ErrorResponseDto> onError = null)
		{
			long playerId = AppContext.instance.localPlayer.playerId;
			if (onError == null)
			{
				onError = _defaultErrorDelegate;
			}
			// Pass-and-play picks two different random colours and records no bet.
			if (type == GameType.PASS_AND_PLAY)
			{
				EPlayerColor localPlayerColor = RandomUtils.RandomEnumValue<EPlayerColor>();
				EPlayerColor opponentPlayerColor = RandomUtils.RandomEnumValueNotEqualTo<EPlayerColor>(localPlayerColor);
				Svc<SvcNetworkServices>.Instance.CreateGameLocal(playerId, localPlayerColor, opponentPlayerColor, onLoadCreateGameSuccess, onError);
				return;
			}
			Svc<SvcPlayServices>.Instance.Bet(betId);
			if (type == GameType.FACEBOOK)
			{
				Svc<SvcNetworkServices>.Instance.CreateGameFacebook(playerId, opponent, betId, onLoadCreateGameSuccess, onError);
				return;
			}
			if (type == GameType.FRIEND_CODE)
			{
				Svc<SvcNetworkServices>.Instance.CreateGameByPublicId(playerId, opponent, betId, autoAddFriend, onLoadCreateGameSuccess, onError);
				return;
			}
			if (type == GameType.BET_AND_WIN)
			{
				Svc<SvcNetworkServices>.Instance.CreateGameBetAndWin(playerId, betId, onLoadCreateGameSuccess, onError);
			}
		}

		public void createGameInvitationAndStart(GameType type, string gameRequestId, string opponentName, string opponentPictureUrl, string betId, OnServiceError<ErrorResponseDto> onError = null)
		{
			long playerId = AppContext.instance.localPlayer.playerId;
			if (onError == null)
			{
				onError = _defaultErrorDelegate;
			}
			// Only Facebook invitations are handled; any other type reports an empty
			// ErrorResponseDto without sending a request.
			if (type != GameType.FACEBOOK)
			{
				ErrorResponseDto dto = new ErrorResponseDto();
				onError(dto);
				return;
			}
			Svc<SvcPlayServices>.Instance.Bet(betId);
			Svc<SvcNetworkServices>.Instance.CreateGameFacebookInvitation(playerId, gameRequestId, betId, opponentName, opponentPictureUrl, onLoadCreateGameSuccess, onError);
		}

		/// <summary>
		/// A missing value counts as true, so the first-message text keeps showing until a payment
		/// is confirmed with it.
		/// </summary>
		private static bool IsRemoteAiPayToPlayFirstMessage {
			get {
				UserPreferenceService preferenceService = ServiceRepository.GetService<com.selrilio.core.preferences.UserPreferenceService>(true);
				string result = preferenceService.LoadValue(IsRemoteAiPayToPlayFirstMessageKey);
				return result == null || result.Equals("1");
			}
			set {
				UserPreferenceService preferenceService = ServiceRepository.GetService<com.selrilio.core.preferences.UserPreferenceService>(true);
				preferenceService.SaveValue(IsRemoteAiPayToPlayFirstMessageKey, (value == true) ? "1" : "0");
				return;
			}
		}

		public void loadGameAndStart(long gameId, GameTypeDto gameType)
		{
			// Only a remote AI game can get the first-message popup text and the tutorial.
			loadGameAndStart(gameId, -1, true, gameType == GameTypeDto.REMOTE_AI);
		}

		public void loadGameAndStart(long gameId, int price = -1, bool confirmPayment = true)
		{
			loadGameAndStart(gameId, price, confirmPayment, false);
		}

		public void loadGameAndStartNoCheck(long gameId, int price)
		{
			// Skips the price and coin steps; load errors go through InternalErrorHandler.
			IErrorResponseHandler reponseHandler = new GameLauncherService.InternalErrorHandler(gameId, price, _defaultErrorDelegate);
			Svc<SvcNetworkServices>.Instance.LoadGame(AppContext.instance.localPlayerId, gameId, onLoadGameSuccess, reponseHandler.handleError);
		}

		private void loadGameAndStart(long gameId, int price = -1, bool confirmPayment = true, bool isRemoteAiGame = false)
		{
			// Computed before the popup so the confirm handler knows which text was shown.
			bool isRemoteAiFirstMessage = isRemoteAiGame && IsRemoteAiPayToPlayFirstMessage;

			// Minus one means the price is looked up from Svc<SvcPlayerGames>.
			if (price == -1)
			{
				price = Svc<SvcPlayerGames>.Instance.GetGamePriceToPlay(gameId);
			}
			if (price != 0 && confirmPayment)
			{
				string key = "HasToPayToPlay";
				string title = isRemoteAiFirstMessage ? LocaleUtils.Get("Txt.Popup.Title.HasToPayToPlay.RemoteAi") : LocaleUtils.Get("Txt.Popup.Title.Confirmation");
				string message = LocaleUtils.Get(isRemoteAiFirstMessage ? "Txt.Popup.Message.HasToPayToPlay.RemoteAi" : "Txt.Popup.Message.HasToPayToPlay", price, LocaleUtils.Get("Txt.Coins"));
				Svc<SvcSpinner>.Instance.removeAllSpinners(false);
				// Confirming clears the first-message flag only when that text was shown, then
				// continues with the tutorial allowed for remote AI games. Cancelling resigns the
				// game. Both cancelling and closing return to Home unless the current level name
				// is empty or already Home.
				Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(key, title, message, delegate
				{
					Svc<SvcPopup>.Instance.ClosePopup(key, true);
					if (isRemoteAiFirstMessage)
					{
						IsRemoteAiPayToPlayFirstMessage = false;
					}
					loadGameAndStartNoConfirmation(gameId, price, isRemoteAiGame);
				}, null, delegate
				{
					Svc<SvcPopup>.Instance.ClosePopup(key, false);
					Debug.LogFormat("user did cancel payment");
					Svc<SvcPlayerGames>.Instance.ResignGame(gameId, null, false, null);
					// abandon game
					string levelName = app.getCurrentLevelName();
					if (!string.IsNullOrEmpty(levelName) && !levelName.Equals("Home"))
					{
						app.switchToLevel("Home", ViewConstants.ForceReload);
					}
				}, null, delegate
				{
					Svc<SvcPopup>.Instance.ClosePopup(key, false);
					Debug.LogFormat("user did quit popup");
					string levelName = app.getCurrentLevelName();
					if (!string.IsNullOrEmpty(levelName) && !levelName.Equals("Home"))
					{
						app.switchToLevel("Home", ViewConstants.ForceReload);
					}
				}, true);
				return;
			}
			// No popup was needed, so the tutorial is never offered on this path.
			loadGameAndStartNoConfirmation(gameId, price, false);
		}

		/// <summary>
		/// Example: price 50 with 30 coins fails, while price 0 passes even with no coins.
		/// </summary>
		private bool canUserPay(int price)
		{
			return price == 0 || Svc<SvcPlayerInventory>.Instance.coinsCount >= price;
		}

		private void loadGameAndStartNoConfirmation(long gameId, int price, bool showTuto = false)
		{
			if (!canUserPay(price))
			{
				Debug.LogFormat("no enough coins to enter game (id={0}), price={1}", gameId, price);
				// The first callback resumes loading without checking coins again; the second only
				// logs.
				Svc<SvcSpecialShop>.Instance.ShowNoMoreCoinsPopup(delegate
				{
					loadGameAndStartNoConfirmationUserCanPay(gameId, price, showTuto);
				}, delegate
				{
					Debug.LogWarningFormat("failed payment : cancel");
				});
				return;
			}
			loadGameAndStartNoConfirmationUserCanPay(gameId, price, showTuto);
		}

		private void loadGameAndStartNoConfirmationUserCanPay(long gameId, int price, bool showTuto = false)
		{
			// Coins are deducted locally before the load request is sent.
			Svc<SvcPlayerInventory>.Instance.coinsCount -= price;
			// When the tutorial is shown, it receives the game id and price, and this method does
			// not start the load.
			if (!showTuto || !TutorialView.ShowTutoIfNeeded("LoadGameAndStartNoCheck", new Dictionary<string, object>
			{
				{
					"gameId",
					gameId
				},
				{
					"price",
					price
				}
			}))
			{
				loadGameAndStartNoCheck(gameId, price);
			}
		}

		private void onGameLoaded()
		{
			app.switchToLevel("Gameboard", ViewConstants.ForceReload);
		}

		/// <summary>
		/// No coins are taken here, since the load path already deducted the price.
		/// </summary>
		private void onLoadGameSuccess(GameDataWithReplayResponseDto gameDto)
		{
			GameContext gameCtx = AppContext.instance.setupGameContext(gameDto);
			WordoxEvents.gameJoinedEvent(gameCtx);
			OnGameSuccess(gameCtx);
		}

		/// <summary>
		/// Same as the create callback below, except that the created event gets false.
		/// </summary>
		private void onLoadRematchGameSuccess(GameDataWithReplayResponseDto gameDto)
		{
			GameContext gameCtx = AppContext.instance.setupGameContext(gameDto);
			WordoxEvents.gameCreatedEvent(gameCtx, false);
			Svc<SvcPlayerInventory>.Instance.coinsCount -= gameDto.info.bet.price;
			OnGameSuccess(gameCtx);
		}

		private void onLoadCreateGameSuccess(GameDataWithReplayResponseDto gameDto)
		{
			GameContext gameCtx = AppContext.instance.setupGameContext(gameDto);
			WordoxEvents.gameCreatedEvent(gameCtx, true);
			Svc<SvcPlayerInventory>.Instance.coinsCount -= gameDto.info.bet.price;
			OnGameSuccess(gameCtx);
		}

		/// <summary>
		/// Refreshes the player's games before switching to the Gameboard level with a forced
		/// reload.
		/// </summary>
		private void OnGameSuccess(GameContext game)
		{
			SvcPlayerGames.Refresh();
			onGameLoaded();
		}

		private class InternalErrorHandler : IErrorResponseHandler
		{
			public InternalErrorHandler(long gameId, int coinPrice, OnServiceError<ErrorResponseDto> handler)
			{
				_handler = handler;
				_gameId = gameId;
			}

			public InternalErrorHandler(int coinPrice, OnServiceError<ErrorResponseDto> handler)
			{
				_handler = handler;
			}

			public void handleError(model.dto.ErrorResponseDto errRespDto)
			{
				WordoxAppRoot app = WordoxAppRoot.root;
				// For error code GA0003, logs a not-enough-coins message, refreshes games and
				// inventory and returns Home without calling the delegate.
				if (errRespDto != null && "GA0003".Equals(errRespDto.code))
				{
					Debug.LogFormat("no enough coins to enter game (id={0})", _gameId);
					SvcPlayerGames.Refresh();
					SvcPlayerInventory.Refresh();
					app.switchToLevel("Home");
					return;
				}
				// Other errors go to the delegate, then to Login if no view is loaded; with no
				// delegate nothing happens. _gameId stays -1 when the shorter constructor is used.
				if (_handler != null)
				{
					_handler(errRespDto);
					if (app.getCurrentLevelName().Equals(ViewLoaderManager.VIEW_NAME_NONE))
					{
						app.switchToLevel("Login");
					}
				}
			}

			private OnServiceError<ErrorResponseDto> _handler;

			private long _gameId = -1L;
		}
	}
}

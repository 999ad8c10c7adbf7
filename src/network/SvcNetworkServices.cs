/*
 * Turns client actions such as sign-in, profile, friends, games and moves, chat, gifts, rewards,
 * shop, configuration and share texts into requests to the game server. Most public methods build
 * a fresh string-to-object parameter dictionary and pass it to Svc<SvcNetwork>.Instance.Send with
 * a relative route, the caller's success and error callbacks, and three flags. The picture upload
 * goes through SendPost instead. The dictionary usually starts with a player id, taken either from
 * an argument or from AppContext.instance.localPlayerId when the method runs. The class keeps no
 * fields, so results arrive only through the callbacks, and methods typed IRequest hand back
 * whatever Send returns.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using unity.uCommons.utils;
using unity.uCommons.services;
using com.selrilio.core.utils;
using UnityEngine;
using wordox.model;
using wordox.globals;
using wordox.model.dto;
using wordox.utils.adapters;

namespace network
{
	/// <summary>
	/// Request builder for the server API, reached through the Svc&lt;SvcNetworkServices&gt; base.
	/// Each method is independent: none depends on another having run first, except that
	/// GetChatUnreadMsgCount delegates its parameter building to ForgeRequestChatUnreadMsgCount.
	/// Methods that read AppContext.instance need that context, and the objects they dereference
	/// (localPlayer, userSettings), to be set before they are called.
	/// </summary>
	public class SvcNetworkServices : Svc<SvcNetworkServices>
	{
		/// <summary>
		/// Does no setup, because the class holds no state; every value a request needs is read
		/// from arguments or shared context at call time.
		/// </summary>
		public SvcNetworkServices ()
		{
		}

		/// <summary>
		/// Reads ConfigManager.GAME_SERVER_URL on every access instead of caching it, so the two
		/// derived URLs below always follow the current configured value.
		/// </summary>
		public static string CurrentBaseUrl {
			get {
				return ConfigManager.GAME_SERVER_URL;
			}
		}

		/// <summary>
		/// Built by plain string concatenation with no slash handling, so a base value ending in a
		/// slash would yield a doubled slash before "rest".
		/// </summary>
		public static string BuyTransactionUrl {
			get {
				return SvcNetworkServices.CurrentBaseUrl + "/rest/shop/android";
			}
		}

		/// <summary>
		/// Same concatenation rule as BuyTransactionUrl; only the fixed suffix differs.
		/// </summary>
		public static string TimeSyncServiceUrl {
			get {
				return SvcNetworkServices.CurrentBaseUrl + "/rest/time/sync";
			}
		}

		/// <summary>
		/// Signs the device in, optionally with encrypted Facebook credentials, and returns the
		/// request handle from Send so the caller can keep track of it. The reply arrives as
		/// FacebookConnectResponseDto.
		/// </summary>
		public IRequest ConnectPlayer(long playerId, string fbAccessTokenCrypted, string aesKeyCrypted, OnSuccess<FacebookConnectResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			// The two encrypted values are added as a pair or not at all: if either one is null,
			// neither code1 nor code2 is sent, so one half can never reach the server alone.
			if (fbAccessTokenCrypted != null && aesKeyCrypted != null) {
				parameters.Add("code1", fbAccessTokenCrypted);
				parameters.Add("code2", aesKeyCrypted);
			}
			// A playerId of 0 or below is treated as "no known player" and left out entirely. For
			// example, playerId 0 sends only the device, package and OS keys.
			if (playerId > 0L) {
				parameters.Add("playerId", playerId);
			}
			// Device and build identity are sent on every connect whether or not a player id or
			// credentials are present.
			parameters.Add("udid", SystemUtils.GetUDID());
			parameters.Add("applicationPackage", ConfigManager.BUNDLE_IDENTIFIER);
            parameters.Add("osName", SystemUtils.GetOSName());

			return Svc<SvcNetwork>.Instance.Send<FacebookConnectResponseDto, ErrorResponseDto>("/facebook/connect", parameters, onSuccess, onError,true,false,false);
		}

		/// <summary>
		/// Sends the push registration and the accepted flag for an explicitly supplied player,
		/// rather than the context player. The bool is boxed into the dictionary as is, and how
		/// Send serializes it is up to Send.
		/// </summary>
		public void UpdateAndroidPushSettings(long playerId, string registrationId, bool accepted, OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object>(){
										                                            { "playerId", playerId },
										                                            { "registrationId", registrationId },
										                                            { "accept", accepted }
										                                            };			
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/settings/push/android", parameters, onSuccess, onError,false,false,false);
		}

		/// <summary>
		/// Shares the "/player/update/data" route with UpdatePlayerName; this variant sends a
		/// locale for the given playerId.
		/// </summary>
		public void UpdatePlayerData(long playerId, String locale, OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> (){{ "playerId", playerId },
																						{ "locale", locale },
																						};

			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/player/update/data", parameters, onSuccess, onError,false,false,false);
		}

		/// <summary>
		/// Uses the same route as UpdatePlayerData but sends a "name" key, and always for the local
		/// player from AppContext, so it cannot rename another player.
		/// </summary>
		public void UpdatePlayerName(string newName, OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("name", newName);
			
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/player/update/data", parameters, onSuccess, onError,false,false,false);
		}

		/// <summary>
		/// Logs out with info. The "isFacebook" value that is sent comes from
		/// AppContext.instance.localPlayer.hasFBToken() at call time, so localPlayer must be
		/// non-null when this runs.
		/// </summary>
		public void DisconnectPlayer(bool isFacebook, OnSuccess<LogoutInfoResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("isFacebook", AppContext.instance.localPlayer.hasFBToken());

			Svc<SvcNetwork>.Instance.Send<LogoutInfoResponseDto, ErrorResponseDto>("/player/logout/withinfo", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Asks the server for the local player's daily bonus and returns the request handle.
		/// </summary>
		public IRequest GetDailyBonusGained(OnSuccess<DailyBonusResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);

			return Svc<SvcNetwork>.Instance.Send<DailyBonusResponseDto, ErrorResponseDto>("/player/dailybonus", parameters, onSuccess, onError,false,false,false);
		}

		/// <summary>
		/// Queries the "remaining_time_ex" route for the time left before the next daily bonus,
		/// with only the local player id as input.
		/// </summary>
		public IRequest GetDailyBonusRemainingTime(OnSuccess<DailyBonusRemainingTimeResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			
			return Svc<SvcNetwork>.Instance.Send<DailyBonusRemainingTimeResponseDto, ErrorResponseDto>("/player/dailybonus/remaining_time_ex", parameters, onSuccess, onError,false,false,false);
		}

		/// <summary>
		/// Fetches the local player's own statistics; compare GetOpponentStats, which sends the
		/// same id plus an opponentId.
		/// </summary>
		public IRequest GetUserStats(OnSuccess<UserStatsResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
            return Svc<SvcNetwork>.Instance.Send<UserStatsResponseDto, ErrorResponseDto>("/player/stats/user", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Loads another player's profile as seen by the local player; opponentId is sent as the
		/// string given, with no check.
		/// </summary>
		public void GetOpponentStats(string opponentId, OnSuccess<PlayerProfileResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("opponentId", opponentId);
			Svc<SvcNetwork>.Instance.Send<PlayerProfileResponseDto, ErrorResponseDto>("/player/profile", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Requests statistics for the local player's friends list in a single call.
		/// </summary>
		public IRequest GetFriendsUserStats(OnSuccess<FriendsStatsListResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<FriendsStatsListResponseDto, ErrorResponseDto>("/friend/stats", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Requests the history of opponents the local player has faced.
		/// </summary>
		public IRequest GetOpponents(OnSuccess<OpponentsHistoryResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<OpponentsHistoryResponseDto, ErrorResponseDto>("/player/opponents", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Notifies the server that the local player has started, sending only the player id.
		/// </summary>
		public void PlayerStart(OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/player/start", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// NewFriend, DeleteFriend and BlackListFriend send identical parameters (local player id
		/// and opponentId). Only the route and the response type differ, so a wrong route silently
		/// performs the wrong action.
		/// </summary>
		public void NewFriend(string opponentId, OnSuccess<AddFriendResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("opponentId", opponentId);
			Svc<SvcNetwork>.Instance.Send<AddFriendResponseDto, ErrorResponseDto>("/friend/new", parameters, onSuccess, onError,false,false,false);
		}
		
		public void DeleteFriend(string opponentId, OnSuccess<DeleteFriendResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("opponentId", opponentId);
			Svc<SvcNetwork>.Instance.Send<DeleteFriendResponseDto, ErrorResponseDto>("/friend/delete", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Unlike the two friend calls above, this one posts to the "/block/player" route.
		/// </summary>
		public void BlackListFriend(string opponentId, OnSuccess<BlockPlayerResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("opponentId", opponentId);
			Svc<SvcNetwork>.Instance.Send<BlockPlayerResponseDto, ErrorResponseDto>("/block/player", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Starts a pass-and-play game. The two colours are sent as "bot1" and "bot2" using
		/// ToString(), so the server receives the enum member names rather than their numeric
		/// values.
		/// </summary>
		public void CreateGameLocal(long playerId, EPlayerColor c1, EPlayerColor c2, OnSuccess<GameDataWithReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("bot1", c1.ToString());
			parameters.Add("bot2", c2.ToString());
			parameters.Add("playerId", playerId);
			// Game calls send userSettings.gameLocale, while data and share calls further down
			// send userSettings.locale; the two settings are not interchangeable.
			parameters.Add("locale", AppContext.instance.userSettings.gameLocale);
			// The request is typed GameDataResponseDto, but the caller expects
			// GameDataWithReplayResponseDto. The GameDataResponseAdapter is built around the
			// caller's callback, and its onSuccess method becomes the actual success handler,
			// bridging the two types. Errors go straight to onError.
			Svc<SvcNetwork>.Instance.Send<GameDataResponseDto, ErrorResponseDto>("/game/new/pass_and_play", parameters, new OnSuccess<GameDataResponseDto>(new GameDataResponseAdapter(onSuccess).onSuccess), onError,true,true,true);
		}
		
		/// <summary>
		/// Starts a game against a Facebook friend identified by fbid, with a bet id, using the
		/// same adapter bridge as the other creation calls.
		/// </summary>
		public void CreateGameFacebook(long playerId, string fbId, string betId, OnSuccess<GameDataWithReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("fbid", fbId);
			parameters.Add("betId", betId);
			parameters.Add("locale", AppContext.instance.userSettings.gameLocale);
			Svc<SvcNetwork>.Instance.Send<GameDataResponseDto, ErrorResponseDto>("/game/new/facebook", parameters, new OnSuccess<GameDataResponseDto>( new GameDataResponseAdapter(onSuccess).onSuccess), onError,true,true,true);
		}
		
		/// <summary>
		/// Starts a game from a Facebook game request. The opponent's display name and picture URL
		/// come from the caller and are forwarded unchanged as "opponentName" and
		/// "opponentPicture".
		/// </summary>
		public void CreateGameFacebookInvitation(long playerId, string gameRequestId, string betId, string opponentName, string opponentPictureUrl, OnSuccess<GameDataWithReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("gameRequestId", gameRequestId);
			parameters.Add("opponentName", opponentName);
			parameters.Add("opponentPicture", opponentPictureUrl);
			parameters.Add("betId", betId);
			parameters.Add("locale", AppContext.instance.userSettings.gameLocale);
			Svc<SvcNetwork>.Instance.Send<GameDataResponseDto, ErrorResponseDto>("/game/new/facebook/invitation", parameters, new OnSuccess<GameDataResponseDto>(new GameDataResponseAdapter(onSuccess).onSuccess), onError,true,true,true);
		}
		
		/// <summary>
		/// Starts a game against a player given by public id, optionally adding that player as a
		/// friend.
		/// </summary>
		public void CreateGameByPublicId(long playerId, string opponentPublicId, string betId, bool autoAddFriend, OnSuccess<GameDataWithReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			// A null or empty betId omits the key entirely rather than sending an empty value.
			if(!string.IsNullOrEmpty(betId)) parameters.Add("betId", betId);
			parameters.Add("opponentPublicId", opponentPublicId);
			// The friend flag is sent as the integers 1 or 0, not as a bool like other flags in
			// this class; true becomes 1.
			parameters.Add("addToFriend", autoAddFriend ? 1 : 0);
			parameters.Add("locale", AppContext.instance.userSettings.gameLocale);
			Svc<SvcNetwork>.Instance.Send<GameDataResponseDto, ErrorResponseDto>("/game/new/wordox", parameters, new OnSuccess<GameDataResponseDto>(new GameDataResponseAdapter(onSuccess).onSuccess), onError,true,true,true);
		}
		
		/// <summary>
		/// Starts a bet-and-win game. As in CreateGameByPublicId, an empty betId is dropped.
		/// </summary>
		public void CreateGameBetAndWin(long playerId, string betId, OnSuccess<GameDataWithReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			if(!string.IsNullOrEmpty(betId)) parameters.Add("betId", betId);
			parameters.Add("locale", AppContext.instance.userSettings.gameLocale);
			Svc<SvcNetwork>.Instance.Send<GameDataResponseDto, ErrorResponseDto>("/game/new/bet_and_win", parameters, new OnSuccess<GameDataResponseDto>(new GameDataResponseAdapter(onSuccess).onSuccess), onError,true,true,true);
		}
		
		/// <summary>
		/// Needs no adapter, because it requests GameDataWithReplayResponseDto directly and hands
		/// the reply straight to the caller's callback.
		/// </summary>
		public void LoadGame(long playerId, long gameId, OnSuccess<GameDataWithReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("gameId", gameId);
			Svc<SvcNetwork>.Instance.Send<GameDataWithReplayResponseDto, ErrorResponseDto>("/game/load2", parameters, onSuccess, onError,true,true,true);
		}
		
		/// <summary>
		/// Resigns the given game for the local player and returns the handle, so the caller can
		/// track the pending request.
		/// </summary>
		public IRequest ResignGame(long gameId, OnSuccess<GameResignResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("gameId", gameId);
			return Svc<SvcNetwork>.Instance.Send<GameResignResponseDto, ErrorResponseDto>("/play/resign", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Lists the rewards waiting for the local player; GetReward then accepts one by its id.
		/// </summary>
		public IRequest GetRewardList(OnSuccess<ListRewardDto> onSuccess, OnServiceError<ErrorResponseDto> onError) 
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<ListRewardDto, ErrorResponseDto>("/reward/list", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Accepts one reward by id for the local player; the reply is an AcceptRewardDto.
		/// </summary>
		public void GetReward(long rewardId, OnSuccess<AcceptRewardDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("rewardId", rewardId);
			Svc<SvcNetwork>.Instance.Send<AcceptRewardDto, ErrorResponseDto>("/reward/accept", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Sends a nudge for a game, using the caller-supplied playerId rather than the context
		/// player.
		/// </summary>
		public void AlertGame(long playerId, long gameId, OnSuccess<NudgeResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("gameId", gameId);
			Svc<SvcNetwork>.Instance.Send<NudgeResponseDto, ErrorResponseDto>("/play/nudge", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Fetches the local player's game list and returns the request handle.
		/// </summary>
		public IRequest GetGameList(OnSuccess<ListGameResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError) 
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<ListGameResponseDto, ErrorResponseDto>("/game/list", parameters, onSuccess, onError,false,false,false);
		}
		
		 /// <summary>
		 /// Loads a hall-of-fame replay. Both selectors are optional: a null or empty friend code
		 /// and a gameId of 0 or less are each left out, so with both absent only playerId is sent.
		 /// </summary>
		 public void LoadReplayGame(long playerId, string replayFriendCode, long replayToLoad, OnSuccess<GameReplayResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			if (!string.IsNullOrEmpty(replayFriendCode))
			{
				parameters.Add("hofPlayerPublicId", replayFriendCode);
			}
			if (replayToLoad > 0L) {
				parameters.Add("gameId", replayToLoad);
			}
			Svc<SvcNetwork>.Instance.Send<GameReplayResponseDto, ErrorResponseDto>("/gamereplay/hof/load", parameters, onSuccess, onError,true,true,true);
		}
		
		/// <summary>
		/// Joins the letters of a word into one dotted string, with three fields per letter (x, y,
		/// character) and the letters themselves also separated by dots.
		/// </summary>
		private String buildRequestWordString(List<LetterDto> wordDto)
		{
			string wordData = string.Empty;
			foreach (LetterDto letter in wordDto) {
				// The separator is written before every letter except the first, so the result
				// never starts or ends with a dot. An empty list gives an empty string.
				if (wordData.Length > 0) {
					wordData += ".";
				}
				// For example, letters (3,4,'A') and (4,4,'B') produce "3.4.A" after the first
				// pass and "3.4.A.4.4.B" after the second.
				wordData += letter.x + "." + letter.y + "." + letter.character;
			}
			return wordData;
		}
		
		/// <summary>
		/// Submits a move. The word string is passed through exactly as the caller built it,
		/// together with the game id and the version string under "gameVer".
		/// </summary>
		public void PlayWord(string gameId, string gameVersion, string wordData, OnSuccess<PlayWord2ResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("gameId", gameId);
			parameters.Add("gameVer", gameVersion);
			parameters.Add("word", wordData);

			IRequest request = null;
			// The lambda only forwards the response to onSuccess. The method returns void, so
			// callers of PlayWord get no request handle.
			request = Svc<SvcNetwork>.Instance.Send<PlayWord2ResponseDto, ErrorResponseDto>("/play/word2", parameters, 
			(response) =>
			{
                onSuccess(response);
            } , onError,true,true,false
			);
		}
		
		/// <summary>
		/// Passes the turn using the same game id and version keys as PlayWord but no word, and
		/// receives the same PlayWord2ResponseDto shape.
		/// </summary>
		public void SkipWord(string gameId, string gameVersion, OnSuccess<PlayWord2ResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("gameId", gameId);
			parameters.Add("gameVer", gameVersion);
			Svc<SvcNetwork>.Instance.Send<PlayWord2ResponseDto, ErrorResponseDto>("/play/skip2", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Uses a joker in the given game and version, and receives only a DefaultResponseDto.
		/// </summary>
		public void UseJoker(string gameId, string gameVersion, OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("gameId", gameId);
			parameters.Add("gameVer", gameVersion);
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/play/joker", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Overload that sends an explicit "installed" filter along with the short-name flag.
		/// </summary>
		public void GetFacebookFriends(long playerId, bool isShortName, bool installed, OnSuccess<FacebookFriendsResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("shortname", isShortName);
			parameters.Add("installed", installed);

			Svc<SvcNetwork>.Instance.Send<FacebookFriendsResponseDto, ErrorResponseDto>("/facebook/friends", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Overload without the installed argument: the "installed" key is left out of the request
		/// altogether rather than sent as false.
		/// </summary>
		public void GetFacebookFriends(long playerId, bool isShortName, OnSuccess<FacebookFriendsResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("shortname", isShortName);

			Svc<SvcNetwork>.Instance.Send<FacebookFriendsResponseDto, ErrorResponseDto>("/facebook/friends", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Checks whether a Facebook id is already tied to an account; the id travels under the key
		/// "id".
		/// </summary>
		public IRequest AlreadyAssociateToFB(long playerId, string FbID, OnSuccess<FacebookAccountCheckerResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("id", FbID);
			return Svc<SvcNetwork>.Instance.Send<FacebookAccountCheckerResponseDto, ErrorResponseDto>("/facebook/check/account", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Lists free gifts for the local player and returns the request handle.
		/// </summary>
		public IRequest GetFreeGiftList(OnSuccess<FreeGiftingResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<FreeGiftingResponseDto, ErrorResponseDto>("/gifts/list", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Lists the friends who can receive a gift, for an explicitly supplied player.
		/// </summary>
		public void GetFriendsListToGift(long playerId, OnSuccess<GiftFriendsListResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			Svc<SvcNetwork>.Instance.Send<GiftFriendsListResponseDto, ErrorResponseDto>("/gifts/friends", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// friendsToGift must be non-null, because ToArray is called on it. An empty list sends an
		/// empty "recipients" string.
		/// </summary>
		public void OfferGifts(long playerId, List<string> friendsToGift, OnSuccess<OfferGiftResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			// Recipients are comma-joined, so ["a","b"] is sent as "a,b". Ids that themselves
			// contain commas could not be told apart on the receiving side.
			parameters.Add("recipients", string.Join(",", friendsToGift.ToArray()));
			Svc<SvcNetwork>.Instance.Send<OfferGiftResponseDto, ErrorResponseDto>("/gifts/offer", parameters, onSuccess, onError,true,true,false);
		}
		
		public void AcceptGifts(long playerId, List<string> giftId, OnSuccess<AcceptGiftResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			// Gift ids are comma-joined the same way as recipients in OfferGifts.
			parameters.Add("giftId", string.Join(",", giftId.ToArray()));
			Svc<SvcNetwork>.Instance.Send<AcceptGiftResponseDto, ErrorResponseDto>("/gifts/accept", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Fetches chat messages for one room, passing lastMessageId so the request is tied to the
		/// last message the client holds.
		/// </summary>
		public void GetChatMsgListUncrypted(long playerId, string roomId, long lastmsgId, OnSuccess<ChatMessageListResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("roomId", roomId);
			parameters.Add("lastMessageId", lastmsgId);
			Svc<SvcNetwork>.Instance.Send<ChatMessageListResponseDto, ErrorResponseDto>("/chat/messages2", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Builds the unread-count parameters into the out dictionary. It sets parameters to null
		/// when the room list is null or empty, so callers must check the result before using it.
		/// </summary>
		public void ForgeRequestChatUnreadMsgCount(out Dictionary<string, object> parameters, long playerId, List<string> roomIdsList)
		{
			
			if(roomIdsList == null || roomIdsList.Count == 0)
			{
				parameters = null;
				return;
			}
			parameters = new Dictionary<string, object>();
			parameters.Add("playerId", playerId);
			// Sorts the caller's list in place, which reorders the list the caller passed in.
			// Identical sets of room ids therefore always produce the same string, whatever order
			// they arrive in.
			roomIdsList.Sort();
			string concatenatedRoomIds = roomIdsList.First();

			// Appends the remaining ids after the first one. For example, ["r2","r1","r3"] becomes
			// "r1,r2,r3". A single room produces no comma.
			for(var i = 1; i < roomIdsList.Count; i++)
			{
				concatenatedRoomIds = concatenatedRoomIds + "," + roomIdsList[i]; 
			}
			parameters.Add("roomId", concatenatedRoomIds); 
		}
		
		public void GetChatUnreadMsgCount(long playerId, List<string> roomIdsList, OnSuccess<ChatUnreadMessageCountResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			// With no rooms, the method returns before sending, and neither onSuccess nor onError
			// is called, so callers waiting on a callback must handle that case themselves.
			if(roomIdsList == null || roomIdsList.Count == 0)
			{
				return;
			}
			Dictionary<string, object> parameters;
			// The empty-list check above guarantees that the forged dictionary is non-null when it
			// reaches Send.
			ForgeRequestChatUnreadMsgCount(out parameters, playerId, roomIdsList);
			Svc<SvcNetwork>.Instance.Send<ChatUnreadMessageCountResponseDto, ErrorResponseDto>("/chat/count", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Sends a chat message to a room and attaches the related gameId.
		/// </summary>
		public void SendChatMsgUncrypted(long playerId, string roomId, string msg, long gameId, OnSuccess<ChatSendMessageResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("roomId", roomId);
			parameters.Add("message", msg);
			parameters.Add("gameId", gameId);
			Svc<SvcNetwork>.Instance.Send<ChatSendMessageResponseDto, ErrorResponseDto>("/chat/send2", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Marks a room as read up to lastmsgId.
		/// </summary>
		public void SetChatRoomAsRead(long playerId, string roomId, long lastmsgId, OnSuccess<ChatMarkAsReadResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("roomId", roomId);
			parameters.Add("lastMessageId", lastmsgId);
			Svc<SvcNetwork>.Instance.Send<ChatMarkAsReadResponseDto, ErrorResponseDto>("/chat/mark", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Locks or unlocks a room; the bool is sent as the "lock" value.
		/// </summary>
		public void LockChatRoom(long playerId, string roomId, bool mustLocked, OnSuccess<ChatLockResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("roomId", roomId);
			parameters.Add("lock", mustLocked);
			Svc<SvcNetwork>.Instance.Send<ChatLockResponseDto, ErrorResponseDto>("/chat/lock", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Posts to "/chat/hide" with only playerId and roomId in the request.
		/// </summary>
		public void TrashChatHistoric(long playerId, string roomId, long lastmsgId, OnSuccess<ChatHideMessageResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("roomId", roomId);
			Svc<SvcNetwork>.Instance.Send<ChatHideMessageResponseDto, ErrorResponseDto>("/chat/hide", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Performs a ruby exchange for the local player and returns the inventory as it stands
		/// after the change.
		/// </summary>
		public IRequest RubyChange(OnSuccess<UserInventoryResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<UserInventoryResponseDto, ErrorResponseDto>("/shop/change/ruby", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Loads global settings. It can run before a player exists: a playerId of 0 or less is
		/// omitted, while the config version "v" is always sent.
		/// </summary>
		public void LoadConfig(long playerId, OnSuccess<PropertiesDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (playerId > 0L) {
				parameters.Add("playerId", playerId);
			}
			parameters.Add("v", Svc<SvcConfigManager>.Instance.Version);
			Svc<SvcNetwork>.Instance.Send<PropertiesDto, ErrorResponseDto>("/settings/global", parameters, onSuccess, onError,true,false,false);
		}
		
		/// <summary>
		/// Fetches the game or bet configurations for the local player.
		/// </summary>
		public void GetConfigBet(OnSuccess<GameConfigsDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			Svc<SvcNetwork>.Instance.Send<GameConfigsDto, ErrorResponseDto>("/game/conf", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Sends the config version and local player id, and writes both the player and user ids to
		/// the Unity log before sending.
		/// </summary>
		public IRequest GetConfigOptions(OnSuccess<ConfigOptionsDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("v", Svc<SvcConfigManager>.Instance.Version);
			Debug.Log("localPlayerId: " + AppContext.instance.localPlayerId);
			Debug.Log("localUserId: " + AppContext.instance.localUserId);
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<ConfigOptionsDto, ErrorResponseDto>("/settings/config/options", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Requests player recovery, sending the same version and local id keys as
		/// GetConfigOptions.
		/// </summary>
		public void RecoveryPlayer(OnSuccess<RecoveryResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("v", Svc<SvcConfigManager>.Instance.Version);
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			Svc<SvcNetwork>.Instance.Send<RecoveryResponseDto, ErrorResponseDto>("/player/recovery", parameters, onSuccess, onError,true,false,false);
		}
		
		/// <summary>
		/// Requests the store catalogue, adding platform, locale country and language, and the
		/// package id, so the reply matches the device. An empty version string omits "v".
		/// </summary>
		public void GetStoreProducts(long playerId, string version, OnSuccess<StoreProductsResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (!string.IsNullOrEmpty(version)) {
				parameters.Add("v", version);
			}
			parameters.Add("playerId", playerId);
			parameters.Add("shopVersion", 6);
			// The platform string comes from getPlatform below, which checks iOS and Android
			// before the editor check.
			parameters.Add("platform", getPlatform());
			parameters.Add("country", SystemUtils.GetLocaleCountry());
			parameters.Add("lang", SystemUtils.GetLocaleLanguage());
			parameters.Add("applicationPackage", ConfigManager.BUNDLE_IDENTIFIER);
			Svc<SvcNetwork>.Instance.Send<StoreProductsResponseDto, ErrorResponseDto>("/settings/shop", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Reads the local player's current inventory and returns the request handle.
		/// </summary>
		public IRequest GetUserInventory(OnSuccess<UserInventoryResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<UserInventoryResponseDto, ErrorResponseDto>("/player/inventory", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Looks up one product by id, with the same country, language and package context as the
		/// catalogue call.
		/// </summary>
		public void GetStoreProductInfo(long playerId, string productId, OnSuccess<ProductsPack> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("productId", productId);
			parameters.Add("country", SystemUtils.GetLocaleCountry());
			parameters.Add("lang", SystemUtils.GetLocaleLanguage());
			parameters.Add("applicationPackage", ConfigManager.BUNDLE_IDENTIFIER);
            
            Svc<SvcNetwork>.Instance.Send<ProductsPack, ErrorResponseDto>("/shop/product", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Buys a virtual item. The "playerId" value is read from
		/// AppContext.instance.localPlayerId, and the reply is the updated inventory.
		/// </summary>
		public void PurchaseVirtualItem(long playerId, string productId, OnSuccess<UserInventoryResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("productId", productId);
			Svc<SvcNetwork>.Instance.Send<UserInventoryResponseDto, ErrorResponseDto>("/shop/virtual/purchase", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Reports application and device identity together in one call. Values come from
		/// ConfigManager, SystemUtils, userSettings.locale and the context player id.
		/// </summary>
		public void UpdateData(long playerId, string locale, OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
				parameters.Add("playerId", AppContext.instance.localPlayerId);
			
			parameters.Add("applicationName", ConfigManager.PRODUCT_NAME);
			parameters.Add("applicationPackage", ConfigManager.BUNDLE_IDENTIFIER);
			parameters.Add("applicationVersion", ConfigManager.BUNDLE_VERSION);
			parameters.Add("locale", AppContext.instance.userSettings.locale);
            parameters.Add("deviceBrand", SystemUtils.GetDeviceBrand());
			parameters.Add("deviceFamily", SystemUtils.GetDeviceFamily());
			parameters.Add("deviceLayout", SystemUtils.GetDeviceLayout());
			parameters.Add("deviceVersion", SystemUtils.GetDeviceVersion());
			parameters.Add("udid", SystemUtils.GetUDID());
            parameters.Add("osName", SystemUtils.GetOSName());
			parameters.Add("osVersion", SystemUtils.GetOSVersion());
			
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/data/update", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Reports application name, package and version, along with the current frame rate and the
		/// locale, to "/data/install".
		/// </summary>
		public void UpdateApplicationIdentificationData(long playerId,
		                                                OnSuccess<DefaultResponseDto> onSuccess,
		                                                OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			parameters.Add("applicationName", ConfigManager.PRODUCT_NAME);
			parameters.Add("applicationPackage", ConfigManager.BUNDLE_IDENTIFIER);
            parameters.Add("applicationVersion", ConfigManager.BUNDLE_VERSION);
			// If no FramerateStatService is registered, the lookup yields null and frameRate is
			// sent as 0, so a 0 can mean "no measurement" rather than a measured value.
			FramerateStatService framerateStatService = ServiceRepository.TryGetService<FramerateStatService>();
			float framerateValue = 0f;
			if(framerateStatService != null)
			{
				framerateValue = framerateStatService.CurrentFPS;
			}
			parameters.Add("frameRate", framerateValue);
			
			parameters.Add("locale", AppContext.instance.userSettings.locale);
            Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/data/install", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Reports the device half of UpdateData (brand, family, layout, version, udid and OS) on
		/// its own route.
		/// </summary>
		public void UpdateDeviceIdentificationData(long playerId,
		                                           OnSuccess<DefaultResponseDto> onSuccess,
		                                           OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", playerId);
			
            parameters.Add("deviceBrand", SystemUtils.GetDeviceBrand());
			parameters.Add("deviceFamily", SystemUtils.GetDeviceFamily());
			parameters.Add("deviceLayout", SystemUtils.GetDeviceLayout());
			parameters.Add("deviceVersion", SystemUtils.GetDeviceVersion());
			parameters.Add("udid", SystemUtils.GetUDID());
            parameters.Add("osName", SystemUtils.GetOSName());
			parameters.Add("osVersion", SystemUtils.GetOSVersion());

            Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/data/device", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// The five share-text calls differ only in route and response type. Each one omits an
		/// empty version, always sends the local player id and userSettings.locale, and uses the
		/// flags true, false, false.
		/// </summary>
		public void GetSmsText(string version, OnSuccess<ShareSms> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (!string.IsNullOrEmpty(version)) {
				parameters.Add("v", version);
			}
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("locale", AppContext.instance.userSettings.locale);
			
			Svc<SvcNetwork>.Instance.Send<ShareSms, ErrorResponseDto>("/settings/share/sms", parameters, onSuccess, onError,true,false,false);
		}

		/// <summary>
		/// Mail variant of the share-text pattern above.
		/// </summary>
		public void GetMailText(string version, OnSuccess<ShareMail> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (!string.IsNullOrEmpty(version)) {
				parameters.Add("v", version);
			}
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("locale", AppContext.instance.userSettings.locale);
			
			Svc<SvcNetwork>.Instance.Send<ShareMail, ErrorResponseDto>("/settings/share/mail", parameters, onSuccess, onError,true,false,false);
		}

		/// <summary>
		/// Facebook variant of the share-text pattern above.
		/// </summary>
		public void GetFacebookText(string version, OnSuccess<ShareFacebook> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (!string.IsNullOrEmpty(version)) {
				parameters.Add("v", version);
			}
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("locale", AppContext.instance.userSettings.locale);
			
			Svc<SvcNetwork>.Instance.Send<ShareFacebook, ErrorResponseDto>("/settings/share/facebook", parameters, onSuccess, onError,true,false,false);
		}

		/// <summary>
		/// Twitter variant of the share-text pattern above.
		/// </summary>
		public void GetTwitterText(string version, OnSuccess<ShareTwitter> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (!string.IsNullOrEmpty(version)) {
				parameters.Add("v", version);
			}
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("locale", AppContext.instance.userSettings.locale);
			
			Svc<SvcNetwork>.Instance.Send<ShareTwitter, ErrorResponseDto>("/settings/share/twitter", parameters, onSuccess, onError,true,false,false);
		}

		/// <summary>
		/// Deep-link variant of the share-text pattern; its reply is a DeepLinkResponseDto.
		/// </summary>
		public void GetDeeplinkText(string version, OnSuccess<DeepLinkResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			if (!string.IsNullOrEmpty(version)) {
				parameters.Add("v", version);
			}
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("locale", AppContext.instance.userSettings.locale);
			
			Svc<SvcNetwork>.Instance.Send<DeepLinkResponseDto, ErrorResponseDto>("/settings/share/deep_link", parameters, onSuccess, onError,true,false,false);
		}
		
		/// <summary>
		/// Claims a Unity Ads reward of the given type string for the local player.
		/// </summary>
		public void GetUnityRewards(String type, OnSuccess<UnityAdsRewardResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> (){
										                                            { "playerId", AppContext.instance.localPlayerId },
										                                            { "type", type },
										                                            };
			Svc<SvcNetwork>.Instance.Send<UnityAdsRewardResponseDto, ErrorResponseDto>("/unityads/getreward", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Asks which Unity Ads are available to the local player.
		/// </summary>
		public void GetUnityHaveAds(OnSuccess<UnityAdsListResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> (){
										                                            { "playerId", AppContext.instance.localPlayerId }
										                                            };
			Svc<SvcNetwork>.Instance.Send<UnityAdsListResponseDto, ErrorResponseDto>("/unityads/list", parameters, onSuccess, onError,false,false,false);
		}
		
		/// <summary>
		/// Requests a reward-ads grant for the given category.
		/// </summary>
		public void GetRewardsAdsPopupNoMore(string category, OnSuccess<RewardAdsResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> (){
										                                            { "playerId", AppContext.instance.localPlayerId },
										                                            { "category", category },
										                                            };
			Svc<SvcNetwork>.Instance.Send<RewardAdsResponseDto, ErrorResponseDto>("/rewardads/give", parameters, onSuccess, onError,false,false,false);
		}
		
        /// <summary>
        /// Maps the runtime platform to the label sent in store requests.
        /// </summary>
        private string getPlatform()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				return "ios";
			} else if (Application.platform == RuntimePlatform.Android) {
				return "android";
			} else if (Application.isEditor) {
				return "unity-editor";
			} else {
				return Application.platform.ToString();
			}
		}
		
		/// <summary>
		/// Removes the local player's profile picture.
		/// </summary>
		public void RemovePlayerPicture(OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/player/picture/remove", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Uploads a new profile picture. It is the only call here that goes through SendPost, with
		/// the image attached as a file part rather than as a dictionary value.
		/// </summary>
		public void UpdatePlayerPicture(Texture2D picture, OnSuccess<PlayerPictureDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			// The texture is encoded to JPEG bytes before the request is built, so encoding
			// happens on the calling thread.
			byte[] texture = picture.EncodeToJPG();
			
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			// The bytes are attached under the field "picture" with the content type "image/jpg"
			// and the file name "profile.jpg". Only playerId travels in the dictionary.
			Svc<SvcNetwork>.Instance.SendPost<PlayerPictureDto, ErrorResponseDto>("/player/update/picture", parameters, onSuccess, onError,true,true, "picture", texture, "image/jpg", "profile.jpg");
		}
		
		/// <summary>
		/// Fetches hall-of-fame players, filtered by the game locale rather than the interface
		/// locale.
		/// </summary>
		public IRequest GetHallOfFame(OnSuccess<HallOfFameResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			parameters.Add("locale", AppContext.instance.userSettings.gameLocale);
			return Svc<SvcNetwork>.Instance.Send<HallOfFameResponseDto, ErrorResponseDto>("/halloffame/players", parameters, onSuccess, onError,true,true,false);
		}
		
		/// <summary>
		/// Removes the local player from the hall of fame; IncludeHallOfFame below reverses this.
		/// </summary>
		public IRequest ExcludeHallOfFame(OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/halloffame/exclude", parameters, onSuccess, onError,true,true,false);
		}

		/// <summary>
		/// Restores the local player to the hall of fame, mirroring ExcludeHallOfFame on the
		/// "include" route.
		/// </summary>
		public IRequest IncludeHallOfFame(OnSuccess<DefaultResponseDto> onSuccess, OnServiceError<ErrorResponseDto> onError)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add("playerId", AppContext.instance.localPlayerId);
			return Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/halloffame/include", parameters, onSuccess, onError,true,true,false);
		}

	}
}

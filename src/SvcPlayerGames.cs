/*
 * Holds the player's game list, loaded through the shared player-data base, and applies local
 * edits to it as games are played, resigned or auto-skipped so the view updates without a reload.
 * Resigning goes through a confirmation popup whose text and coin refund are both derived from the
 * game's type, state and bet; on confirmation ResignGame calls the server, removes the game
 * locally and credits the refund. While a resign is in flight the _resigning flag makes LoadData
 * return early and any pending load request is cancelled, so no list load runs during the resign.
 * Each local edit that finds its game raises FireDataChanged; one that does not logs a warning and
 * changes nothing.
 */
using System;
using System.Linq;
using network;
using UnityEngine;
using UnityEngine.Events;
using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.utils;
using wordox.utils.extensions;

// Service managing player's list of games
public class SvcPlayerGames : SvcPlayerDataDtoBase<SvcPlayerGames, ListGameResponseDto>
{
    private const string POPUP_KEY_RESIGN_GAME = "PopupResignGame";
    private const string POPUP_KEY_CANCEL_GAME = "PopupCancelGame";
    /// <summary>
    /// Set at the start of ResignGame and cleared in both its success and error callbacks; LoadData
    /// returns early while it is set.
    /// </summary>
    private bool _resigning = false;
    
    protected override string GetLogColor() { return "cyan"; }

    public static void Refresh()
    {
        // Zeroes _lastGoodResultTime before LoadData, which the Refresh methods of the other
        // player-data services do not do.
        Svc<SvcPlayerGames>.Instance._lastGoodResultTime = 0;
        Svc<SvcPlayerGames>.Instance.LoadData();
    }

    // Limit the number of successful network calls ("RESULT" result status, but httstatus could be 200 or 0)
    // Long delay to not refresh list on first play when opponent hasn't made his move yet
    protected override double ExpirationTime { get { return Svc<SvcConfigManager>.Instance.PlayerGamesRefreshTimeNotif; }}

    // Long delay to not refresh list on first play when opponent hasn't made his move yet
    protected override double ExpirationTimeNoNotif { get { return Svc<SvcConfigManager>.Instance.PlayerGamesRefreshTimeNoNotif; }}

    // Credentials of the player that the games to load
    protected override IRequest CreateRequest()
    {
        return Svc<SvcNetworkServices>.Instance.GetGameList(new OnSuccess<ListGameResponseDto>(OnDataDtoLoaded), new OnServiceError<ErrorResponseDto>(OnDefaultRetryError));
    }

    public void ResignOrDeclineGame(long gameId, Action OnSuccess)
    {
        // FindGame can return null; the null-conditional then passes a null item on, which the
        // overload treats as nothing to resign.
        GameListSearchResult searchResult = _playerDataDto.FindGame(gameId);
        ResignOrDeclineGame(searchResult?.item, OnSuccess);
    }

    public void ResignOrDeclineGame(ListGameItemDto dto, Action OnSuccess)
    {
        // Nothing to resign: OnSuccess runs at once, with no popup and no network call.
        if (dto == null)
        {
            OnSuccess();
            return;
        }

        // Refund and popup text are both computed from the same cached dto before the popup is
        // shown.
        ResignOrDecline(dto.id, GetResignCoinsBackValue(dto), GetResignPopupTest(dto), OnSuccess);
    }

    private string GetResignPopupTest(ListGameItemDto dto)
    {
        if (dto == null)
        {
            LogWarning("No game data to determine resign text");
            return LocaleUtils.Get("Txt.Popup.Message.ResignConfirmWithoutOpponent");
        }

        string resignText;

        //Defeat to refresh defeat status
        bool winGame = dto.accepted;
        bool haveToBet = dto.haveToBet;
        int betPrice = dto.betPrice;
        var state = dto.state.value;
        // Any of these three waiting states counts as the game not having started yet.
        bool waitForInitialMove = state is WaitingForInitialMoveState || state is WaitingForOpponentState || state is WaitingForAcceptanceState;
        // Checks run in order and the first match wins: local AI game, then a waiting game that
        // does not need a bet, then an accepted game, then one with a named opponent, otherwise
        // the generic text. Example: a waiting game with haveToBet false and betPrice 50 gets the
        // Decline.GetBack text with 50 inserted.
        if (dto.type == GameTypeDto.LOCAL_VS_AI_PLAY)
        {
            resignText = LocaleUtils.Get("Txt.popup.Message.ResignPassPlay");
        }
        // User decline a game create by opponent send by gift , nor removed in this case, but must get his bet back
        else if (waitForInitialMove && !haveToBet)
        {
            resignText = LocaleUtils.Get("Txt.Popup.Message.Decline.GetBack", betPrice);
        } 
        // Decline first step of bet
        else if (winGame)
        {
            resignText = LocaleUtils.Get("Txt.Popup.Message.ResignBetLostConfirm", betPrice);
        }
        else if (!string.IsNullOrEmpty(dto.opponentName))
        {
            // Remote AI opponents get a fixed text; any other type has the opponent's name
            // inserted.
            if (dto.type == GameTypeDto.REMOTE_AI)
                resignText = LocaleUtils.Get("Txt.Popup.Message.Decline.Challenge.RemoteAi");
            else
                resignText = LocaleUtils.Get("Txt.Popup.Message.Decline.Challenge", dto.opponentName);
        }
        else
        {
            resignText = LocaleUtils.Get("Txt.Popup.Message.ResignConfirmWithoutOpponent");
        }

        return resignText;
    }

    private int GetResignCoinsBackValue(ListGameItemDto dto)
    {
        if (dto == null)
        {
            LogWarning("No game data to determine resign back value");
            return 0;
        }
        
        //Defeat to refresh defeat status
        bool winGame = dto.accepted;
        int betPrice = dto.betPrice;
        bool haveToBet = dto.haveToBet;
        var state = dto.state.value;
        bool gameCanceled = state is ResignedState || state is CanceledState;
        bool waitForInitialMove = state is WaitingForInitialMoveState || state is WaitingForOpponentState || state is WaitingForAcceptanceState;
        // Local AI games and games that still need a bet refund nothing. Otherwise the bet comes
        // back when the game is waiting, or when it was accepted and is already resigned or
        // canceled. Example: betPrice 30, haveToBet false, WaitingForOpponentState gives 30; the
        // same game in any other state that is not resigned or canceled gives 0.
        if (dto.type == GameTypeDto.LOCAL_VS_AI_PLAY || haveToBet)
        {
            return 0;
        }
        else if (waitForInitialMove || (winGame && gameCanceled))
        {
            return betPrice;
        }
        else
        {
            return 0;
        }
    }
    
    private void ResignOrDecline(long gameId, int coinsBack, string popupText, Action OnSuccess)
    {
        // Cancel does nothing; confirm resigns and, only after the server succeeds, adds coinsBack
        // to the inventory and calls OnSuccess. The popup key is the cancel key when a refund is
        // due, otherwise the resign key.
        WordoxAppRoot.root.showConfirmationCanvasPopup(popupText,
            () => 
            {
                // Do nothing
            },
            () => 
            {
                ResignGame(gameId, ()=>
                {
                    Svc<SvcPlayerInventory>.Instance.coinsCount += coinsBack;
                    OnSuccess();
                });
            }, (coinsBack > 0) ? POPUP_KEY_CANCEL_GAME : POPUP_KEY_RESIGN_GAME);
    }
    
    /// <summary>
    /// Overridden to skip data refresh while a game is being resigned
    /// </summary>
    override protected void LoadData()
    {
        if (_resigning)
            return;

        base.LoadData();
    }

    public void ResignGame(long gameId, Action OnSuccess, bool withSpinner = false, Action OnProcessFinished = null)
    {
        // The spinner is shown only on request, but both callbacks hide "resigning" either way.
        if(withSpinner)
            Svc<SvcSpinner>.Instance.showSpinner("resigning");
        
        _resigning = true;
        // Drops any in-flight list load before the resign request is sent.
        if (_activeRequest != null)
        {
            _activeRequest.Cancel();
            _activeRequest = null;
        }

        Svc<SvcNetworkServices>.Instance.ResignGame(gameId,
            new OnSuccess<GameResignResponseDto>(dto =>
            {
                // Cleared before anything else in the callback, so later loads of this list run
                // again.
                _resigning = false;
                Svc<SvcSpinner>.Instance.hideSpinner("resigning");

                // When a game ends, refresh friends stats
                SvcPlayerFriendsStats.Refresh();

                // When a game ends, refresh stats
                SvcPlayerStats.Refresh();

                // Increment the number of games ended to display/hide rating popup when pressing back button
                UserPreferenceUtils.incrementNbGamesEnded();

                GameType gameType = dto.type.ToGameType();

                //Remove resigned game
                RemoveGame(gameId);

                // OnSuccess runs after the game has been removed locally; OnProcessFinished runs
                // after it here and also on error, so it suits cleanup that must happen either
                // way.
                if (OnSuccess != null)
                    OnSuccess();

                if (OnProcessFinished != null)
                {
                    OnProcessFinished();
                }
            }),
            new OnServiceError<ErrorResponseDto>(error =>
            {
                // On error the game stays in the list and OnSuccess is never called.
                _resigning = false;
                Svc<SvcSpinner>.Instance.hideSpinner("resigning");
                    
                if (OnProcessFinished != null)
                {
                    OnProcessFinished();
                }
            })
        );
    }

    public int GetGamePriceToPlay(long gameId)
    {
        GameListSearchResult searchResult = _playerDataDto.FindGame(gameId);
        if (searchResult == null)
        {
            // check if its a new game, no price
            LogWarning("price not found for gameId={0}, assuming game is new", gameId);
            return 0;
        }
        
        // A found game costs betPrice only while haveToBet is set, otherwise 0; an unknown id also
        // gives 0.
        return searchResult.item.haveToBet ? searchResult.item.betPrice : 0;
    }

    public void RemoveGame(long gameId)
    {
        // Returns null when the id is not in the list; no change event is raised then.
        GameListSearchResult searchResult = _playerDataDto.RemoveGame(gameId);
        if (searchResult == null)
        {
            LogWarning("game id {0} not found, cannot be removed", gameId);
            return;
        }
        FireDataChanged();
    }

    public void UpdateGameData(long gameId, GameStateDto gameState, int version, int yourScore, int theirScore, bool willYourTurnToPlay)
    {
        GameListSearchResult searchResult = _playerDataDto.UpdateGame(gameId, gameState, version, yourScore, theirScore, willYourTurnToPlay);
        if (searchResult == null)
        {
            LogWarning("game id {0} not found, cannot be updated", gameId);
            return;
        }
        FireDataChanged();
    }
    
    public void UpdateGameData(GameDataWithReplayResponseDto dto)
    {
        // Responses without a new state leave the list untouched.
        if (dto.newState != null)
        {
            int yourScore, theirScore, yourIndex = dto.info.playerIndex;
            // playerIndex 0 means this player is player1, any other value player2; it is your turn
            // when activePlayer equals your index. Example: playerIndex 1, player1 score 40,
            // player2 score 25 gives yourScore 25 and theirScore 40.
            if (yourIndex == 0)
            {
                yourScore = dto.newState.player1.score;
                theirScore = dto.newState.player2.score;
            }
            else
            {
                yourScore = dto.newState.player2.score;
                theirScore = dto.newState.player1.score;
            }

            UpdateGameData(
                dto.info.id,
                dto.newState.state,
                dto.newState.version,
                yourScore,
                theirScore,
                (dto.newState.activePlayer == yourIndex));
        }
    }
    
    public void UpdateGameData(PlayWord2ResponseDto dto)
    {
        //If score and move data update
        if (dto.newState != null)
        {
            // Same index-to-score mapping as the replay overload, applied to a play-word response.
            int yourScore, theirScore, yourIndex = dto.info.playerIndex;
            if (yourIndex == 0)
            {
                yourScore = dto.newState.player1.score;
                theirScore = dto.newState.player2.score;
            }
            else
            {
                yourScore = dto.newState.player2.score;
                theirScore = dto.newState.player1.score;
            }

            UpdateGameData(
                dto.info.id,
                dto.newState.state,
                dto.newState.version,
                yourScore,
                theirScore,
                (dto.newState.activePlayer == yourIndex));
        }
    }

    public void UpdateGameHaveToBet(long gameId)
    {
        GameListSearchResult searchResult = _playerDataDto.FindGame(gameId);
        if (searchResult == null)
        {
            LogWarning("game id {0} not found, cannot be updated to valide bet", gameId);
            return;
        }
        // With haveToBet false, GetGamePriceToPlay returns 0 for this game and
        // GetResignCoinsBackValue no longer forces a zero refund.
        searchResult.item.haveToBet = false;
        FireDataChanged();
    }

    public void OnAutoSkip(long gameId, bool willYourTurnToPlay, long playMoveUnixUtcTimestamp)
    {
        GameListSearchResult searchResult = _playerDataDto.OnAutoSkip(gameId, willYourTurnToPlay, playMoveUnixUtcTimestamp);
        if(searchResult == null)
        {
            LogWarning("game id {0} not found, cannot be updated due to auto skip", gameId);
            return;
        }
        FireDataChanged();
    }

    public bool IsGameUpToDate(GameDataWithReplayResponseDto game)
    {
        long gameId = game.info.id;
        GameListSearchResult searchResult = _playerDataDto.FindGame(gameId);
        // Returns true when the game is not cached or the response has no state. Otherwise the
        // cache is up to date when its version is not newer: cached 7 against 8 gives true, cached
        // 9 against 8 gives false.
        if ((searchResult == null) || (game.newState == null))
        {
            LogWarning("game id {0} not found or no state, cannot determine if its up to date", gameId);
            return true;
        }
        return searchResult.item.version <= game.newState.version;
    }

    public ListGameItemDto GetNextGameWithPlayersToPlay()
    {
        if(data == null)
        {
            return null;
        }
        
        // Takes the last entry of yourMoves that is neither a local nor a remote AI game; null
        // when there is none or yourMoves is null.
        return data.yourMoves?.LastOrDefault(game => game.type != GameTypeDto.LOCAL_VS_AI_PLAY && game.type != GameTypeDto.REMOTE_AI);
    }
}

/*
 * End-of-game screen. OnStart finds the GameFinishedDto among the current game's delta events and
 * returns to Home if there is none. Otherwise it fills the title and gain, the information
 * messages, both player cards, three stat rows, the favorites/history panel and the board. Rematch
 * and GoToMenu both end in FinishGame, which may show an interstitial ad before loading the next
 * game or returning Home. Sharing takes a screenshot, paints a logo band into it and passes it to
 * native sharing. fdto and _showAds are set in OnStart and read by the action methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.utils;

public class EndOfGameView : WordoxViewManager
{
    [Header("Title")]
    [SerializeField]
    UGuiLocalize _title;
    [SerializeField]
    UGuiLocalize _majorTitle;
    [SerializeField]
    Text _majorTitleText;

    [SerializeField]
    Text _gain;
    [SerializeField]
    Image _gainImage;
    [SerializeField]
    GameObject _gainContainer;

    [Header("Bg")]
    [SerializeField]
    RawImage _gameboardScreenshot;

    [Header("Players")]
    [SerializeField]
    EndOfGamePlayerController _player1;
    [SerializeField]
    EndOfGamePlayerController _player2;

    [Header("Stats")]
    [SerializeField]
    EndOfGameStatController _stat1;
    [SerializeField]
    EndOfGameStatController _stat2;
    [SerializeField]
    EndOfGameStatController _stat3;

    [Header("Board")]
    [SerializeField]
    BoardLettersBuilder _boardLettersBuilder;

    [Header("AddToFavorites")]
    [SerializeField]
    GameObject _addToFavoritesContainer;
    [SerializeField]
    AddToFavoritesOrStatsHistoryController _addToFavoritesController;

    [Header("Interaction")]
    [SerializeField]
    GameObject _continueButton;
    [SerializeField]
    GameObject _rematchButton;

    [Header("Share")]
    [SerializeField]
    Button _exitShareButton;
    [SerializeField]
    CanvasGroup _viewCanvasGroup;
    [SerializeField]
    Texture2D _logoTexture;
    [SerializeField]
    int _shareHeight;

    [Header("Information")]
    [SerializeField]
    GameObject _cantRematch;
    [SerializeField]
    GameObject _yourTurnTimeOver;
    [SerializeField]
    GameObject _hisTurnTimeOver;
    [SerializeField]
    GameObject _hisAbandon;

    #region GameFinished Dto

    /// <summary>
    /// Stays null when no GameFinishedDto is found; in that case OnStart leaves the screen early.
    /// Rematch reads it without a null check, while GoToMenu and FinishGame check it.
    /// </summary>
    private GameFinishedDto fdto;

    #endregion
    /// <summary>
    /// "EndOfGame_" followed by the game id, or the bare prefix when there is no game context. The
    /// share flow uses it, and FinishGame removes the screenshot stored under it.
    /// </summary>
    private string screekShotKey
    {
        get
        {
            return AppContext.instance.gameContext != null ? "EndOfGame_" + AppContext.instance.gameContext.gameDto.info.id : "EndOfGame_";
        }
    }

    /// <summary>
    /// Set in OnStart: true only when the local player won and the config allows end-of-game ads.
    /// </summary>
    private bool _showAds;

    public void ShowSharePopup()
    {
        WordoxEvents.EndOfGameShare();
        // The ratio is the share height over the screen height. For example, 720 over 1440 gives
        // 0.5. The float casts avoid integer division, which would give 0 here.
        StartCoroutine(Screenshots.TakeScreenshot(screekShotKey, ScreenshotTaken, (float)_shareHeight / (float)Screen.height));
    }

    private void ScreenshotTaken(Texture2D tex)
    {
        // override screenshot to add icon
        int logo_height = _logoTexture.height;
        int logo_width = _logoTexture.width;
        int width = tex.width;
        // Centres the logo horizontally. For example, width 1080 and logo width 200 give an offset
        // of 440, so the logo fills columns 440 to 639.
        int offset = (width - logo_width) >> 1;

        Color c_back = ColorChooser.GetColor(ColorChooser.WordoxColorKey.BACK);
        Color c_icon = ColorChooser.GetColor(ColorChooser.WordoxColorKey.GAMEBOARD_MENU_PICTO);

        // Overwrites the first logo_height rows. Unity pixel coordinates start at the bottom-left,
        // so this makes a band along the bottom of the screenshot. Columns outside the logo are
        // filled with the background colour.
        for( int y = 0; y < logo_height; ++y )
        {
            for( int x = 0; x < width; ++x )
            {
                Color c;
                if( x < offset || x >= (offset + logo_width) )
                {
                    c = c_back;
                }
                else
                {
                    c = _logoTexture.GetPixel( x - offset, y ); 
                    float v = c.a;
                    c.a = 1;
                    // The logo's alpha v weights between the background and the logo pixel tinted
                    // by the icon colour. v=0 gives pure background and v=1 gives logo times icon.
                    // The result is made opaque.
                    c.r = c_back.r * (1 - v) + c.r * c_icon.r * v;
                    c.g = c_back.g * (1 - v) + c.g * c_icon.g * v;
                    c.b = c_back.b * (1 - v) + c.b * c_icon.b * v;
                }

                tex.SetPixel( x, y, c );
            }
        }
        // Commits the SetPixel edits to the texture.
        tex.Apply();

        HideSharePopup();
        // The share completion callback ignores its result.
        Screenshots.NativeShareScreenshot( 
            screekShotKey,
            LocaleUtils.Get( "Txt.Share.Screenshot", AppContext.instance.localPlayer.publicId ),
            ( method => { } ) );
    }

    public void HideSharePopup()
    {
        _exitShareButton.interactable = false;
        // Re-enables interaction and raycasts on the view and disables the exit-share button.
        _viewCanvasGroup.interactable = _viewCanvasGroup.blocksRaycasts = true;
    }

    public void ShareVideo()
    {
    }

    protected override void OnStart()
    {
        WordoxEvents.EndOfGame();

        GameDataWithReplayResponseDto gameDto = AppContext.instance.gameContext.gameDto;
        // Each link of the chain is null-checked. The first event that is a GameFinishedDto is
        // kept; any missing link or missing event leaves fdto null.
        if (gameDto != null && gameDto.delta != null && gameDto.delta.events != null) fdto = gameDto.delta.events.Find(ev => ev is GameFinishedDto) as GameFinishedDto;

        if( fdto == null )
        {
            setInitialized( true );
            WordoxAppRoot.root.switchToLevel("Home");
            Debug.LogError( "GameFinishedDto cannot be found" );
            return;
        }

        _gameboardScreenshot.texture = Screenshots.GetGameboardEndScreenshot( gameDto.info.id );

        int playerIndex = gameDto.info.playerIndex;
        // The local player won when the winner index equals their own player index.
        bool localPlayerWon = playerIndex == fdto.winner;

        // Exactly one of the two buttons is shown: rematch when nextGameId is non-zero, continue
        // otherwise.
        _rematchButton.SetActive(fdto.nextGameId != 0);
        _continueButton.SetActive(fdto.nextGameId == 0);

        // Information
        bool showInformation = false;
        // On a turn time-over, a local win means the opponent ran out of time, and a loss means
        // the local player did. Canceled or resigned states show the abandon message. Otherwise
        // _cantRematch is shown only when there is no next game.
        if (gameDto.newState.boardMessage == BoardMessageDto.TURN_TIMEOVER)
        {
            if (localPlayerWon)
            {
                _hisTurnTimeOver.SetActive(true);
                showInformation = true;
            }
            else
            {
                _yourTurnTimeOver.SetActive(true);
                showInformation = true;
            }
        }
        else if (gameDto.newState.state.value is CanceledState || gameDto.newState.state.value is ResignedState)
        {
            _hisAbandon.SetActive(true);
            showInformation = true;
        }
        else if (fdto.nextGameId != 0)
        {
            _cantRematch.SetActive(false);
        }
        else if (!showInformation)
        {
            _cantRematch.SetActive(true);
        }

        _showAds = localPlayerWon && Svc<SvcConfigManager>.Instance.AllowAdOnEndOfGame;

        // Players
        PlayerInfoDto player1Info = playerIndex == 0 ? gameDto.info.player1 : gameDto.info.player2;
        // "player1" here always means the local player and "player2" the opponent, chosen by
        // playerIndex. For example, playerIndex 1 takes info.player2 and newState.player2 as the
        // local side. The local info's level is overwritten with gameDto.playerLevel.
        player1Info.level = gameDto.playerLevel;
        PlayerScoreDto player1Score = playerIndex == 0 ? gameDto.newState.player1 : gameDto.newState.player2;

        PlayerInfoDto player2Info = playerIndex == 1 ? gameDto.info.player1 : gameDto.info.player2;
        PlayerScoreDto player2Score = playerIndex == 1 ? gameDto.newState.player1 : gameDto.newState.player2;

        // Common
        if (gameDto.info.type != GameTypeDto.WATCH)
        {
            // Play services are told about the end of the game only when the state is WonState.
            if (gameDto.newState.state.value is WonState)
            {
                Svc<SvcPlayServices>.Instance.EndOfGame(player1Score.score, player2Score.score);
            }

            // Gain
            _gainContainer.SetActive( localPlayerWon );
            // A winner sees the gain in their own colour. A loser gets the loser major-title key
            // and a title naming the opponent, or a dedicated remote AI title.
            if( localPlayerWon )
            {
                _title.key = "Txt.EndOfGame.Gain";
                _title.Localize();

                _gain.text = LocaleUtils.GetNumberFormatted( gameDto.info.bet.gain, 0 );
                Color gc = ColorUtil.GetRealColor( player1Info.color );
                _gain.color = gc;
                _gainImage.color = gc;
            }
            else
            {
                // TITLE
                _majorTitle.key = "Txt.EndOfGame.Loser";

                if (gameDto.info.type == GameTypeDto.REMOTE_AI)
                {
                    _title.key = "Txt.EndOfGame.WinnerIs.RemoteAi";
                    _title.Localize();
                }
                else
                {
                    _title.Localize(player2Info.name);
                }
            }

            // ADD TO FAVORITES / STATS HISTORY DISPLAY
            _addToFavoritesContainer.SetActive(true);

            // Medal types for both sides are looked up by public id and passed along with the
            // head-to-head counts from fdto.
            _addToFavoritesController.Init(gameDto.info.type, player1Info, player2Info, fdto.nbWonGamesAgainstHim, fdto.nbLostGamesAgainstHim, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(player1Info.publicId), Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(player2Info.publicId));
        }
        else
        {
            _title.gameObject.SetActive(false);
            _gainContainer.SetActive(false);
            _addToFavoritesContainer.SetActive(false);
        }

        // The major title always takes the local player's colour, whether they won or lost.
        _majorTitleText.color = ColorUtil.GetRealColor(player1Info.color);

        // Player 1
        bool showPlayer1ArrowLvl = gameDto.info.type != GameTypeDto.PASS_AND_PLAY;
        // Arrows on the local card are hidden only in pass-and-play. On the opponent card they are
        // hidden in watch and remote AI games.
        _player1.Init( player1Score.score, localPlayerWon, gameDto.info, player1Info, showPlayer1ArrowLvl );

        // Player 2
        bool showPlayer2ArrowLvl = gameDto.info.type != GameTypeDto.WATCH && gameDto.info.type != GameTypeDto.REMOTE_AI;
        // The opponent card is marked as winner whenever the local player did not win.
        _player2.Init( player2Score.score, !localPlayerWon, gameDto.info, player2Info, showPlayer2ArrowLvl );

        if (fdto == null)
        {
            Debug.LogError("GameFinishedDto cannot be found");
        }
        else
        {
            // Stats
            int value = localPlayerWon ? fdto.playedLettersStats.winnerValue : fdto.playedLettersStats.looserValue;
            // The stats come as winner/loser pairs and are mapped to local/opponent. When the
            // local player won, winnerValue is theirs and looserValue is the opponent's. The same
            // mapping is used for played letters, stolen letters and longest word.
            Color player1Color = ColorUtil.GetRealColor(player1Info.color);

            int oppValue = localPlayerWon ? fdto.playedLettersStats.looserValue : fdto.playedLettersStats.winnerValue;
            Color player2Color = ColorUtil.GetRealColor(player2Info.color);
            string player1Picture = player1Info.picture;
            string player2Picture = player2Info.picture;

            _stat1.Init(gameDto.info.type, value, player1Info, oppValue, player2Info);

            value = localPlayerWon ? fdto.stolenLettersStats.winnerValue : fdto.stolenLettersStats.looserValue;
            oppValue = localPlayerWon ? fdto.stolenLettersStats.looserValue : fdto.stolenLettersStats.winnerValue;
            _stat2.Init(gameDto.info.type, value, player1Info, oppValue, player2Info);

            value = localPlayerWon ? fdto.longestWordStats.winnerValue : fdto.longestWordStats.looserValue;
            oppValue = localPlayerWon ? fdto.longestWordStats.looserValue : fdto.longestWordStats.winnerValue;
            _stat3.Init(gameDto.info.type, value, player1Info, oppValue, player2Info);
        }

        if (localPlayerWon)
        {
            long gain = gameDto.info.bet.gain;
            // Only a positive gain is reported as a score.
            if (gain > 0)
                Svc<SvcPlayServices>.Instance.ReportScore(gain);
        }

        // Board
        InitBoard();

        setInitialized( true );
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameDataWithReplayResponseDto gameDto = AppContext.instance.gameContext.gameDto;
        // Removes the board screenshot that OnStart loaded for this game id.
        Screenshots.RemoveGameboardEndScreenshot(gameDto.info.id);
    }

    protected override void OnAwake()
    {
        // Runs each time the view wakes: the ended-games counter goes up and player stats are
        // refreshed.
        UserPreferenceUtils.incrementNbGamesEnded();
        SvcPlayerStats.Refresh();
    }

    void InitBoard()
    {
        GameDataWithReplayResponseDto gameDto = AppContext.instance.gameContext.gameDto;

        System.Collections.Generic.List<PlayerInfoDto> players = new System.Collections.Generic.List<PlayerInfoDto>(2);
        players.Add(gameDto.info.player1);
        players.Add(gameDto.info.player2);

        _boardLettersBuilder.Init(null, players, null);
        // The board is rebuilt from the old state plus the delta's pending and stolen letters,
        // which are null when there is no delta.
        _boardLettersBuilder.SetLetters(gameDto.oldState.board, gameDto.delta != null ? gameDto.delta.pendingLetters : null, gameDto.delta != null ? gameDto.delta.stolenLetters : null, gameDto.oldState.activePlayer);
    }

    int _oldActivePlayer
    {
        get
        {
            GameDataWithReplayResponseDto gameDto = AppContext.instance.gameContext.gameDto;

            int oldActivePlayer = gameDto.oldState.activePlayer;
            // A negative old active player falls back to the new state's active player.
            if (oldActivePlayer < 0)
            {
                oldActivePlayer = gameDto.newState.activePlayer;
            }
            return oldActivePlayer;
        }
    }

    #region Player action

    public void Rematch()
    {
        Debug.Log(string.Format("rematch : next game id={0}",fdto.nextGameId));
        FinishGame(true);
    }

    public void GoToMenu()
    {
        if (fdto != null && fdto.nextGameId > 0)
        {
            // Leaving forfeits the prepared rematch game; FinishGame runs once its resign is answered.
            Svc<SvcPlayerGames>.Instance.ResignGame(fdto.nextGameId, null, false,
            () =>
            {
                FinishGame(false);
            } );
        }
        else
            FinishGame(false);
    }

    #endregion

    public void OnAnimationEnded()
    {
    }

    private void LoadNextAfterAds()
    {
        // The handler unsubscribes itself first, so it runs once for the ad it was attached to.
        Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= LoadNextAfterAds;
        application.gameLauncher.loadGameAndStart( fdto.nextGameId, fdto.nextBet, false );
    }

    private void GoToMainMenuAfterAds()
    {
        Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= GoToMainMenuAfterAds;
        application.GoBackTo( "Home" );
    }

    void FinishGame(bool goToNext)
    {
        if (goToNext)
            WordoxEvents.EndOfGamePlayAgain();
        else
            WordoxEvents.EndOfGameClose();

        // Removes the share screenshot stored under screekShotKey.
        Screenshots.RemoveScreenshot( screekShotKey );

        GameInfo gameInfo = AppContext.instance.gameContext.gameDto.info;
        if (gameInfo != null)
        {
            // The game is removed from the player's games and the finished event is raised, but
            // only when game info is present.
            Svc<SvcPlayerGames>.Instance.RemoveGame(gameInfo.id);
            // notify by event
            WordoxEvents.gameFinishedEvent(gameInfo.type.ToGameType(), goToNext);
        }

        // Going to the next game also needs fdto. Without it, even a rematch falls through to
        // Home.
        if( goToNext && fdto != null )
        {
            if( _showAds )
            {
                // The handler is attached before Show. If Show returns true, loading the next game
                // waits for the ad to close. If it returns false, the handler is detached and
                // loading happens at once.
                Svc<SvcInterstitialAds>.Instance.onIntertitialClosed += LoadNextAfterAds;
                if( Svc<SvcInterstitialAds>.Instance.Show(true) )
                {
                    return;
                }
                Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= LoadNextAfterAds;
            }

            application.gameLauncher.loadGameAndStart( fdto.nextGameId, fdto.nextBet, false );
        }
        else
        {
            if( _showAds )
            {
                // Same order as the rematch branch: when Show returns true, returning Home waits
                // for the ad-closed callback.
                Svc<SvcInterstitialAds>.Instance.onIntertitialClosed += GoToMainMenuAfterAds;
                if( Svc<SvcInterstitialAds>.Instance.Show(true) )
                {
                    return;
                }
                Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= GoToMainMenuAfterAds;
            }

            application.GoBackTo( "Home" );
        }
    }
}

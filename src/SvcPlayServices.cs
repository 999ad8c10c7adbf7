using System;
using System.Collections.Generic;
using UnityEngine.Events;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using wordox.model.dto;

/// <summary>
/// Service used to manage Play Games authentication status & leaderboards access
/// </summary>
public class SvcPlayServices : Svc<SvcPlayServices>
{
    //-------------------------------------------
    // Events
    //-------------------------------------------
    protected PlayServicesLoginEvent _onLogStatusChanged = new PlayServicesLoginEvent();


    protected override string GetLogColor()
    {
        return "#880088FF";
    }

    public PlayServicesLoginEvent onLogStatusChanged
    {
        get
        {
            return _onLogStatusChanged;
        }
        set
        {
            _onLogStatusChanged = value;
        }
    }

    //-------------------------------------------
    // GPlay Login - Disconnect Constants 
    //-------------------------------------------

    // Key used to check if the user has disconnect from GooglePlay
    private const string HAS_DISCONNECTED_GPLAY = "hasDisconnectedGPlay";

    /// <summary>
    /// The board is 9 by 9; used to size the occupancy grid for word length.
    /// </summary>
    private const int BOARD_SIZE = 9;

    //-------------------------------------------
    // Requests
    //-------------------------------------------

    /// <summary>
    /// Check if The user is log in to his googlePlay account 
    /// </summary>
    /// <value><c>true</c> if this instance is logged in; otherwise, <c>false</c>.</value>
    public bool isLoggedIn
    {
        get
        {
            return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this user choose to disconnect from google play
    /// </summary>
    /// <value><c>true</c> if has chose disconnect from google play; otherwise, <c>false</c>.</value>
    public static bool HAS_CHOSE_DISCONNECTED_FROM_GPLAY
    {
        get
        {
            bool res = false;

            UserPreferenceService userPrefs = ServiceRepository.GetService<UserPreferenceService>(true);
            string userDisconnected = userPrefs.LoadValue(HAS_DISCONNECTED_GPLAY);
            if(userDisconnected != null)
                res = userDisconnected.Equals("1");

            return res;
        }
        private set
        {
            UserPreferenceService userPrefs = ServiceRepository.GetService<UserPreferenceService>(true);
            userPrefs.SaveValue(HAS_DISCONNECTED_GPLAY, value ? "1" : "0");
        }
    }

    /// <summary>
    /// Initialize plugin
    /// </summary>
    public void Init()
    {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Connect / Login to the google play account
    /// </summary>
    /// <param name="userInteraction">If set to <c>true</c> when user log in from settings.</param>
    public void Connect(bool userInteraction = false)
    {
        // Automatic sign-in is skipped once the player chose to disconnect; a sign-in from
        // settings always tries.
        if(!HAS_CHOSE_DISCONNECTED_FROM_GPLAY || userInteraction)
        {
            Social.localUser.Authenticate((bool success) =>
                {
                    _onLogStatusChanged.Invoke(success);
                    // A failed sign-in also counts as a disconnect, so auto sign-in stops until
                    // the player signs in from settings.
                    HAS_CHOSE_DISCONNECTED_FROM_GPLAY = !success;
                });
        }
    }

    /// <summary>
    /// Logs out of the google play account
    /// </summary>
    public void Logout()
    {
        if (!isLoggedIn)
        {
            return;
        }

        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        HAS_CHOSE_DISCONNECTED_FROM_GPLAY = true;
        _onLogStatusChanged.Invoke(false);
    }

    /// <summary>
    /// Check if the LeaderBoard is accessible
    /// </summary>
    /// <returns><c>true</c>, if leader board is accessible, <c>false</c> otherwise.</returns>
    public bool IsLeaderBoardAccessible()
    {
        // Always false, so ReportScore always returns before loading scores.
        return false;
    }

    /// <summary>
    /// Displays the leaderboards.
    /// </summary>
    public void ShowLeaderBoardUI()
    {
        if (isLoggedIn)
            Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Reports the score.
    /// </summary>
    /// <param name="score">Score.</param>
    public void ReportScore(long score)
    {
        if(!IsLeaderBoardAccessible())
        {
            return;
        }

        Social.LoadScores(ConfigManager.IOS_GAME_CENTER_LEADERBOARD_ID, (IScore[] scores) =>
        {
            if(scores != null && scores.Length > 0)
            {
                // Adds the first loaded score to the new one, so the reported value is a running
                // total.
                score += scores[0].value;

                Social.ReportScore(score, ConfigManager.IOS_GAME_CENTER_LEADERBOARD_ID, (bool success) =>
                {
                });
            }
        });
    }

    //-------------------------------------------
    // Achievements
    //-------------------------------------------
    /// <summary>
    /// Shows the achievements UI.
    /// </summary>
    public void ShowAchievementsUI()
    {
        if (isLoggedIn)
            Social.ShowAchievementsUI();
    }

    private void UnlockAchievement(string achievementsId)
    {
        if (!isLoggedIn)
        {
            return;
        }

        Social.ReportProgress(achievementsId, 100.0, (bool success) =>
        {
        });
    }

    /// <summary>
    /// Unlike UnlockAchievement, this does not check the sign-in state first.
    /// </summary>
    private void IncrementAchievement(string achievementsId, int steps = 1)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(achievementsId, steps, (bool success) =>
        {
        });
    }

    //-------------------------------------------

    /// <summary>
    /// Received a word
    /// </summary>
    /// <param name="nbLetters">Nb letters the word has</param>
    public void ValidWord(int nbLetters)
    {
        //First word
        UnlockAchievement(AchievementsManager.FIRST_WORD);

        //Shorter word
        if(nbLetters >= 4)
        {
            UnlockAchievement(AchievementsManager.LETTERS4);
        }
        if(nbLetters >= 5)
        {
            UnlockAchievement(AchievementsManager.LETTERS5);
        }
        if(nbLetters >= 6)
        {
            UnlockAchievement(AchievementsManager.LETTERS6);
        }
        if(nbLetters >= 7)
        {
            UnlockAchievement(AchievementsManager.LETTERS7);
        }
        if(nbLetters >= 8)
        {
            UnlockAchievement(AchievementsManager.LETTERS8);
        }
    }

    /// <summary>
    /// Activated a vortex
    /// </summary>
    public void Vortex()
    {
        UnlockAchievement(AchievementsManager.VORTEX);
    }

    /// <summary>
    /// Steal a word
    /// </summary>
    public void StealWord()
    {
        UnlockAchievement(AchievementsManager.THIEF);
    }

    /// <summary>
    /// Reached the end of a game
    /// </summary>
    /// <param name="myScore"></param>
    /// <param name="opponentScore"></param>
    public void EndOfGame(int myScore, int opponentScore)
    {
        //not a victory
        if(myScore < opponentScore)
            return;

        UnlockAchievement(AchievementsManager.VICTORY);

        //+20points victory
        if (myScore - opponentScore >= 20)
        {
            UnlockAchievement(AchievementsManager.BIG_WIN);
        }

        //0pts for the other player
        if (opponentScore == 0)
        {
            UnlockAchievement(AchievementsManager.PERFECT_WIN);
        }
    }

    /// <summary>
    /// Collect a star!
    /// </summary>
    /// <param name="nbStarCollecting"></param>
    public void CollectStars(int nbStarCollecting)
    {
        if (nbStarCollecting >= 3)
        {
            UnlockAchievement(AchievementsManager.STARS3);
        }
        if (nbStarCollecting >= 6)
        {
            UnlockAchievement(AchievementsManager.STARS6);
        }
        if (nbStarCollecting >= 9)
        {
            UnlockAchievement(AchievementsManager.STARS9);
        }
    }

    /// <summary>
    /// Play in a bet
    /// </summary>
    /// <param name="betId"></param>
    public void Bet(string betId)
    {
        if(string.IsNullOrEmpty(betId))
            return;

        // Bet ids ending in any other digit unlock nothing.
        if(betId.EndsWith("2"))
        {
            UnlockAchievement(AchievementsManager.MID_BET);
        }
        else if(betId.EndsWith("3"))
        {
            UnlockAchievement(AchievementsManager.HIGH_BET);
        }
    }

    /// <summary>
    /// End of Game
    /// </summary>
    /// <param name="resp"></param>
    public void GamePlayed(PlayWord2ResponseDto resp)
    {
        if(resp == null || resp.delta == null)
        {
            return;
        }

        List<LetterDto> stolen = resp.delta.stolenLetters;
        if(stolen != null && stolen.Count > 0)
        {
            StealWord();
        }

        List<LetterDto> pending = resp.delta.pendingLetters;
        if(pending != null && pending.Count > 0)
        {
            // Letters placed this turn are checked against the board before the move.
            List<BoardLetterDto> board = resp.oldState.board;

            int nbLetters = GetLongestWordForLetters(pending, board, BOARD_SIZE, BOARD_SIZE);

            ValidWord(nbLetters);
        }

        //Vortex
        if(resp.delta.events != null)
        {
            var vortex = resp.delta.events.Find((GameEventDto ev) =>
                {
                    return ev is VortexActivatedDto;
                });
            if(vortex != null)
            {
                Vortex();
            }
        }

        //COllect star
        if(resp.delta.events != null)
        {

            var starAcq = resp.delta.events.Find((GameEventDto ev) =>
                {
                    return ev is StarActivatedDto;
                });
            if(starAcq != null)
            {
                // playerIndex 0 reads player1 stars, anything else player2.
                CollectStars(resp.info.playerIndex == 0 ? resp.newState.player1.star : resp.newState.player2.star);
            }
        }
    }

    /// <summary>
    /// Computes the longest word created from the letters in parameters
    /// </summary>
    /// <returns>The longest word for letters.</returns>
    /// <param name="pendingLetters">Pending Letters. Must be sorted.</param>
    /// <param name="currentLetters">Current letters. Must be sorted.</param>
    /// <param name="boardWidth">Width sizes of the board</param>
    /// <param name="boardHeight">Height sizes of the board</param>
    private int GetLongestWordForLetters(List<LetterDto> pendingLetters, List<BoardLetterDto> currentLetters, int boardWidth, int boardHeight)
    {
        // Cells outside 0 to 8 on either axis throw IndexOutOfRangeException.
        bool[,] board = new bool[boardWidth, boardHeight];

        //to iterate over vertex!
        List<Vector2> letterPos = new List<Vector2>(pendingLetters.Count + currentLetters.Count + 1);

        //replace pending letters 
        for(int i = pendingLetters.Count - 1; i >= 0; i--)
        {
            board[pendingLetters[i].x, pendingLetters[i].y] = true;
        }

        //replace current letters 
        for(int i = currentLetters.Count - 1; i >= 0; i--)
        {
            board[currentLetters[i].x, currentLetters[i].y] = true;
        }

        int longestWord = 0;

        // Only words through a newly placed letter count, so old words cannot raise the result.
        for(int i = pendingLetters.Count - 1; i >= 0; i--)
        {
            longestWord = Mathf.Max(longestWord, GetLongestWordForLetter(pendingLetters[i].x, pendingLetters[i].y, board));
        }

        return longestWord;
    }

    /// <summary>
    /// Gets the longest word for letter.
    /// </summary>
    /// <returns>The longest word for letter.</returns>
    /// <param name="lx">BoardLetter x position.</param>
    /// <param name="ly">BoardLetter y position.</param>
    /// <param name="board">Board.</param>
    private int GetLongestWordForLetter(int lx, int ly, bool[,] board)
    {
        // GetUpperBound gives the last index, 8 for a 9-wide board, so the scans below use <=.
        int sizeWidth = board.GetUpperBound(0);
        int sizeHeight = board.GetUpperBound(1);

        int nbLetterInWordX = 0;
        int nbLetterInWordY = 0;

        int x = lx;
        int y = ly;

        //go left
        while(x > 0 && board[x - 1, ly])
        {
            x--;
        }

        //go top
        while(y > 0 && board[lx, y - 1])
        {
            y--;
        }

        //scoring x
        while(x <= sizeWidth && board[x, ly])
        {
            //increment word size
            nbLetterInWordX++;
            x++;
        }

        //scoring y
        while(y <= sizeHeight && board[lx, y])
        {
            //increment word size
            nbLetterInWordY++;
            y++;
        }

        return Mathf.Max(nbLetterInWordX, nbLetterInWordY);
    }

    //---------------------------
    public class PlayServicesLoginEvent : UnityEvent<bool>
    {
    }
}

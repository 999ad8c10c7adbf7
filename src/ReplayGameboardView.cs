/*
 * Screen that plays back a finished game. Init parameters supply a friend code and a replay id,
 * and OnStart requests that replay, fills the intro panel with both players' data and final
 * scores, and shows step 0. Every jump to a step destroys the current gameboard at the end of the
 * frame and instantiates a fresh prefab whose ReplayController is initialised for that step. The
 * play and pause state is carried over to each new controller. Play, speed and step controls
 * forward to the current controller, and the outro plays when that controller reports the end.
 */
using UnityEngine;
using wordox.model;
using wordox.model.dto;
using UnityEngine.UI;
using network;
using wordox.game.util;


public class ReplayGameboardView : WordoxViewManager
{
    /*
     * VARS
     */
    #region vars

    public const string FRIEND_CODE_PARAM = "fc";
    /// <summary>
    /// Key of the init parameter holding the numeric replay id, read in parseInitParam.
    /// </summary>
    public const string REPLAY_ID_PARAM = "rp";

    [SerializeField]
    private GameObject _gameboardPrefab;

    [SerializeField]
    private Toggle _playToggle;

    [SerializeField]
    private GameObject _gameboardContainer;

    [SerializeField]
    private IntroController _introController;

    private GameObject _currentGameboard;
    private ReplayController _currentReplayController;
    private GameReplayResponseDto _dto;

    /// <summary>
    /// Both are filled from init parameters before OnStart triggers the load.
    /// </summary>
    private string friendCodeToLoad;
    private long replayToLoad;

    /// <summary>
    /// Kept on the view so a newly created controller starts in the same play state as the one it
    /// replaces.
    /// </summary>
    private bool _isPlaying;

    #endregion

    /*
     * MONO
     */
    #region mono

    public void LoadReplayGame()
    {
        // Both failure paths, an empty replay in the success callback and the error callback, go
        // back and show the same generic error popup with id "no_replay".
        Svc<SvcNetworkServices>.Instance.LoadReplayGame(
            AppContext.instance.localPlayerId,
            friendCodeToLoad,
            replayToLoad,
            resp => {
                AppContext.instance.gameContext = null;

                _dto = resp;

                // Without a start state or at least one step there is nothing to show, so the
                // screen is left.
                if (resp.startState == null || resp.steps == null || resp.steps.Count <= 0)
                {
                    WordoxAppRoot.root.GoBack();

                    Svc<SvcPopup>.Instance.ShowErrorMesagePopup(
                        "no_replay", 
                        LocaleUtils.Get("Txt.Popup.Title.GenericError"),
                        LocaleUtils.Get("Error_NET_Unspecified"),
                        () => 
                        {
                            Svc<SvcPopup>.Instance.ClosePopupImmediatly("no_replay");
                        });

                    return;
                }

                // Final scores come from the last step's new state; a tie gives p1Wins false, so
                // player 2 is flagged as the winner.
                NewGameState end = _dto.steps[_dto.steps.Count - 1].newState;
                bool p1Wins = end.player1.score > end.player2.score;

                _introController.SetDataForPlayer1(_dto.startState.player1Name,
                    _dto.startState.player1Picture,
                    _dto.startState.player1EloLevel,
                    _dto.startState.player1PublicId,
                    _dto.startState.player1Color,
                    end.player1.score,
                    p1Wins);
                _introController.SetDataForPlayer2(_dto.startState.player2Name,
                    _dto.startState.player2Picture,
                    _dto.startState.player2EloLevel,
                    _dto.startState.player2PublicId,
                    _dto.startState.player2Color,
                    end.player2.score,
                    !p1Wins);

                BeginingOfGame();

                // Only a positive replay id is reported to the hall of fame; a missing or
                // unparsable id stays 0 and is skipped.
                if (replayToLoad > 0)
                {
                    Svc<SvcHallOfFame>.Instance.SeeReplay(replayToLoad);
                }

                _introController.StartAnim();
            }, 
            delegate(ErrorResponseDto err) {

                WordoxAppRoot.root.GoBack();

                Svc<SvcPopup>.Instance.ShowErrorMesagePopup(
                    "no_replay",
                    LocaleUtils.Get("Txt.Popup.Title.GenericError"),
                    LocaleUtils.Get("Error_NET_Unspecified"),
                    () =>
                    {
                        Svc<SvcPopup>.Instance.ClosePopupImmediatly("no_replay");
                    });
        });
    }

    /// <summary>
    /// Unknown keys are ignored, and this returns false for every key.
    /// </summary>
    protected override bool parseInitParam(string key, string val) {
        if (key.Equals(FRIEND_CODE_PARAM))
        {
            friendCodeToLoad = val;
        }
        else if (key.Equals(REPLAY_ID_PARAM))
        {
            // A non-numeric value leaves replayToLoad at 0, which is treated as having no replay
            // id.
            if (!long.TryParse(val, out replayToLoad))
            {
                replayToLoad = 0;
            }
        }

        return false;
    }

    protected override int ScreenSleepTimeout {
        get {
            return SleepTimeout.NeverSleep;
        }
    }

    protected override void OnStart () {
        // Marks the view initialised before the load starts; the replay arrives later through the
        // callbacks.
        setInitialized (true);
        LoadReplayGame();
    }

    protected override void OnAwake()
    {
        
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Detaches the profile handler from the controller still on screen when the view goes
        // away.
        if (_currentReplayController != null)
        {
            _currentReplayController.OnClickedOnPlayer -= OnShowProfile;
        }
    }

    #endregion

    /*
     * GAMEBOARDS MANAGEMENT.
     */
    #region gameboards management

    public System.Collections.IEnumerator DestroyLater(GameObject gbToDestroy)
    {
        // Destruction waits until the end of the frame, so the old board stays in place for the
        // rest of the current frame while its replacement is created.
        yield return new WaitForEndOfFrame();
        Destroy(gbToDestroy);
    }

    private void DestroyCurrentGameboard()
    {

        if (_currentGameboard != null)
        {
            StartCoroutine(DestroyLater(_currentGameboard));
            // Detaches ShowOutro so the discarded controller can't trigger the outro.
            _currentReplayController.onEnded -= ShowOutro;
            _currentReplayController = null;
            _currentGameboard = null;
        }
    }

    private void OnShowProfile(int playerId)
    {
        // playerId 0 selects player 1 and any other value selects player 2; a player without a
        // public id opens no profile.
        string publicId = playerId == 0 ? _dto.startState.player1PublicId : _dto.startState.player2PublicId;
        if (string.IsNullOrEmpty(publicId))
        {
            return;
        }

        // Playback is paused, and the toggle is updated to match, before the profile opens.
        if (_isPlaying)
        {
            _playToggle.isOn = false;
            TogglePlayPause(false);
        }

        string name = playerId == 0 ? _dto.startState.player1Name : _dto.startState.player2Name;

        if (publicId == AppContext.instance.localPlayer.publicId)
        {
            Svc<SvcProfile>.Instance.ShowMyProfile();
        }
        else
        {
            // The third argument is true when the hall of fame has a medal type for this public
            // id.
            Svc<SvcProfile>.Instance.ShowProfile(publicId, name, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(publicId) != MedalTypeDto.UNKNOWN, true);
        }
    }

    private void CreateNewGameboard(int forstep)
    {
        if (_currentReplayController != null)
        {
            _currentReplayController.OnClickedOnPlayer -= OnShowProfile;
        }

        _currentGameboard = GameObject.Instantiate(_gameboardPrefab) as GameObject;
        // The step number is appended to the prefab's name, so step 3 adds "3".
        _currentGameboard.name = _gameboardPrefab.name + forstep;
        _currentGameboard.transform.SetParent(_gameboardContainer.transform, false);
        _currentReplayController = _currentGameboard.GetComponent<ReplayController>();
        _currentReplayController.OnClickedOnPlayer += OnShowProfile;
        // Applies the remembered play state before the new controller is initialised for its step.
        _currentReplayController.TogglePlayPause(_isPlaying);
        _currentReplayController.onEnded += ShowOutro;
    }

    private void ShowOutro()
    {
        _introController.PlayOutro();
        
    }

    #endregion

    /*
     * CONTROLS 
     */
    #region controls

    public void TogglePlayPause(bool isPlaying)
    {
        _isPlaying = isPlaying;
        if (_currentReplayController != null)
        {
            _currentReplayController.TogglePlayPause(isPlaying);
        }
    }

    public void ToggleSpeed(bool isAccel)
    {
        if (_currentReplayController != null)
        {
            _currentReplayController.ToggleSpeed(isAccel);
        }
    }

    public void NextStep()
    {
        // Advances while currentStep is below steps.Count, so with 10 steps a currentStep of 9
        // moves to 10.
        if (_currentReplayController.currentStep < _dto.steps.Count)
        {
            GoToStep(_currentReplayController.currentStep + 1);
        }
    }

    public void PrevStep()
    {
        // Stops at step 0.
        if (_currentReplayController.currentStep > 0)
        {
            GoToStep(_currentReplayController.currentStep - 1);
        }
    }

    public void GoToStep(int step)
    {
        // Each jump rebuilds the board from scratch, and InitForStep receives the whole replay
        // plus the target index rather than stepping from the previous board.
        DestroyCurrentGameboard();
        CreateNewGameboard(step);
        _currentReplayController.InitForStep(_dto, step);
    }


    public void EndOfGame()
    {
        // The last step index is Count - 1.
        GoToStep(_dto.steps.Count - 1);
    }

    public void BeginingOfGame()
    {
        GoToStep(0);
    }

    #endregion
    public void EndOfIntro()
    {
        // The container's Animator, if there is one, is switched on once the intro has finished.
        Animator anim = _gameboardContainer.GetComponent<Animator>();
        if (anim != null)
            anim.enabled = true;
    }
}

/*
 * Replays a recorded two-player word game step by step on the board, the racks and the score
 * displays. The public InitForStep stores the replay data, and ApplyData builds the player info
 * and zeroed scores. The private InitForStep then rebuilds the board and rack by folding every
 * step before the start step, and Play arms playback. Each Update then advances playback: a step
 * with pending letters first animates each letter dragged from the rack to the board, one per
 * animation round. The board, star, vortex, score and rack animations are then queued on the
 * animation manager, and the callback applies game events and moves to the next step. The _playing
 * flag holds Update back while a launched sequence runs, and once the step index passes the last
 * step playback stops and onEnded is raised.
 */
using System;
using System.Collections.Generic;

using UnityEngine.Serialization;
using UnityEngine;
using UnityEngine.UI;

using wordox.model.dto;
using wordox.utils.extensions;

public class ReplayController : MonoBehaviour
{
    #region Constants

    private const float _pauseSpeed = 0;
    /// <summary>
    /// Multiplier applied to the play speed while acceleration is on, so accelerated playback runs
    /// the animations at twice the speed.
    /// </summary>
    private const float _accelFactor = 2;

    #endregion

    #region Editor settings

    [SerializeField]
    private ABoardBuilder _boardBuilder;
    [SerializeField]
    private BoardLettersBuilder _boardLettersBuilder;
    [SerializeField]
    private RackLettersBuilder _rackLettersBuilder;
    [SerializeField]
    private BetBuilder _betBuilder;
    [SerializeField]
    private PlayerScoreBuilder _playerScoreBuilder;
    [SerializeField]
    private OpponentScoreBuilder _opponentScoreBuilder;

    [SerializeField]
    private GameboardAnimManager _gameboardAnimManager;
    
    [SerializeField]
    private AnimBehavior _infoPopupAnim;
    [SerializeField]
    private Text _infoPopupText;
    [SerializeField]
    private string _infoPopupTextPassLocKey;
    [SerializeField]
    private string _infoPopupTextPass2LocKey;
    [SerializeField]
    private string _infoPopupTextPass3LocKey;
    [SerializeField]
    private RawImage _infoPopupImage;
    [SerializeField]
    private ApplyLevelImage _infoPopupLevel;

    [NonSerialized]
    public UnityEngine.Events.UnityAction onEnded;

    #endregion

    #region Members

    /// <summary>
    /// Replay data set by the public InitForStep; every other method reads its start state and its
    /// step list, so none may run before it is assigned.
    /// </summary>
    private GameReplayResponseDto _gameDataDto;

    /// <summary>
    /// Index of the step being replayed; it equals _maxStep + 1 once all steps have been played.
    /// </summary>
    private int _currentStep = -1;
    /// <summary>
    /// Index of the last step, taken from the step count in ApplyData; a replay with no steps gives
    /// -1.
    /// </summary>
    private int _maxStep = -1;
    /// <summary>
    /// Starts true so that the first armed Update rebuilds the board and rack for _currentStep once
    /// before any step is animated.
    /// </summary>
    private bool _initStepNeeded = true;
    private List<PlayerInfoDto> _players;
    private List<PlayerScoreDto> _playersScore;
    /// <summary>
    /// Queue of the current step's pending letters still to be dragged onto the board;
    /// FakeDragAndDrop takes one letter from the front on each animation round.
    /// </summary>
    private readonly List<LetterDto> _fakingDragAndDropLetters = new List<LetterDto>();
    /// <summary>
    /// True once the current step's drag phase has been set up, or when the step has no letters to
    /// drag; it is cleared in the completion callback so the next step starts fresh.
    /// </summary>
    private bool _fakingDragAndDrop;
    private float _playSpeed = 1;
    private float _currentAccel = 1;
    /// <summary>
    /// True while a sequence launched on the animation manager is running; Update does nothing
    /// until the completion callback clears it.
    /// </summary>
    private bool _playing;
    /// <summary>
    /// Set by Play and cleared once every step has been shown; Update only advances the replay
    /// while it is true.
    /// </summary>
    private bool _playCurrentStep;

    #endregion

    #region Public API

    /// <summary>
    /// Receives the clicked player's index, 0 for the first player and 1 for the second; it is left
    /// unset here and checked for null before each call.
    /// </summary>
    public System.Action<int> OnClickedOnPlayer;

    public void OnPlayer1Clicked()
    {
        if (OnClickedOnPlayer != null)
        {
            OnClickedOnPlayer(0);
        }
    }

    public void OnPlayer2Clicked()
    {
        if (OnClickedOnPlayer != null)
        {
            OnClickedOnPlayer(1);
        }
    }

    public int currentStep { get {return _currentStep;} }

    /// <summary>
    /// True while the last step is being replayed, not after it; the rack routines use it to skip
    /// rack changes on the final step.
    /// </summary>
    public bool _isFinished { 
            get
            {
                return _currentStep == _maxStep;
            }
    }

    /// <summary>
    /// Pausing disables the component, which stops Unity from calling Update, and sets the
    /// animation speed to zero so that running animations freeze. Resuming restores the speed as
    /// the play speed times the current acceleration.
    /// </summary>
    public void TogglePlayPause(bool isPlaying)
    {
        if (isPlaying)
        {
            _gameboardAnimManager.speedFactor = _playSpeed * _currentAccel;
            this.enabled = true;
        }
        else
        {
            _gameboardAnimManager.speedFactor = 0;
            this.enabled = false;
        }
    }

    /// <summary>
    /// While paused only the acceleration is stored; TogglePlayPause applies it on resume. For
    /// example, with acceleration on, the speed factor becomes 1 × 2 = 2 once playback runs.
    /// </summary>
    public void ToggleSpeed(bool isAccel)
    {
        _currentAccel = isAccel ? _accelFactor : 1;
        if (this.enabled)
        {
            _gameboardAnimManager.speedFactor = _playSpeed * _currentAccel;
        }
    }

    #endregion

    #region Private API

    /// <summary>
    /// Builds both players' info from the start state, resets both scores and stars to zero, and
    /// initialises the score and bet widgets. It also sets the last step index and clears the
    /// playback flags, so it must run before any step is rebuilt or played.
    /// </summary>
    private void ApplyData()
    {
        _players = new List<PlayerInfoDto>(2){new PlayerInfoDto(),new PlayerInfoDto()};

        _players[0].name = _gameDataDto.startState.player1Name;
        _players[0].color = _gameDataDto.startState.player1Color;
        _players[0].level = _gameDataDto.startState.player1EloLevel;
        _players[0].picture = _gameDataDto.startState.player1Picture;
        _players[0].publicId = _gameDataDto.startState.player1PublicId;

        _players[1].name = _gameDataDto.startState.player2Name;
        _players[1].color = _gameDataDto.startState.player2Color;
        _players[1].level = _gameDataDto.startState.player2EloLevel;
        _players[1].picture = _gameDataDto.startState.player2Picture;
        _players[1].publicId = _gameDataDto.startState.player2PublicId;

        _playersScore = new List<PlayerScoreDto>(2){new PlayerScoreDto(),new PlayerScoreDto()};

        for (int i = 0;i<2;++i)
        {
            _playersScore[i].score = 0;
            _playersScore[i].star = 0;
        }

        var gameInfo = new GameInfo();
        gameInfo.type = GameTypeDto.BET_AND_WIN;
        gameInfo.player1 = _players[0];
        gameInfo.player2 = _players[1];
        gameInfo.playerIndex = _gameDataDto.startState.playerIndex;
        gameInfo.totalPoints = _gameDataDto.startState.totalPoints;

        _playerScoreBuilder.Init(_playersScore[0], _players[0], gameInfo, false);
        _opponentScoreBuilder.Init(_playersScore[1], _players[1], gameInfo, false);

        _betBuilder.SetGain(_gameDataDto.startState.gain);

        // Last valid step index; for example, 12 recorded steps give a _maxStep of 11.
        _maxStep = _gameDataDto.steps.Count - 1;
        _playCurrentStep = false;

        _fakingDragAndDrop = _playing = false;
    }

    /// <summary>
    /// Removes one matching letter, the one nearest the end of the rack, so a duplicate letter is
    /// removed only once per call; if no letter matches, the rack is left unchanged and a warning
    /// is logged.
    /// </summary>
    private static void RemoveFromRack(string c, List<CharacterDto> rack)
    {
        for (int i = rack.Count - 1; i >= 0; i--)
        {
            if (rack[i].value.Equals(c)) //string.Equals(char, char) is not supported in Mono
            {
                rack.RemoveAt(i);
                return;
            }
        }
        
        Debug.LogWarningFormat("Cannot find letter {0} in rack", c);
    }

    /// <summary>
    /// Gives the first letter found from the end of the list that sits at the same x and y and is
    /// not already owned by the active player to that player; if none matches, only a warning is
    /// logged.
    /// </summary>
    private static void ChangeBoardOwner(LetterDto ld, int activePlayer, List<BoardLetterDto> boardLetters)
    {
        for (int i = boardLetters.Count - 1; i >= 0; i--)
        {
            BoardLetterDto bd = boardLetters[i];
            if (bd.owner != activePlayer && bd.x == ld.x && bd.y == ld.y)
            {
                bd.owner = activePlayer;
                return;
            }
        }
        
        Debug.LogWarningFormat("Cannot find letter {0} {1} {2} in board", ld.character, ld.x, ld.y);
    }

    /// <summary>
    /// Rebuilds the board and rack as they stand before the given step by applying steps 0 to
    /// step-1 to the start state, then initialises the board and rack builders with the result.
    /// With step 0 nothing is applied, so the board is empty and the rack and active player come
    /// from the start state. The score widgets end with the values of the last applied step.
    /// </summary>
    private void InitForStep(int step)
    {
        // Works on a copy, so the replay's start rack is not changed by removals and additions.
        var rack = new List<CharacterDto>(_gameDataDto.startState.rack);
        var boardDto = new List<BoardLetterDto>();
        var activePlayerIndex = _gameDataDto.startState.activePlayerIndex;

        for (int s = 0; s < step; ++s)
        {
            var gameStepDto = _gameDataDto.steps[s];

            var delta = gameStepDto.delta;
            var newState = gameStepDto.newState;

            _playersScore[0].score = newState.player1.score;
            _playerScoreBuilder.SetScore(_playersScore[0].score);
            _playersScore[0].star = newState.player1.star;
            _playerScoreBuilder.SetStar(_playersScore[0].star);

            _playersScore[1].score = newState.player2.score;
            _opponentScoreBuilder.SetScore(_playersScore[1].score);
            _playersScore[1].star = newState.player2.star;
            _opponentScoreBuilder.SetStar(_playersScore[1].star);

            var pendingLetters = delta.pendingLetters;
            for (int i = pendingLetters != null ? pendingLetters.Count : 0,j = 0; j < i; ++j)
            {
                LetterDto ld = pendingLetters[j];                
                RemoveFromRack(ld.character, rack);

                var boardLetter = new BoardLetterDto();
                boardLetter.character = ld.character;
                boardLetter.x = ld.x;
                boardLetter.y = ld.y;
                // Letters placed during a step belong to the player who was active in that step,
                // not to the player who becomes active after it.
                boardLetter.owner = activePlayerIndex;
                boardDto.Add(boardLetter);
            }

            var stolenLetters = delta.stolenLetters;
            for (int i = stolenLetters!=null ? stolenLetters.Count : 0,j = 0;j < i; ++j)
            {
                ChangeBoardOwner(stolenLetters[j], activePlayerIndex, boardDto);
            }

            var events = delta.events;
            int eventCount = events != null ? events.Count : 0;

            // New letters are added only after the events are processed, so that a rack reset can
            // first empty the rack and substitute its own letters.
            var newRack = delta.newLetters;

            for(int j = 0;j<eventCount;++j)
            {
                if (events[j] is BoardResetedDto)
                {
                    boardDto.Clear();
                }
                else if (events[j] is RackResetedDto)
                {
                    rack.Clear();
                    // A rack reset replaces the step's new letters with the reset rack; if several
                    // resets occur in one step, the last one wins.
                    newRack = (events[j] as RackResetedDto).rack;
                }
            }

            for(int i = (newRack!=null ? newRack.Count : 0), j = 0; j < i; ++j)
            {
                rack.Add(newRack[j]);
            }

            // The player who becomes active after this step owns the letters placed in the next
            // step.
            activePlayerIndex = newState.activePlayer;
        }

        _boardLettersBuilder.Init(boardDto, _players, null);
        _rackLettersBuilder.Init(rack, null, _players, activePlayerIndex, null);
    }

    private void Play()
    {
        _playCurrentStep = true;
    }

	#endregion

	#region MonoBehaviour Callbacks
    /// <summary>
    /// Entry point for playback: stores the replay, prepares players and scores, rebuilds the state
    /// before the given step, and arms Update. Because _initStepNeeded is still true on the first
    /// armed Update, the state is rebuilt once more there before the step is animated.
    /// </summary>
    public void InitForStep(GameReplayResponseDto gameDto, int step)
    {
        this._gameDataDto = gameDto;
        this._currentStep = step;

        ApplyData();
        InitForStep(_currentStep);
        Play();
    }

	/// <summary>
	/// Runs one stage of playback per frame while armed and idle. A step with letters goes through
	/// setup, one drag round per letter, and then the board and score phase. For example, a step
	/// with three pending letters takes one frame to fill the queue and three drag rounds, and only
	/// then applies the board and score changes.
	/// </summary>
	void Update ()
	{
        if (_playCurrentStep && !_playing)
        {
            if (_initStepNeeded)
            {
                InitForStep(_currentStep);
                _initStepNeeded = false;
            }
            else if (_currentStep <= _maxStep)
            {
                //Previous player
                int activePlayerIndex = _gameDataDto.startState.activePlayerIndex;
                if (_currentStep > 0)
                {
                    // The player who made this step is the one left active by the previous step;
                    // for example, step 3 reads steps[2].newState.activePlayer.
                    activePlayerIndex = _gameDataDto.steps[_currentStep - 1].newState.activePlayer;
                }

                //See if we're just faking a drag and drop to the board
                GameReplayStepResponseDto step = _gameDataDto.steps[_currentStep];
                // Passes, timeouts and other steps with no pending letters skip the drag phase and
                // go straight to the board update.
                if (step.delta == null || step.delta.pendingLetters == null || step.delta.pendingLetters.Count == 0)
                {
                    _fakingDragAndDrop = true;
                }

                if (!_fakingDragAndDrop || _fakingDragAndDropLetters.Count > 0)
                {
                    if (_fakingDragAndDrop == false)
                    {
                        //Add all letters to animate
                        _fakingDragAndDropLetters.AddRange(step.delta.pendingLetters);
                        _fakingDragAndDrop = true;
                    }
                    else
                    {
                        //Animate
                        FakeDragAndDrop(step, _fakingDragAndDropLetters, activePlayerIndex);
                        _playing = true;

                        // The callback only clears _playing, so the next Update either drags the
                        // next queued letter or, when the queue is empty, moves on to the board
                        // phase.
                        _gameboardAnimManager.LaunchAnim(delegate { _playing = false; }, 0f);
                    }
                }
                else
                {
                    UpdateBoard(step, activePlayerIndex);
                    UpdateBoardEvents(step, activePlayerIndex);

                    // The board and board event animations are separated from the score animation,
                    // and the rack is updated only after the scores.
                    _gameboardAnimManager.AddTemporization();
                    UpdateScore(step);

                    // A rack reset replaces the normal rack change for this step.
                    if (!UpdateRackEvents(step))
                    {
                        UpdateRack(step);
                    }

                    _playing = true;

                    // Game events for this step and the step increment happen in this callback, so
                    // the next step does not start until this step's queued sequence has called
                    // back.
                    _gameboardAnimManager.LaunchAnim(delegate { UpdateGameEvents(_gameDataDto.steps[_currentStep]);

                    _currentStep++;

                    _fakingDragAndDrop = false;
                    _playing = false;
                    }, 0f);
                }
            }
            else
            {
                // Disarms playback, so a later Update does nothing until the replay is started
                // again.
                _playCurrentStep = false; 

                if (onEnded!=null)
                {
                    this.onEnded();
                }
            }
        }
	}
	#endregion

    #region Sub routines

    /// <summary>
    /// Computes the score and star changes of both players for this step against the stored totals,
    /// passes them to the score animation, and then stores the new totals. Star counts are signed
    /// according to who scored. For example, if a vortex is used with two star activations, the
    /// first player gains 5 points, and the opponent drops from 3 to 1 stars, then opponentModif
    /// becomes -2 and starModif becomes 2.
    /// </summary>
    void UpdateScore(GameReplayStepResponseDto step)
    {
        var currentScore = _playersScore[0]; //We use a local variable to improve performance
        var newPlayerScore = step.newState.player1;

        int vortexscoreModif = 0; //If we erased a star we need to remove it from our opponent's score!
        bool vortexUsed = false; //Used to know wheter or not we should take in vortexscoreModif
        if (step.delta != null && step.delta.events != null)
        {
            //The events are build in a FIFO
            var events = step.delta.events;
            for (int i = events.Count - 1; i >= 0; --i)
            {
                if (events[i] is StarActivatedDto)
                {
                    ++vortexscoreModif;
                }
                else if (events[i] is VortexActivatedDto)
                {
                    vortexUsed = true;
                }
            }

            // Star activations only count as vortex-removed stars when a vortex was activated in
            // the same step.
            if (!vortexUsed)
            {
                vortexscoreModif = 0;
            }
        }

        int scoreModif = newPlayerScore.score - currentScore.score;
        int starModif = 0;
        // When the first player's stars drop, their whole previous star count is taken as the
        // change, not just the difference.
        if (newPlayerScore.star < currentScore.star)
        {
            starModif += currentScore.star;
        }

        currentScore = _playersScore[1];
        newPlayerScore = step.newState.player2;
        
        int opponentScoreModif = newPlayerScore.score - currentScore.score;
        int opponentModif = 0;

        if (newPlayerScore.star < currentScore.star)
        {
            opponentModif += currentScore.star - newPlayerScore.star;
        }

        // When the opponent scored, the first player's lost stars are negated and the
        // vortex-removed stars count toward the opponent.
        if (opponentScoreModif > 0)
        {
            starModif = -starModif;
            opponentModif += vortexscoreModif;
        }

        // When the first player scored, the opponent's lost stars are negated and the
        // vortex-removed stars count toward the first player; if both players scored, both
        // branches apply in this order.
        if (scoreModif > 0)
        {
            opponentModif = -opponentModif;
            starModif += vortexscoreModif;
        }

        _gameboardAnimManager.PlayScoresAnim(
            step.newState.player1.score , scoreModif , starModif , 
            step.newState.player2.score , opponentScoreModif , opponentModif);

        _gameboardAnimManager.AddTemporization();

        // The totals are stored after the changes are computed, so the next step's differences are
        // taken against this step's values.
        _playersScore[0].score = step.newState.player1.score;
        _playersScore[0].star = step.newState.player1.star;
        _playersScore[1].score = step.newState.player2.score;
        _playersScore[1].star = step.newState.player2.star;
    }

    /// <summary>
    /// Takes the first letter from the queue, adds it to the rack display for the active player,
    /// and queues an animation dragging it to its board cell. A callback that flattens the rack
    /// runs first, then the drag, then a pause.
    /// </summary>
    void FakeDragAndDrop(GameReplayStepResponseDto step, List<LetterDto> pendingLetters , int activePlayer)
    {
        //Get the first letter and remove it
        var ld = pendingLetters[0];
        pendingLetters.RemoveAt(0);

        _rackLettersBuilder.RemovePendingLetter(ld);
        var letterState = _rackLettersBuilder.AddLetter(ld, activePlayer);

        //Find board letter container
        var boardLetterContainer = _boardLettersBuilder.GetContainer(ld.x, ld.y);
        var draggedLetterAnim = letterState.GetComponent<LetterAnim>();

        letterState.FakeDragTo(ld.x, ld.y);
        draggedLetterAnim.FakeDragAndDropToTarget(boardLetterContainer, _gameboardAnimManager.animContainer);

        var anim = new CallbackStackableAnimation();
        anim.callback = delegate { _rackLettersBuilder.Flattern(); };

        _gameboardAnimManager.AddAnim(anim, float.MinValue);
        _gameboardAnimManager.AddAnim(draggedLetterAnim, float.MinValue);
        _gameboardAnimManager.AddTemporization();
    }

    /// <summary>
    /// Queues this step's board changes for the active player. A pass, rack reset, board reset or
    /// timeout message shows the info popup with the player's picture, level and name, and returns
    /// without placing letters. Otherwise it places the pending letters, steals the taken ones, and
    /// animates each affected cell that now holds a letter.
    /// </summary>
    void UpdateBoard(GameReplayStepResponseDto step, int activePlayer)
    {
        //Wire popup?
        string popupKey = null;
        switch(step.newState.boardMessage)
        {
            case BoardMessageDto.BOARD_RESETED_3PASS:
            popupKey = _infoPopupTextPass3LocKey;
                break;
            case BoardMessageDto.RACK_RESET_2PASS:
            popupKey = _infoPopupTextPass2LocKey;
                break;
            case BoardMessageDto.NONE_1PASS:
            case BoardMessageDto.TURN_TIMEOVER:
            popupKey = _infoPopupTextPassLocKey;
                break;
        }
        
        if (!string.IsNullOrEmpty(popupKey))
        {
            // Player index 0 is shown with the player score widget's picture and index 1 with the
            // opponent widget's picture.
            if (activePlayer == 0)
            {
                _infoPopupImage.texture = _playerScoreBuilder.GetPlayerTexture();
            }
            else
            {
                _infoPopupImage.texture = _opponentScoreBuilder.GetPlayerTexture();
            }

            var player = _players[activePlayer];
            // An empty name hides the level badge and fills the localized text with an empty
            // string instead of a name.
            if (!string.IsNullOrEmpty(player.name))
            {
                _infoPopupLevel.gameObject.SetActive(true);
                _infoPopupLevel.Init(player.level);
                _infoPopupText.text = string.Format(Localization.Localize(popupKey), player.name);
            }
            else
            {
                _infoPopupLevel.gameObject.SetActive(false);
                _infoPopupText.text = string.Format(Localization.Localize(popupKey), string.Empty);
            }

            _infoPopupAnim.AddLaunchTrigger();
            _gameboardAnimManager.AddAnim(_infoPopupAnim, float.MinValue);
            return;
        }

        //Add to correct board builder
        var delta = step.delta;
        bool validWord = false;
        if (delta != null)
        {
            int pendingLetterCount = delta.pendingLetters != null ? delta.pendingLetters.Count : 0;
            int stolenLetterCount = delta.stolenLetters != null ? delta.stolenLetters.Count : 0;

            // The cells of both the pending and the stolen letters are gathered before the letters
            // are added, so that all of them can be animated together afterwards.
            var mergedArray = new ICellBuilder[pendingLetterCount + stolenLetterCount];

            int mergedArrayIndex = 0;

            for (int i = 0; i < pendingLetterCount; i++)
            {
                LetterDto ld = delta.pendingLetters[i];
                var cell = _boardLettersBuilder.GetContainer(ld.x, ld.y).gameObject.GetComponent<ICellBuilder>();
                GameboardController.InsertInArray(cell, mergedArray, mergedArrayIndex++);
            }

            for (int i = 0; i < stolenLetterCount; i++)
            {
                LetterDto ld = delta.stolenLetters[i];
                var cell = _boardLettersBuilder.GetContainer(ld.x, ld.y).gameObject.GetComponent<ICellBuilder>();
                GameboardController.InsertInArray(cell, mergedArray, mergedArrayIndex++);
            }

            _boardLettersBuilder.AddLettersForPlayer(delta.pendingLetters, activePlayer);
            _boardLettersBuilder.StealLettersForPlayer(delta.stolenLetters, activePlayer);
            
            foreach(ICellBuilder ld in mergedArray)
            {
                LetterBuilder lb = ld.gameObject.GetComponent<CellContainer>().containedLetterBuilder;
                if (lb != null)
                {
                    lb.AddAnimToManager(_gameboardAnimManager);
                    _gameboardAnimManager.PlayBonusScoreAnim(lb);
                    // Any affected cell that ends up holding a letter counts as a placed word and
                    // triggers the good-word sound after the board animations.
                    validWord = true;   
                }
            }
        }

        _gameboardAnimManager.AddTemporization();

        if (validWord)
        {
            var anim = new CallbackStackableAnimation();
            anim.callback = delegate { Svc<SvcSound>.Instance.OnPlayGoodWord(); };
            _gameboardAnimManager.AddAnim(anim, float.MinValue);
        }
    }

    /// <summary>
    /// Queues the star and vortex animations of this step. Activated stars are played in board
    /// order, row by row and then by column. If a vortex was activated, it queues a vortex sound
    /// and then a vortex animation on every cell that has one, delayed according to the cell's
    /// distance from the vortex.
    /// </summary>
    void UpdateBoardEvents(GameReplayStepResponseDto step, int activePlayer)
    {
        var delta = step.delta;
        if (delta != null)
        {
            if (delta.events != null)
            {
                LinkedList<StarActivatedDto> activedStars = new LinkedList<StarActivatedDto>();
                VortexActivatedDto vortex = null;
                foreach (var e in delta.events)
                {
                    if (e is StarActivatedDto)
                    {
                        var star = e as StarActivatedDto;
                        if (activedStars.Count == 0)
                        {
                            activedStars.AddFirst(star);
                        }
                        else
                        {
                            bool isFound = false;
                            var node = activedStars.First;
                            // Insertion sort by row-major index, with ties placed before the
                            // existing node; for example, on a board 9 wide the star at (2,1) has
                            // index 1 × 9 + 2 = 11.
                            int checkedIndex = star.y * _boardBuilder.width + star.x;
                            while (!isFound)
                            {
                                int index = node.Value.y * _boardBuilder.width + node.Value.x;
                                if (checkedIndex <= index)
                                {
                                    isFound = true;
                                    activedStars.AddBefore(node, star);
                                }
                                else
                                {
                                    node = node.Next;
                                    if (node == null)
                                    {
                                        isFound = true;
                                        activedStars.AddLast(star);
                                    }
                                }
                            }
                        }
                    }
                    else if (e is VortexActivatedDto)
                    {
                        // Only the last vortex event of the step is kept.
                        vortex = e as VortexActivatedDto;
                    }
                }

                //Don't forget to update score for all activated stars

                while (activedStars.Count > 0)
                {
                    // Compares the step's player with the replay viewer's index from the start
                    // state, so the star animation flies toward the matching score widget.
                    bool isPlayer = activePlayer == _gameDataDto.startState.playerIndex;

                    var star = activedStars.First;
                    activedStars.RemoveFirst();
                    var obj = _boardBuilder.GetCell(star.Value.x, star.Value.y).gameObject;
                    var star2 = obj.GetComponent<CellContainer>().containedLetterBuilder;

                    // Passes the star's row as a fraction of the board height; for example, on a
                    // board 9 high, row 4 gives 4 / 8 = 0.5.
                    _gameboardAnimManager.PlayBonusStarAnim(star2, star.Value.y / (_boardBuilder.height - 1f) , isPlayer);

                    if (isPlayer)
                    {
                        _gameboardAnimManager.PlayPlayerStarAnim();
                    }
                    else
                    {
                        _gameboardAnimManager.PlayOpponentStarAnim();
                    }
                }

                if (vortex != null)
                {
                    _gameboardAnimManager.AddTemporization();
                    
                    var anim = new CallbackStackableAnimation();
                    anim.callback = delegate { Svc<SvcSound>.Instance.OnVortex(); };
                    _gameboardAnimManager.AddAnim(anim, float.MinValue);

                    for (int i = _boardBuilder.width - 1; i >= 0; --i)
                    {
                        for (int j = _boardBuilder.height - 1; j >= 0; --j)
                        {
                            var cAnim = _boardBuilder.GetCell(i, j).gameObject.GetComponent<CellAnim>();
                            if (cAnim != null)
                            {
                                int deltaX = i - vortex.x;
                                int deltaY = j - vortex.y;
                                bool cannotSwitchVerticalWay = (deltaY <= 0);
                                bool cannotSwitchHorizontalWay = (deltaX <= 0);
                                // The delay is the whole part of the distance to the vortex; for
                                // example, the cell (3,4) with a vortex at (0,0) gets a delay of
                                // floor(√(9+16)) = 5.
                                int delayToAnimate = Mathf.FloorToInt(Mathf.Sqrt(deltaY * deltaY + deltaX * deltaX));
                                cAnim.AddVortex(cannotSwitchVerticalWay, cannotSwitchHorizontalWay, delayToAnimate);
                                _gameboardAnimManager.AddAnim(cAnim, float.MinValue);
                            }
                        }
                    }
                }
            }

            _gameboardAnimManager.AddTemporization();
        }
    }

    /// <summary>
    /// Handles the first rack reset event of the step. It detaches the current rack letters without
    /// destroying them and plays their reset animation. It then adds the reset rack as pending
    /// letters for the next active player, and queues a callback that destroys the old letter
    /// objects between two pauses. It returns true so that UpdateRack is skipped. On the last step,
    /// or without a delta, it returns false without queuing anything.
    /// </summary>
    private bool UpdateRackEvents(GameReplayStepResponseDto step)
    {
        var delta = step.delta;
        if (!_isFinished && delta != null)
        {
            if (delta.events != null)
            {
                foreach (var e in delta.events)
                {
                    if (e is RackResetedDto)
                    {
                        var rr = e as RackResetedDto;
                        LetterObject[] lettersInRack = _rackLettersBuilder.ResetWithoutDestroy();
                        for (int i = lettersInRack.Length - 1; i >= 0; i--)
                        {
                            LetterObject lo = lettersInRack[i];
                            if (lo != null)
                            {
                                LetterAnim la = lo.letterAnim;
                                la.RackReseted();
                                _gameboardAnimManager.AddAnim(la, float.MinValue);
                            }
                        }

                        _rackLettersBuilder.AddPendingLetters(rr.rack, _gameDataDto.steps[_currentStep].newState.activePlayer, _gameboardAnimManager , 4);

                        var anim = new CallbackStackableAnimation();
                        anim.callback = delegate
                                        {
                                            for (int i = lettersInRack.Length - 1; i >= 0; i--)
                                            {
                                                LetterObject lo = lettersInRack[i];
                                                if (lo != null)
                                                {
                                                    // The old letters are destroyed only once the reset
                                                    // animations queued before this callback have run.
                                                    UnityEngine.Object.Destroy(lo.gameObject);
                                                }
                                            }

                                        };

                        _gameboardAnimManager.AddTemporization();
                        _gameboardAnimManager.AddAnim(anim, float.MinValue);
                        _gameboardAnimManager.AddTemporization();
                        return true;
                    }
                }
            }

            _gameboardAnimManager.AddTemporization();
        }

        return false;
    }

    /// <summary>
    /// Hands the rack to the player who is active after this step, together with the step's new
    /// letters or null if the step has no delta; nothing changes on the last step.
    /// </summary>
    private void UpdateRack(GameReplayStepResponseDto step)
    {
        var delta = step.delta;
        if (!_isFinished)
        {
            _rackLettersBuilder.ChangeRackOwner(_gameDataDto.steps[_currentStep].newState.activePlayer,
                                                delta != null ? delta.newLetters : null, _gameboardAnimManager);
        }
    }

    /// <summary>
    /// Runs in the completion callback after the step's animations; a board reset event clears the
    /// board builder only at this point, so the reset comes after the step's board animations.
    /// </summary>
    private void UpdateGameEvents(GameReplayStepResponseDto step)
    {
        var delta = step.delta;
        if (delta != null)
        {
            if (delta.events != null)
            {
                foreach (var e in delta.events)
                {
                    if (e is GameFinishedDto)
                    {
                    }
                    else if (e is BoardResetedDto)
                    {
                        _boardLettersBuilder.Reset();
                    }
                }
            }

            _gameboardAnimManager.AddTemporization();
        }
    }

	#endregion
}

/*
 * Drives a Unity game board screen for a two-player word game. On load it draws the previous state
 * from the shared game context. Whenever new data is flagged, it queues animations into the
 * animation manager and plays them with input groups disabled: a faked drag of the letters just
 * played, board cells, star and vortex events, scores and the rack. When the animations end, it
 * applies game events, shows board messages and popups, and either continues play or moves to the
 * end-of-game screen. Player actions call network services whose success handlers push new data
 * into the game context and set the update flags again through UpdateNewState.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using commons.system;
using network;
using wordox.globals;
using wordox.game.util;
using wordox.utils;
using wordox.utils.extensions;
using wordox.model;
using wordox.model.dto;
using com.selrilio.core.utils;

public class GameboardController : AbstractGameboardController
{
	/// <summary>
	/// Spinner key shared by the show call in OnUseVideo and every hide call in the video reward
	/// flow, so each hide matches the same spinner.
	/// </summary>
	private const string REWARD_VIDEO_SPINNER = "RewardVideoSpinner";
	/// <summary>
	/// Popup key reused by the "video unavailable" and reward error popups, so each close call
	/// targets whichever of them is open.
	/// </summary>
	private const string POPUP_NO_VIDEO_ADS = "NoVideoAds";

	#region Serialized Memeber(s)
	[SerializeField]
	private ABoardBuilder _boardBuilder = null;
	[SerializeField]
	private BoardLettersBuilder _boardLettersBuilder = null;
	[SerializeField]
	private RackLettersBuilder _rackLettersBuilder = null;
	[SerializeField]
	private BetBuilder _betBuilder = null;
	[SerializeField]
	private PlayerScoreBuilder _playerScoreBuilder = null;
	[SerializeField]
	private OpponentScoreBuilder _opponentScoreBuilder = null;
	[SerializeField]
	private GameboardFooterManager _footerManager = null;
	[SerializeField]
	private GameboardView _view;
	[SerializeField]
	private GameboardAnimManager _gameboardAnimManager = null;
	/// <summary>
	/// Canvas groups that LaunchGameboardAnim makes non-interactive and non-raycast-blocking while
	/// an animation plays, and restores when it ends unless asked to keep them disabled.
	/// </summary>
	[SerializeField]
	private CanvasGroup[] _groupToDisableDuringAnimation = null;
	#endregion

	#region Member(s)
	/// <summary>
	/// Last invalid word set by RefuseInvalidWord; ShowMessages passes it to the joker popups as
	/// the word to display.
	/// </summary>
	private string _tempLastWrongWord = null;
	/// <summary>
	/// Set by UpdateNewState; Update also sets it to true before its own check, so InitOldState
	/// runs on every processed update pass.
	/// </summary>
	private bool _renewGameboard = true;
	/// <summary>
	/// Flag polled by Update each frame. UpdateNewState sets it, and it is cleared only after the
	/// full board update animation has been launched.
	/// </summary>
	private bool _dataToUpdate = false;
	/// <summary>
	/// When false, the next update pass only replays the pending letters as a fake drag. The
	/// following pass then performs the board, score and rack update.
	/// </summary>
	private bool _dragAndDropFaked = false;
	/// <summary>
	/// Set after the local player plays or skips. ScreenshotOk consumes it once to show an
	/// interstitial and the first-word popup.
	/// </summary>
	private bool _showAds = false;

	// Last data initied data (anti twice optimization).
	private long _lastInitedId = -1L;
	private int _lastInitedVersion = -1;
	private int _lastInitedActivePlayer = -1;
	/// <summary>
	/// Only the runtime type of this play state is compared later, and a null here makes
	/// IsSameAsLastInitedGameData return false.
	/// </summary>
	private PlayStateDto _lastInitedPlayState = null;

	/// <summary>
	/// Set when the move deadline has passed and a reload starts, so CheckTiming does not trigger
	/// again every frame. UpdateNewState clears it.
	/// </summary>
	private bool _inCheckProcess = false;
	/// <summary>
	/// True from LaunchGameboardAnim until its end callback has run; while set, Update and
	/// CheckTiming do nothing.
	/// </summary>
	private bool _playingGameboardAnim = false;
	/// <summary>
	/// Set by UpdateGameEvents on a finished event and captured into later update callbacks as the
	/// finished flag.
	/// </summary>
	private bool _isGameFinished = false;
	/// <summary>
	/// Keeps ReloadGame to one LoadGame request at a time; both the load success handler and the
	/// error handler clear it.
	/// </summary>
	private bool _isReloading = false;

	/// <summary>
	/// Handle of the pending remote AI refresh coroutine, or null when none is scheduled.
	/// </summary>
	private Coroutine _waitUpadteIAGame = null;

	private static string ADS_VIDEO_FEEDBACK_POPUP_KEY = "VideoFeedbackKey";

	#region Cached Data(s)
	/// <summary>
	/// Read from the app context on every access, so data pushed there by service callbacks is seen
	/// at once by every method here.
	/// </summary>
	private GameDataWithReplayResponseDto _gameDataDto { get { return AppContext.instance.gameContext.gameDto; } }
	/// <summary>
	/// Reused by Update so that each rebuild does not allocate a new list.
	/// </summary>
	private readonly List<PlayerInfoDto> _players = new List<PlayerInfoDto>(2);
	#endregion
	#endregion

	#region MonoBehaviour implementation
	/// <summary>
	/// Draws the old state as soon as the screen loads, so the board is visible before OnReady
	/// requests the animated update.
	/// </summary>
	void Awake()
	{
		List<PlayerInfoDto> players = new List<PlayerInfoDto>(2) { _gameDataDto.info.player1, _gameDataDto.info.player2 };

		_betBuilder.Init(_gameDataDto.info.bet);
		InitOldState(_gameDataDto, players);
	}
	void Start()
	{
		// Cancels any letter drag when an interstitial closes; OnDestroy removes this handler
		// again.
		Svc<SvcInterstitialAds>.Instance.onIntertitialClosed += CancelActiveDragginLetters;
		Svc<SvcInterstitialAds>.Instance.Enable(_gameDataDto.info.type.ToGameType());

		// Force friendCode call
		RefreshPlayerFriendCode();

		// For a remote AI game waiting on the opponent, this schedules the delayed reload.
		ScheduleRefreshIfNecessary(_gameDataDto.info, _gameDataDto.newState);
	}
	void OnDestroy()
	{
		Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= CancelActiveDragginLetters;
		Svc<SvcInterstitialAds>.Instance.Disable();
		// Also removes the rewarded video listener in case OnUseVideo added it and availability
		// was never reported before the screen closed.
		Svc<SvcIncentiveAds>.Instance.OnVideoAvailable.RemoveListener(OnVideoAvailable);

		_stopUpdateIA();
	}

	/// <summary>
	/// Drags are cancelled on both pause and resume. On resume the refresh is rescheduled from
	/// lastPlayedTimestamp and the current time, so after a long pause the delay comes out
	/// negative, is clamped to zero, and a reload follows almost at once.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		CancelActiveDragginLetters();
		if (!pauseStatus)
		{
			// Restart Coroutine if pause was long
			ScheduleRefreshIfNecessary(this._gameDataDto.info, this._gameDataDto.newState);
		}
		else
		{
			_stopUpdateIA();
		}
	}
	#endregion

	/// <summary>
	/// Requests a renewed board with the faked drag of the last move, which is the path used for
	/// the first animated display.
	/// </summary>
	public void OnReady()
	{
		UpdateNewState(true, true);
	}

	#region Getters / Setters

	public bool showAds { get { return _showAds; } }

	#endregion

	#region Cached Data Seter

	/// <summary>
	/// Refreshes friends stats only for a friend-code game with no previous game id, at version 3
	/// or lower, when player1 is not yet a known friend.
	/// </summary>
	void RefreshPlayerFriendCode()
	{
		var magicGameDto = AppContext.instance.gameContext.gameDto.info;
		if (Svc<SvcPlayerFriendsStats>.Instance.GetFriend(magicGameDto.player1.publicId) == null && magicGameDto.type == GameTypeDto.FRIEND_CODE && magicGameDto.previousGameId == 0L && AppContext.instance.gameContext.gameDto.newState.version <= 3)
		{
			SvcPlayerFriendsStats.Refresh();
		}
	}

	void SaveLastInitedGameData(GameDataWithReplayResponseDto dto)
	{
		_lastInitedId = dto.info.id;
		_lastInitedVersion = dto.newState.version;
		_lastInitedActivePlayer = dto.newState.activePlayer;
		_lastInitedPlayState = dto.newState.playState;
	}

	/// <summary>
	/// All four recorded fields must match. Play states match by runtime type only, so two
	/// different PlayingStateDto instances count as the same.
	/// </summary>
	public bool IsSameAsLastInitedGameData(GameDataWithReplayResponseDto dto)
	{
		return _lastInitedId == dto.info.id
		&& _lastInitedVersion == dto.newState.version
		&& _lastInitedActivePlayer == dto.newState.activePlayer
		&& _lastInitedPlayState != null
		&& _lastInitedPlayState.GetType() == dto.newState.playState.GetType();
	}

	#endregion

	#region Gameboard Rendering
	/// <summary>
	/// Builds the rack, the board and both score panels from oldState, so the update animations can
	/// then move the display to newState. An existing WordManager on the board builder is reused.
	/// The local panel follows playerIndex: 0 means player1 is local and player2 is the opponent,
	/// any other value swaps them.
	/// </summary>
	void InitOldState(GameDataWithReplayResponseDto dto, List<PlayerInfoDto> players)
	{
		// Clear current letters
		LetterDragHandler.KillAllDraggingLetters();

		DeltaGameState delta = dto.delta;
		WordManager currentWord = (this._boardLettersBuilder.currentWord != null) ? this._boardLettersBuilder.currentWord : new WordManager(_rackLettersBuilder, _boardLettersBuilder, _boardBuilder);
		int oldActivePlayer = _gameDataDto.oldActivePlayer();

		// The delta's pending letters go to the rack of the player who made the last move; the
		// value is null when there is no delta.
		_rackLettersBuilder.Init(dto.oldState.rack, delta != null ? dto.delta.pendingLetters : null, players, oldActivePlayer, currentWord);
		_boardLettersBuilder.Init(dto.oldState.board, players, currentWord);
		int currentPolayerIndex = dto.info.playerIndex;

		PlayerInfoDto palyerDto = (currentPolayerIndex == 0) ? dto.info.player1 : dto.info.player2;
		PlayerScoreDto playerScoreDto = (currentPolayerIndex == 0) ? dto.oldState.player1 : dto.oldState.player2;
		_playerScoreBuilder.Init(playerScoreDto, palyerDto, dto.info, _gameDataDto.isLocal());

		palyerDto = (currentPolayerIndex == 1) ? dto.info.player1 : dto.info.player2;
		playerScoreDto = (currentPolayerIndex == 1) ? dto.oldState.player1 : dto.oldState.player2;
		// The opponent's total is shown for local games, remote AI games, or an opponent with an
		// empty name.
		bool displayOpponentScoreTotal = _gameDataDto.isLocal() || _gameDataDto.isRemoteAi() || String.IsNullOrEmpty(palyerDto.name);
		_opponentScoreBuilder.Init(playerScoreDto, palyerDto, dto.info, displayOpponentScoreTotal);

		// Records id, version, active player and play state type for IsSameAsLastInitedGameData.
		SaveLastInitedGameData(dto);
	}
	#endregion

	#region Update Gameboard and Process animation
	/// <summary>
	/// A flagged update is processed only while no animation is playing, in two passes. On the
	/// first pass, the old state is rebuilt and only the fake drag is queued, launched with delay 1
	/// and keepDisable so input stays blocked. _dataToUpdate stays true, so the next free frame
	/// rebuilds again, queues board, events, scores and rack, launches the main animation and
	/// clears the flag.
	/// </summary>
	void Update()
	{
		// Runs every frame, whether or not an update is pending.
		CheckTiming();

		if (_dataToUpdate && !_playingGameboardAnim)
		{
			_renewGameboard = true;
			if (_renewGameboard)
			{
				// Build and init
				_players.Clear();
				_players.Add(_gameDataDto.info.player1);
				_players.Add(_gameDataDto.info.player2);

				InitOldState(_gameDataDto, _players);

				_renewGameboard = false;
			}

			if (!_dragAndDropFaked)
			{
				// Fake Drag and drop
				FakeDragAndDrop();
				LaunchGameboardAnim(null, 1f, true);

				_dragAndDropFaked = true;
			}
			else
			{
				// Update board
				UpdateBoard();
				UpdateBoardEvents();
				UpdateScore();

				// A rack reset event animates the rack itself, so ChangeRackOwner is queued only
				// when there was none.
				if (!UpdateRackEvents())
				{
					UpdateRack();
				}

				// The data and finished flag handed to the end callback are fixed here when the
				// animation is launched, not read from the context when it ends.
				GameDataWithReplayResponseDto gameDataDto = _gameDataDto.clone();
				bool isGameFinished = _isGameFinished;
				LaunchGameboardAnim(delegate
				{
					OnGameboardAnimEnds(gameDataDto, isGameFinished);
				});
				_dataToUpdate = false;
			}
		}
	}

	/// <summary>
	/// Triggers a single reload when the new state has a positive move deadline that has passed on
	/// the synced clock. Example: deadline 1000, now 1005, remaining -5, so ReloadGame runs and
	/// _inCheckProcess blocks repeats until UpdateNewState clears it.
	/// </summary>
	void CheckTiming()
	{
		if (AppContext.instance.gameContext.gameDto != null)
		{
			long playMoveTimeLimit = AppContext.instance.gameContext.gameDto.newState.playMoveTimeLimitUtcUnixTimestamp;
			if (_inCheckProcess || _playingGameboardAnim || playMoveTimeLimit <= 0)
			{
				return;
			}
			long currentDatetime = DateTimeUtils.UnixUtcTimeFromDateTimeUtc(Svc<SvcTimeSync>.Instance.UtcNow);
			long remainingTimeInSeconds = playMoveTimeLimit - currentDatetime;
			if (remainingTimeInSeconds <= 0L)
			{
				_inCheckProcess = true;
				ReloadGame();
			}
		}
	}

	/// <summary>
	/// Disables the groups, then runs the queued animations after the delay. At the end it
	/// re-enables the groups unless keepDisable, runs the callback, and only then clears
	/// _playingGameboardAnim. Because the flag clears last, Update cannot start another update from
	/// inside the callback.
	/// </summary>
	void LaunchGameboardAnim(AnimManagerBehavior.OnAnimManagerEnd endCallback, float delay = 0.1f, bool keepDisable = false)
	{
		_playingGameboardAnim = true;
		foreach (CanvasGroup group in _groupToDisableDuringAnimation)
		{
			group.interactable = group.blocksRaycasts = false;
		}
		_gameboardAnimManager.LaunchAnim(delegate
		{
			foreach (CanvasGroup group in _groupToDisableDuringAnimation)
			{
				group.interactable = group.blocksRaycasts = !keepDisable;
			}
			if (endCallback != null)
			{
				endCallback();
			}
			_playingGameboardAnim = false;
		}, delay);
	}

	/// <summary>
	/// End of the main update animation. Events are applied first: coins, finish flag, board reset
	/// and reward popup. The finished flag passed in is the value captured at launch, so this call
	/// also checks isFinished() on the data. Finished games go through the board message to the end
	/// flow; others continue in ScreenshotOk.
	/// </summary>
	void OnGameboardAnimEnds(GameDataWithReplayResponseDto gameDataDto, bool isGameFinished)
	{
		UpdateGameEvents(gameDataDto.delta);
		if (isGameFinished || gameDataDto.isFinished())
		{
			ShowBoardMessage(delegate
			{
				AfterShowBoardMessage(gameDataDto);
			}, gameDataDto);
		}
		else
		{
			ScreenshotOk(gameDataDto);
		}
	}

	/// <summary>
	/// Canceled or rejected games are removed and the screen returns home. Otherwise the AI refresh
	/// stops. A resigned game ends without a screenshot, a game with info takes an end screenshot
	/// before ending, and anything else ends with the current context data.
	/// </summary>
	void AfterShowBoardMessage(GameDataWithReplayResponseDto gameDataDto)
	{
		if (gameDataDto != null && gameDataDto.newState != null)
		{
			if (gameDataDto.newState.state.value is CanceledState || gameDataDto.newState.state.value is RejectedState)
			{
				RemoveGameAndQuit();
				return;
			}
		}

		_stopUpdateIA();
		if (gameDataDto != null)
		{
			if (gameDataDto.newState != null && gameDataDto.newState.state.value is ResignedState)
			{
				ScreenshotEndOk(null, gameDataDto);
				return;
			}

			if (gameDataDto.info != null)
			{
				StartCoroutine(Screenshots.TakeGameboardEndScreenshot(gameDataDto.info.id, delegate(Texture2D tex)
				{
					ScreenshotEndOk(tex, gameDataDto);
				}));
				return;
			}
		}
		ScreenshotEndOk(null, _gameDataDto);
	}

	/// <summary>
	/// Messages are shown on every call. The popup and interstitial part runs only once after the
	/// local player plays or skips. The first-word popup also needs a first play that is not
	/// pass-and-play, and stats where won coins plus lost games total zero or less.
	/// </summary>
	void ScreenshotOk(GameDataWithReplayResponseDto gameDataDto)
	{
		ShowMessages(gameDataDto);

		if (!_showAds)
		{
			return;
		}

		if (UserPreferenceUtils.isMyFirstPlayWord() && gameDataDto.info.type != GameTypeDto.PASS_AND_PLAY)
		{
			UserPreferenceUtils.setDoneMyFirstPlayWord();

			// Show First Word Popup
			if (Svc<SvcPlayerStats>.Instance.data != null && Svc<SvcPlayerStats>.Instance.data.nbWonCoins + Svc<SvcPlayerStats>.Instance.data.nbLostGames <= 0)
			{
				Svc<SvcPopup>.Instance.ShowFirstWordPopup(() =>
					{
						Svc<SvcPopup>.Instance.CloseFirstWordPopup();
					});
			}
		}

		Svc<SvcInterstitialAds>.Instance.ShowWhenReady();
		_showAds = false;
	}

	/// <summary>
	/// Compares the level in the game data with the cached stats level. When it increased, stats
	/// are refreshed and the level up popup opens EndOfGame on close; otherwise EndOfGame opens
	/// directly.
	/// </summary>
	static void ScreenshotEndOk(Texture tex, GameDataWithReplayResponseDto gameDataDto)
	{
		if (gameDataDto != null
			&& Svc<SvcPlayerStats>.Instance.data != null
			&& gameDataDto.playerLevel > Svc<SvcPlayerStats>.Instance.data.level)
		{
			// Force refresh
			SvcPlayerStats.Refresh();

			// Show Level Up Popup
			Svc<SvcPopup>.Instance.ShowLevelUpPopup(() =>
				{
					Svc<SvcPopup>.Instance.CloseLevelUpPopup();
					WordoxAppRoot.root.switchToLevel("EndOfGame");
				}, gameDataDto.playerLevel);
		}
		else
		{
			WordoxAppRoot.root.switchToLevel("EndOfGame");
		}
	}
	#endregion

	#region Message Management
	/// <summary>
	/// After the board message is read, and only on the player's turn or in a local game while
	/// waiting for a joker or skip, one of three popups is chosen. The first-wrong-word popup
	/// appears when a dictionary display is needed and a free joker or any joker exists. The
	/// no-more-joker popup, with a video option, appears when the count is 0. Otherwise the
	/// wrong-word popup with a shop button appears. Example: 2 jokers and no dictionary needed
	/// gives the third.
	/// </summary>
	void ShowMessages(GameDataWithReplayResponseDto gameDataDto)
	{
		// Read before the callback, so the popup choice reflects the data passed in rather than
		// later context changes.
		bool isYourTurn = gameDataDto.isYourTurn();
		bool isLocal = gameDataDto.isLocal();
		PlayStateDto playState = gameDataDto.playState();

		ShowBoardMessage(delegate
		{
			if (isYourTurn || isLocal)
			{
				if (playState is WaitingForJokerOrSkipStateDto)
				{
					int avilJokerCount = (((playState as WaitingForJokerOrSkipStateDto).availJokerCount));

					if (gameDataDto.NeedDisplayDictionary())
					{
						if (gameDataDto.HasFreeJoker() || avilJokerCount > 0)
						{
							// Show Wrong Word Popup
							Svc<SvcPopup>.Instance.ShowFirstWrongWordUseJokers(OnAcceptToUseJoker, ColorUtil.GetPlayerColor(gameDataDto.me().color), gameDataDto.HasFreeJoker(), _tempLastWrongWord);
							return;
						}
					}

					if (avilJokerCount == 0)
					{
						Svc<SvcSpecialShop>.Instance.ShowNoMoreJokerPopup(OnAcceptToUseJoker, OnRefuseToUseJoker, ColorUtil.GetPlayerColor(gameDataDto.me().color), _tempLastWrongWord, delegate
						{
							OnUseVideo(gameDataDto);
						}, gameDataDto.jokerAdsAmount);
						return;
					}

					// Show Wrong Word Popup
					Svc<SvcPopup>.Instance.ShowWrongWordUseJokers(OnRefuseToUseJoker, delegate
					{
						// Show Specialshop
						WordoxAppRoot.root.switchToLevel("Shop");
					}, ColorUtil.GetPlayerColor(gameDataDto.me().color), _tempLastWrongWord, OnAcceptToUseJoker, false);

					return;
				}
			}
		}, gameDataDto);
	}

	#endregion

	#region Load and Play Game

	/// <summary>
	/// A requested fake drag forces a renewed board. Examples: (true, true) from OnReady fakes the
	/// drag then updates; (false, false) after a valid word goes straight to the board update.
	/// Clearing _inCheckProcess re-arms the deadline check.
	/// </summary>
	public void UpdateNewState(bool renewGameboard, bool showDragAndDrop)
	{
		this._renewGameboard = renewGameboard || showDragAndDrop;
		this._dragAndDropFaked = !showDragAndDrop;
		this._dataToUpdate = true;
		this._inCheckProcess = false;
	}

	/// <summary>
	/// Adds the pending letters to the rack of the player who moved, then sends each one to its
	/// target cell. The array returned by AddLetters is indexed in step with pendingLetters.
	/// </summary>
	void FakeDragAndDrop()
	{
		DeltaGameState delta = this._gameDataDto.delta;
		if (delta != null)
		{
			int oldActivePlayer = this._gameDataDto.oldActivePlayer();
			int pendingLettersSize = (delta.pendingLetters != null) ? delta.pendingLetters.Count : 0;
			if (pendingLettersSize > 0)
			{
				LetterState[] letterArray = this._rackLettersBuilder.AddLetters(delta.pendingLetters, oldActivePlayer);
				int index = 0;
				foreach (LetterDto letterDto in delta.pendingLetters)
				{
					LetterState letter = letterArray[index++];
					CellContainer container = _boardLettersBuilder.GetContainer(letterDto.x, letterDto.y);
					LetterAnim letterAnim = letter.GetComponent<LetterAnim>();
					letter.FakeDragTo(letterDto.x, letterDto.y);
					letterAnim.FakeDragAndDropToTarget(container, _gameboardAnimManager.animContainer);
					_gameboardAnimManager.AddAnim(letterAnim);
				}
			}
		}
	}

	/// <summary>
	/// Collects the cells of pending then stolen letters into an array kept sorted by
	/// InsertInArray, and applies the placements and steals. It then queues each filled cell's
	/// letter animation and bonus score animation in sorted order. When any cell held a letter, a
	/// good-word sound callback is queued after a temporization.
	/// </summary>
	void UpdateBoard()
	{
		DeltaGameState delta = this._gameDataDto.delta;
		bool perfectSound = false;
		if (delta != null)
		{
			int oldActivePlayer = this._gameDataDto.oldActivePlayer();
			int pendingLettersSize = (delta.pendingLetters != null) ? delta.pendingLetters.Count : 0;
			int stolenLettersSize = (delta.stolenLetters != null) ? delta.stolenLetters.Count : 0;
			// Sized to the exact count, so the running sortedIndex is always the next free slot
			// for InsertInArray.
			ICellBuilder[] sortedCellModif = new ICellBuilder[pendingLettersSize + stolenLettersSize];
			int sortedIndex = 0;

			for (int i = 0; i < pendingLettersSize; i++)
			{
				LetterDto letterDto = delta.pendingLetters[i];
				ICellBuilder cell = _boardLettersBuilder.GetContainer(letterDto.x, letterDto.y).gameObject.GetComponent<ICellBuilder>();
				InsertInArray(cell, sortedCellModif, sortedIndex++);
			}

			for (int i = 0; i < stolenLettersSize; i++)
			{
				LetterDto letterDto = delta.stolenLetters[i];
				ICellBuilder cell = _boardLettersBuilder.GetContainer(letterDto.x, letterDto.y).gameObject.GetComponent<ICellBuilder>();
				InsertInArray(cell, sortedCellModif, sortedIndex++);
			}

			_boardLettersBuilder.AddLettersForPlayer(delta.pendingLetters, oldActivePlayer);
			_boardLettersBuilder.StealLettersForPlayer(delta.stolenLetters, oldActivePlayer);

			foreach (ICellBuilder cellModif in sortedCellModif)
			{
				LetterBuilder letterBuilder = cellModif.gameObject.GetComponent<CellContainer>().containedLetterBuilder;
				if (letterBuilder != null)
				{
					letterBuilder.AddAnimToManager(_gameboardAnimManager);
					_gameboardAnimManager.PlayBonusScoreAnim(letterBuilder);
					perfectSound = true;
				}
			}
		}

		_gameboardAnimManager.AddTemporization();

		if (perfectSound)
		{
			_gameboardAnimManager.AddAnim(new CallbackStackableAnimation() { callback = () => { Svc<SvcSound>.Instance.OnPlayGoodWord(); } });
		}
	}

	/// <summary>
	/// One insertion sort step. It writes the cell at index size and swaps it left while it sorts
	/// before its neighbour: lower h first, then lower or equal w. Entries 0 to size-1 must already
	/// be sorted. Example: [(w2,h0),(w1,h1)] plus (w0,h1) gives [(2,0),(0,1),(1,1)].
	/// </summary>
	internal static void InsertInArray(ICellBuilder cell, ICellBuilder[] array, int size)
	{
		int i = size;
		array[i] = cell;

		while (i > 0)
		{
			ICellBuilder currentCell = array[i - 1];
			ICellBuilder nextCell = array[i];
			// True when the new cell sorts before the one on its left; equal coordinates also
			// swap.
			bool isUpRight = nextCell.h < currentCell.h || (nextCell.h == currentCell.h && nextCell.w <= currentCell.w);
			if (isUpRight)
			{
				array[i] = currentCell;
				array[i - 1] = nextCell;
				i--;
			}
			else
			{
				// Setting i to 0 ends the loop once the cell is in place.
				i = 0;
			}
		}
	}

	/// <summary>
	/// Hands the rack to the new active player with the delta's new letters; nothing happens for a
	/// finished game.
	/// </summary>
	void UpdateRack()
	{
		DeltaGameState delta = this._gameDataDto.delta;
		if (!_gameDataDto.isFinished())
		{
			_rackLettersBuilder.ChangeRackOwner(this._gameDataDto.newState.activePlayer, (delta != null) ? delta.newLetters : null, _gameboardAnimManager);
		}
	}

	/// <summary>
	/// Star events are inserted into a linked list ordered by offset y*width+x, with an equal
	/// offset going before the existing entry. Only the last vortex event is kept. Example with
	/// width 9: star (3,1) has offset 12 and star (8,0) has offset 8, so (8,0) animates first.
	/// </summary>
	void UpdateBoardEvents()
	{
		DeltaGameState delta = this._gameDataDto.delta;
		if (delta != null)
		{
			if (delta.events != null)
			{
				LinkedList<StarActivatedDto> starActivatedList = new LinkedList<StarActivatedDto>();
				VortexActivatedDto vortexActivated = null;
				//	Sort StarActivated list and detect VortexActivated event.
				foreach (GameEventDto gameEvent in delta.events)
				{
					if (gameEvent is StarActivatedDto)
					{
						StarActivatedDto starActivated = gameEvent as StarActivatedDto;
						if (starActivatedList.Count == 0)
						{
							starActivatedList.AddFirst(starActivated);
						}
						else
						{
							bool inserted = false;
							LinkedListNode<StarActivatedDto> current = starActivatedList.First;
							int starOffsetIndex = starActivated.y * _boardBuilder.width + starActivated.x;
							while (!inserted)
							{
								int currentOffsetIndex = current.Value.y * _boardBuilder.width + current.Value.x;
								if (starOffsetIndex <= currentOffsetIndex)
								{
									inserted = true;
									starActivatedList.AddBefore(current, starActivated);
								}
								else
								{
									current = current.Next;
									if (current == null)
									{
										inserted = true;
										starActivatedList.AddLast(starActivated);
									}
								}
							}
						}
					}
					else if (gameEvent is VortexActivatedDto)
					{
						vortexActivated = gameEvent as VortexActivatedDto;
					}
				}

				//	Render StarActivated according to list order.
				while (starActivatedList.Count > 0)
				{
					// The player who made the last move owns every star in this delta; a match
					// with playerIndex selects the player star animation.
					int currentPolayerIndex = _gameDataDto.oldActivePlayer();
					bool isLocalPlayerEvent = (currentPolayerIndex == _gameDataDto.info.playerIndex);

					LinkedListNode<StarActivatedDto> current = starActivatedList.First;
					starActivatedList.RemoveFirst();
					GameObject cellObject = _boardBuilder.GetCell(current.Value.x, current.Value.y).gameObject;
					LetterBuilder letterBuilder = cellObject.GetComponent<CellContainer>().containedLetterBuilder;
					// Row scaled to 0..1: y 0 gives 0 and the last row gives 1, e.g. height 9 and
					// y 4 give 0.5.
					float animY = current.Value.y / (_boardBuilder.height - 1f);
					_gameboardAnimManager.PlayBonusStarAnim(letterBuilder, animY, isLocalPlayerEvent);
					if (isLocalPlayerEvent)
					{
						_gameboardAnimManager.PlayPlayerStarAnim();
					}
					else
					{
						_gameboardAnimManager.PlayOpponentStarAnim();
					}
				}

				// After a sound callback, every cell with a CellAnim gets direction flags and the
				// floored distance to the vortex. Example: vortex (4,4), cell (7,0): dx 3, dy -4,
				// distance 5, first flag true, second false.
				if (vortexActivated != null)
				{
					_gameboardAnimManager.AddTemporization();
					_gameboardAnimManager.AddAnim(new CallbackStackableAnimation() { callback = () => { Svc<SvcSound>.Instance.OnVortex();} } );

					for (int i = _boardBuilder.width - 1; i >= 0; --i)
					{
						for (int j = _boardBuilder.height - 1; j >= 0; --j)
						{
							CellAnim cellAnim = _boardBuilder.GetCell(i, j).gameObject.GetComponent<CellAnim>();
							if (cellAnim != null)
							{
								int xDelta = i - vortexActivated.x;
								int yDelta = j - vortexActivated.y;
								cellAnim.AddVortex(yDelta <= 0, xDelta <= 0, Mathf.FloorToInt(Mathf.Sqrt((yDelta * yDelta) + (xDelta * xDelta))));
								_gameboardAnimManager.AddAnim(cellAnim);
							}
						}
					}
				}
			}

			// A temporization is queued whenever a delta exists, even without events.
			_gameboardAnimManager.AddTemporization();
		}
	}

	/// <summary>
	/// Only the first RackResetedDto is handled. The existing rack letters are detached and
	/// animated out in reverse order, the new rack is added for the new active player, and
	/// destruction of the old objects is queued. It returns true so Update skips UpdateRack.
	/// Without that event, an unfinished game with a delta gets a temporization and false.
	/// </summary>
	bool UpdateRackEvents()
	{
		DeltaGameState delta = this._gameDataDto.delta;
		if (!_gameDataDto.isFinished() && delta != null)
		{
			if (delta.events != null)
			{
				foreach (GameEventDto gameEvent in delta.events)
				{
					if (gameEvent is RackResetedDto)
					{
						RackResetedDto rackReseted = gameEvent as RackResetedDto;
						LetterObject[] lettersInRack = this._rackLettersBuilder.ResetWithoutDestroy();

						for (int i = lettersInRack.Length - 1; i >= 0; i--)
						{
							LetterObject letter = lettersInRack[i];
							if (letter != null)
							{
								LetterAnim letterAnim = letter.letterAnim;
								letterAnim.RackReseted();
								_gameboardAnimManager.AddAnim(letterAnim);
							}
						}

						_rackLettersBuilder.AddPendingLetters(rackReseted.rack, _gameDataDto.newState.activePlayer, _gameboardAnimManager, 4f);

						// Destruction runs from the animation queue, so the old letter objects
						// survive until their reset animation has played.
						var endAnimCallback = new CallbackStackableAnimation();
						endAnimCallback.callback = delegate
						{
							for (int i = lettersInRack.Length - 1; i >= 0; i--)
							{
								var letter = lettersInRack[i];
								if (letter != null)
								{
									Destroy(letter.gameObject);
								}
							}
						};
						_gameboardAnimManager.AddTemporization();
						_gameboardAnimManager.AddAnim(endAnimCallback);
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
	/// Runs when the update animation ends, so coin counts and popups change only after the board
	/// has finished animating.
	/// </summary>
	void UpdateGameEvents(DeltaGameState delta)
	{
		if (delta == null || delta.events == null)
		{
			return;
		}

		foreach (GameEventDto gameEvent in delta.events)
		{
			if (gameEvent is GainDto)
			{
				// The gain is cast to int and added to the local coin count without a refresh
				// call.
				Svc<SvcPlayerInventory>.Instance.coinsCount += (int)(gameEvent as GainDto).gain;
			}
			else if (gameEvent is GameFinishedDto)
			{
				_isGameFinished = true;
			}
			else if (gameEvent is BoardResetedDto)
			{
				// Clears the board letters through the builder, outside the animation queue.
				_boardLettersBuilder.Reset();
			}
			else if (gameEvent is GameRewardDto)
			{
				GameRewardDto gameReward = gameEvent as GameRewardDto;
				Svc<SvcPopup>.Instance.ShowFacebookGameRewardInvitation(gameReward.coins, gameReward.jokers);
			}
		}

		_gameboardAnimManager.AddTemporization();
	}

	/// <summary>
	/// Each side's gain is new score minus old score. Star activations count only when a vortex
	/// appears in the same delta. Then the side that gained points gets those stars added, and the
	/// other side's value is negated. Example: local gain 10, opponent star 3 to 0, 2 stars with a
	/// vortex: opponentStar 3 becomes -3, and playerStar becomes 2.
	/// </summary>
	void UpdateScore()
	{
		GameDataWithReplayResponseDto gameData = _gameDataDto;
		int currentPolayerIndex = gameData.info.playerIndex;
		PlayerScoreDto oldPlayer = (currentPolayerIndex == 0) ? gameData.oldState.player1 : gameData.oldState.player2;
		PlayerScoreDto newPlayer = (currentPolayerIndex == 0) ? gameData.newState.player1 : gameData.newState.player2;
		int starActivationCount = 0;
		bool vortexActivated = false;
		if (gameData.delta != null && gameData.delta.events != null)
		{
			List<GameEventDto> gameEvents = gameData.delta.events;
			// Counts backwards; order does not matter for the counts.
			for (int i = gameEvents.Count; i-- > 0;)
			{
				if (gameEvents[i] is StarActivatedDto)
				{
					starActivationCount++;
				}
				else if (gameEvents[i] is VortexActivatedDto)
				{
					vortexActivated = true;
				}
			}
			if (!vortexActivated)
			{
				starActivationCount = 0;
			}
		}
		int playerScore = newPlayer.score;
		int playerGain = (int)(newPlayer.score - oldPlayer.score);
		int playerStar = 0;
		if (newPlayer.star < oldPlayer.star)
		{
			playerStar += (int)oldPlayer.star;
		}

		oldPlayer = (currentPolayerIndex == 1) ? gameData.oldState.player1 : gameData.oldState.player2;
		newPlayer = (currentPolayerIndex == 1) ? gameData.newState.player1 : gameData.newState.player2;
		int opponentScore = newPlayer.score;
		int opponentGain = (int)(newPlayer.score - oldPlayer.score);
		int opponentStar = 0;
		if (newPlayer.star < oldPlayer.star)
		{
			opponentStar += (int)oldPlayer.star - (int)newPlayer.star;
		}

		if (opponentGain > 0)
		{
			playerStar = -playerStar;
			opponentStar += starActivationCount;
		}
		if (playerGain > 0)
		{
			opponentStar = -opponentStar;
			playerStar += starActivationCount;
		}

		_gameboardAnimManager.PlayScoresAnim(playerScore, playerGain, playerStar, opponentScore, opponentGain, opponentStar);
		_gameboardAnimManager.AddTemporization();
	}
	#endregion

	#region Player Interactions

	/// <summary>
	/// Used as the interstitial close handler, on pause and resume, before reloads and after
	/// shuffles.
	/// </summary>
	public void CancelActiveDragginLetters()
	{
		LetterDragHandler.CancelDraggingLetters();
	}

	#endregion

	#region End Game
	/// <summary>
	/// The tuple holds: handled, localization key builder or null, whether to append ".Me", and the
	/// name argument. When unhandled, it logs and calls messageReaded directly so the flow
	/// continues. When handled with a key, the view shows a popup with the text formatted with
	/// playerName. A null key means the handler already dealt with the message.
	/// </summary>
	void ShowBoardMessage(UnityAction messageReaded, GameDataWithReplayResponseDto gameDataDto)
	{
		commons.system.Tuple<bool, StringBuilder, bool, string> result = gameDataDto.isFinished() ? ShowBoardMessageGameFinished(messageReaded, gameDataDto) : ShowBoardMessageGameNotFinished(messageReaded, gameDataDto);
		var messageShown = result.Item1;
		var message = result.Item2;
		var mustAppendMe = result.Item3;
		var playerName = result.Item4;

		if (!messageShown)
		{
			Debug.LogWarning(String.Format("{0} not shown due to strange case or pass and play", gameDataDto.boardMessage()));
			if (messageReaded != null)
			{
				messageReaded();
			}
		}
		else if (message != null)
		{
			if (mustAppendMe)
			{
				message.Append(".Me");
			}
			// Example: TURN_TIMEOVER gives popup key "Gameboard_Message_TURN_TIMEOVER", from the
			// enum name.
			string messageKey = string.Format("Gameboard_Message{0}", string.Format("_{0}", gameDataDto.boardMessage()));
			_view.ShowPopupMessage(messageKey, LocaleUtils.Get(message.ToString(), playerName), messageReaded);
		}
	}

	/// <summary>
	/// The first three branches handle special cases directly and mark them handled. Anything else
	/// builds the key "Txt.Gameboard.Message." plus the enum name, and the switch sets the name,
	/// the ".Me" suffix and whether it counts as shown. Example: TURN_TIMEOVER on the opponent's
	/// turn gives that key plus ".Me" with the player's own name.
	/// </summary>
	commons.system.Tuple<bool, StringBuilder, bool, string> ShowBoardMessageGameNotFinished(UnityAction messageReaded, GameDataWithReplayResponseDto gameDataDto)
	{
		bool messageShown = false;
		StringBuilder message = null;
		bool mustAppendMe = false;
		string playerName = null;

		var isYourTurn = gameDataDto.isYourTurn();
		var isLocal = gameDataDto.isLocal();
		var isRemoteAi = gameDataDto.isRemoteAi();
		PlayerInfoDto me = gameDataDto.me();
		PlayerInfoDto opponent = gameDataDto.opponent();
		BoardMessageDto boardMessage = gameDataDto.boardMessage();

		if ((gameDataDto.newState == null || isYourTurn) && boardMessage == BoardMessageDto.INITIAL_PLAY)
		{
			messageShown = true;
			//Show popup only in the first games
			if (UserPreferenceUtils.getNbFirstWordPopupShowed() < Svc<SvcConfigManager>.Instance.LimForFirstWordPopup)
			{
				_view.ShowPopupInitialPlay();
				// The counter stops the popup once the configured limit is reached; the message
				// still counts as handled.
				UserPreferenceUtils.incrementNbFirstWordPopupShowed();
			}
		}
		else if ((boardMessage == BoardMessageDto.NONE_1PASS || boardMessage == BoardMessageDto.NONE || boardMessage == BoardMessageDto.INITIAL_PLAY) && !isYourTurn)
		{
			// append Skip Popup
			if (gameDataDto.info.bet.price > 0
				&& gameDataDto.newState != null
				&& (gameDataDto.newState.state.value is WaitingForOpponentState
				|| gameDataDto.newState.state.value is WaitingForAcceptanceState
				|| gameDataDto.newState.state.value is WaitingForInitialMoveState
			)
				&& gameDataDto.info.creationUnixTimestamp + Svc<SvcConfigManager>.Instance.CancelPopupDelay <= DateTimeUtils.UnixUtcTimeFromDateTimeUtc(Svc<SvcTimeSync>.Instance.UtcNow)
			)
			{
				// Reached when no special turn message applies and it is not the player's turn. A
				// bet game still waiting for opponent, acceptance or initial move, created at
				// least CancelPopupDelay seconds ago, gets a wait-or-cancel popup. Example:
				// created at 1000 with delay 3600, the popup appears from 4600 on.
				string POPUP_KEY = "Gameboard_AskDelayed";

				// Cancelling resigns the game with RemoveGameAndQuit as its callback; both buttons
				// close the popup and call messageReaded.
				Svc<SvcPopup>.Instance.ShowMultipleChoicePopup(POPUP_KEY,
					LocaleUtils.Get("Txt.PopupGameboard.Title.Message"),
					LocaleUtils.Get("Txt.Popup.Message.AskCancelGameDelayed", gameDataDto.info.bet.price),
					true,
					new commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityAction>(
						LocaleUtils.Get("Txt.Popup.Button.WaitCancelGameDelayed"),
						PopupMultipleController.ButtonType.FRONTWARD,
						() => { Svc<SvcPopup>.Instance.ClosePopup(POPUP_KEY, true); if (messageReaded != null) { messageReaded(); } }),
					new commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityAction>(
						LocaleUtils.Get("Txt.Popup.Button.ValidCancelGameDelayed"),
						PopupMultipleController.ButtonType.BACKWARD,
						() => { Svc<SvcPlayerGames>.Instance.ResignGame(gameDataDto.info.id, RemoveGameAndQuit, true); Svc<SvcPopup>.Instance.ClosePopup(POPUP_KEY, false); if (messageReaded != null) { messageReaded(); } })
				);
			}
			else
			{
				// No cancel offer applies, so the flow continues at once.
				if (messageReaded != null)
				{
					messageReaded();
				}
			}

			messageShown = true;
		}
		else if (boardMessage == BoardMessageDto.BOARD_RESETED_VORTEX && (isYourTurn || isLocal))
		{
			// On the player's turn or in a local game, the vortex reset shows its popup only up to
			// the configured limit, and no key message follows.
			messageShown = true;
			//Show popup only in the first games
			if (UserPreferenceUtils.getNbVortexFirstWordPopupShowed() < Svc<SvcConfigManager>.Instance.LimForVortexFirstWordPopup)
			{
				//Show popup after vortex
				_view.ShowPopupAfterVortex();
				UserPreferenceUtils.incrementNbVortexFirstWordPopupShowed();
			}
		}

		if (!messageShown)
		{
			// Key prefix; the enum name is appended and the switch may add a suffix.
			message = new StringBuilder("Txt.Gameboard.Message.");
			message.Append(boardMessage.ToString());
			switch (boardMessage)
			{
				case BoardMessageDto.BOARD_RESETED_VORTEX:
					// If isMustShowVortexPopup returns false, the result counts as not shown, so
					// ShowBoardMessage logs and continues through messageReaded.
					if (!isYourTurn || isLocal)
					{
						mustAppendMe = true;
						playerName = me.name;
					}
					else
					{
						playerName = opponent.name;
					}
					messageShown = UserPreferenceUtils.isMustShowVortexPopup();
					break;
				case BoardMessageDto.RACK_RESET_2PASS:
				case BoardMessageDto.BOARD_RESETED_3PASS:
					// Without the player's turn or a local game, this stays unhandled and the
					// caller logs and continues.
					if (isLocal || isYourTurn)
					{
						playerName = null;
						messageShown = true;
					}
					break;
				// Remote AI gets a ".RemoteAi" suffix and no name. A local game gets no message at
				// all and is still marked handled.
				case BoardMessageDto.NONE_1PASS:
					if (!isLocal && isYourTurn)
					{
						// append Opponent
						if (!isRemoteAi)
						{
							playerName = opponent.name;
							messageShown = true;
						}
						else
						{
							playerName = null;
							messageShown = true;
							message.Append(".RemoteAi");
						}
					}
					else if (isLocal)
					{
						// No message
						message = null;
						messageShown = true;
					}
					break;
				// The ".Me" variant with the player's own name is used when it is not the player's
				// turn; otherwise the opponent's name is used.
				case BoardMessageDto.TURN_TIMEOVER:
					if (!isYourTurn)
					{
						// append Me
						mustAppendMe = true;
						playerName = me.name;
					}
					else
					{
						// append Opponent
						playerName = opponent.name;
					}
					messageShown = true;
					break;
				case BoardMessageDto.NONE:
					// NONE continues the flow immediately without a popup.
					if (messageReaded != null)
					{
						messageReaded();
					}
					messageShown = true;
					message = null;
					break;
				default:
					// Unknown values are logged and the flow continues, so it never stalls on an
					// unknown board message.
					Debug.LogWarning(string.Format("unknown board message: {0}", boardMessage.ToString()));
					if (messageReaded != null)
					{
						messageReaded();
					}
					messageShown = true;
					message = null;
					break;
			}
		}

		return new commons.system.Tuple<bool, StringBuilder, bool, string>(messageShown, message, mustAppendMe, playerName);
	}

	void ShowRejectedPopup(UnityAction messageReaded, GameDataWithReplayResponseDto gameDataDto)
	{
		PlayerInfoDto opponent = gameDataDto.opponent();
		string title = LocaleUtils.Get("Txt.Popup.ConfirmSkip.Title");
		// An opponent with an empty name gets a generic error text instead of the named rejection
		// text.
		string message = String.IsNullOrEmpty(opponent.name) ? LocaleUtils.Get("Error_NET_ID1000") : LocaleUtils.Get("Txt.Popup.Message.GameRejected", opponent.name);
		Svc<SvcPopup>.Instance.ShowErrorMesagePopup("RejectedState", title, message,
			() =>
			{
				Svc<SvcPopup>.Instance.ClosePopup("RejectedState", true);
				if (messageReaded != null)
				{
					messageReaded();
				}
			});
	}

	void ShowResignedOrCancelPopup(UnityAction messageReaded, GameDataWithReplayResponseDto gameDataDto)
	{
		PlayerInfoDto opponent = gameDataDto.opponent();
		string title = LocaleUtils.Get("Txt.Popup.ConfirmSkip.Title");
		string message = LocaleUtils.Get("Txt.Popup.Message.GameCanceled", opponent.name);
		Svc<SvcPopup>.Instance.ShowErrorMesagePopup("CanceledState", title, message,
			() =>
			{
				// Closes immediately, then continues the flow.
				Svc<SvcPopup>.Instance.ClosePopupImmediatly("CanceledState", true);
				if (messageReaded != null)
				{
					messageReaded();
				}
			});
	}

	/// <summary>
	/// Only rejected, canceled or resigned states produce a popup. Any other finished state returns
	/// not shown, so ShowBoardMessage calls messageReaded at once.
	/// </summary>
	commons.system.Tuple<bool, StringBuilder, bool, string> ShowBoardMessageGameFinished(UnityAction messageReaded, GameDataWithReplayResponseDto gameDataDto)
	{
		bool messageShown = false;
		if (gameDataDto.newState != null
			&& gameDataDto.newState.state.value is RejectedState)
		{
			messageShown = true;
			ShowRejectedPopup(messageReaded, gameDataDto);
		}
		else if (gameDataDto.newState != null
			&& (gameDataDto.newState.state.value is CanceledState
				|| gameDataDto.newState.state.value is ResignedState))
		{
			messageShown = true;
			ShowResignedOrCancelPopup(messageReaded, gameDataDto);
		}

		return new commons.system.Tuple<bool, StringBuilder, bool, string>(messageShown, null, false, null);
	}

	protected void RemoveGameAndQuit()
	{
		Svc<SvcPlayerGames>.Instance.RemoveGame(AppContext.instance.gameContext.gameId);
		SvcPlayerInventory.Refresh();
		// Goes Home with a left-to-right transition, then clears the level history.
		WordoxAppRoot.root.switchToLevel("Home", new ViewConstants.TransitionDirectionOption(ViewTransitionDirection.LeftToRight));
		WordoxAppRoot.root.clearLevelHistory();
	}

	#endregion

	#region Game Button Action
	public void SkipTurn()
	{
		Debug.LogFormat("SkipTurn: available skip = {0}", _gameDataDto.info.amountSkipAvailable);
		// With zero or fewer skips left, skipping is refused and the player may close or resign;
		// otherwise a yes/no confirmation leads to _SkipTurn.
		if (_gameDataDto.info.amountSkipAvailable <= 0)
		{
			Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("PopupPlayOrResign",
			LocaleUtils.Get("Txt.Popup.ConfirmCantSkip.Title"),
			LocaleUtils.Get("Txt.Popup.ConfirmCantSkip.Message"),
			delegate
			{
				Svc<SvcPopup>.Instance.ClosePopup("PopupPlayOrResign", false);
			},
			LocaleUtils.Get("Txt.Popup.ConfirmCantSkip.Close"),
			delegate
			{
				Svc<SvcPopup>.Instance.ClosePopup("PopupPlayOrResign", true);
				_Resign();
			},
			LocaleUtils.Get("Txt.Popup.ConfirmCantSkip.Resign"));
		}
		else
		{
			Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("SkipConfirm",
						LocaleUtils.Get("Txt.Popup.ConfirmSkip.Title"),
						LocaleUtils.Get("Txt.Popup.ConfirmSkip.Message"),
						delegate
						{
							Svc<SvcPopup>.Instance.ClosePopup("SkipConfirm", true);
							_SkipTurn();
						},
						LocaleUtils.Get("Txt.Popup.Buttons.Yes"),
						delegate
						{
							Svc<SvcPopup>.Instance.ClosePopup("SkipConfirm", false);
						},
						LocaleUtils.Get("Txt.Popup.Buttons.No"));
		}
	}

	public void Shuffle()
	{
		// Also cancels any letter still being dragged, so nothing stays attached to the pointer
		// after the rack changes.
		_rackLettersBuilder.Shuffle(9);
		_view.PlayClickSound();
		CancelActiveDragginLetters();
		WordoxEvents.GameboardShuffle();
	}

	void _Resign()
	{
		Svc<SvcPlayerGames>.Instance.ResignGame(AppContext.instance.gameContext.gameDto.info.id, RemoveGameAndQuit, true);
	}

	void _SkipTurn()
	{
		GameDataWithReplayResponseDto gameDataDto = AppContext.instance.gameContext.gameDto;
		// The skip sends the game id and current version as strings, and its response goes through
		// the same success handler as PlayWord.
		Svc<SvcNetworkServices>.Instance.SkipWord(gameDataDto.info.id.ToString(), gameDataDto.newState.version.ToString(), onPlayServiceSuccess, onResponseError);
		WordoxEvents.PlaywordAcquEvent();
		_boardLettersBuilder.CancelCurrentLetters();
		// Arms the one-shot interstitial for the next ScreenshotOk.
		_showAds = true;
	}

	/// <summary>
	/// Offered when a joker was refused and no skips remain. Closing reopens the joker popups
	/// through ShowMessages, and the other button resigns.
	/// </summary>
	void _ShowJokerOrResign()
	{
		Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("PopupUseJokerOrResign",
		LocaleUtils.Get("Txt.Popup.UseJokerOrResign.Title"),
		LocaleUtils.Get("Txt.Popup.UseJokerOrResign.Message"),
		delegate
		{
			Svc<SvcPopup>.Instance.ClosePopup("PopupUseJokerOrResign", false);
			ShowMessages(AppContext.instance.gameContext.gameDto);
		},
		LocaleUtils.Get("Txt.Popup.UseJokerOrResign.Close"),
		delegate
		{
			Svc<SvcPopup>.Instance.ClosePopup("PopupUseJokerOrResign", true);
			_Resign();
		},
		LocaleUtils.Get("Txt.Popup.UseJokerOrResign.Resign"));
	}

	public void PlayWord()
	{
		WordoxEvents.GameboardPlay();
		// An invalid code found on the client stops the request: InvalidWordDetected runs with
		// stateChanged false and nothing is sent.
		string invalidWordCode = _boardLettersBuilder.invalidWordCode;
		if (string.IsNullOrEmpty(invalidWordCode))
		{
			string wordData = _boardLettersBuilder.wordData;
			GameDataWithReplayResponseDto gameDataDto = AppContext.instance.gameContext.gameDto;
			Svc<SvcParse>.Instance.PlayWord();
			Svc<SvcNetworkServices>.Instance.PlayWord(gameDataDto.info.id.ToString(), gameDataDto.newState.version.ToString(), wordData, onPlayServiceSuccess, onResponseError);
			WordoxEvents.PlaywordAcquEvent();
			_showAds = true;
		}
		else
		{
			InvalidWordDetected(invalidWordCode, null, false);
		}
	}

	public void UseJoker(bool popupFeedback = false)
	{
		GameDataWithReplayResponseDto gameDataDto = AppContext.instance.gameContext.gameDto;
		// popupFeedback is carried into the success handler, which shows a confirmation popup only
		// when it is true.
		Svc<SvcNetworkServices>.Instance.UseJoker(gameDataDto.info.id.ToString(), gameDataDto.newState.version.ToString(), delegate(DefaultResponseDto response)
		{
			onUseJokerServiceSuccess(response, popupFeedback);
		}, onResponseError);
	}

	public void ReloadGame()
	{
		// Drags are cancelled on every call, while only the first call starts a LoadGame; later
		// calls return until a response clears _isReloading.
		CancelActiveDragginLetters();
		if (_isReloading)
		{
			return;
		}
		_isReloading = true;
		_boardLettersBuilder.currentWord.CancelWord();
		GameDataWithReplayResponseDto gameDataDto = AppContext.instance.gameContext.gameDto;
		Svc<SvcNetworkServices>.Instance.LoadGame(AppContext.instance.localPlayerId, gameDataDto.info.id, onLoadServiceSuccess, onResponseError);
	}

	#endregion

	#region WebService Results

	public void onResponseError(ErrorResponseDto errRespDto)
	{
		// A destroyed Unity object compares equal to null, so a late response after the screen
		// closed does nothing.
		if (this == null)
		{
			return;
		}
		// Captured before the reset. A code starting with "GA" triggers one reload, unless the
		// failing request was itself a reload, which stops a reload loop.
		bool isReloading = _isReloading;
		_isReloading = false;
		if (errRespDto != null)
		{
			string code = errRespDto.code;
			if (code.StartsWith("GA") && !isReloading)
			{
				_view.onResponseError(errRespDto);
				ReloadGame();
				return;
			}
		}
		_view.onResponseError(errRespDto);
	}

	void onPlayServiceSuccess(PlayWord2ResponseDto resp)
	{
		PlayServiceSuccess(resp);
	}

	void onLoadServiceSuccess(GameDataWithReplayResponseDto resp)
	{
		_isReloading = false;

		var currentNewState = AppContext.instance.gameContext.gameDto.newState;
		// Compared before PushNewData replaces the context data, so it reflects the change brought
		// by this response.
		bool turnHasChange = !(currentNewState.activePlayer == resp.newState.activePlayer);

		AppContext.instance.gameContext.PushNewData(resp);

		Svc<SvcPlayerGames>.Instance.UpdateGameData(resp);
		if (turnHasChange)
		{
			// A changed turn gives a full update. The drag is faked only when the player who made
			// the last move is not the local player.
			UpdateNewState(true, _gameDataDto.oldActivePlayer() != _gameDataDto.info.playerIndex);
		}
		else if (_gameDataDto.isFinished())
		{
			GameDataWithReplayResponseDto newGameDataDto = _gameDataDto.clone();
			ShowBoardMessage(delegate
			{
				AfterShowBoardMessage(newGameDataDto);
			}, newGameDataDto);
		}
	}

	void onUseJokerServiceSuccess(DefaultResponseDto resp, bool popupFeedback = false)
	{
		WordoxEvents.jokerUsedEvent();
		// The joker count and play state change locally, without reloading the game.
		Svc<SvcPlayerInventory>.Instance.jokerCount--;
		_gameDataDto.newState.playState = new PlayingStateDto();

		if (popupFeedback)
		{
			Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup(ADS_VIDEO_FEEDBACK_POPUP_KEY, LocaleUtils.Get("Txt.Popup.VideoReward.NoMoreJoker.UseJoker.Title"), LocaleUtils.Get("Txt.Popup.VideoReward.NoMoreJoker.UseJoker.Message"), () =>
			{
				Svc<SvcPopup>.Instance.ClosePopupImmediatly(ADS_VIDEO_FEEDBACK_POPUP_KEY);
			});
		}
	}

	override public void PlayServiceSuccess(PlayWord2ResponseDto resp)
	{
		// Stops when the context does not accept the pushed data; then neither the UI nor the game
		// services are updated.
		if (!AppContext.instance.gameContext.PushNewData(resp))
		{
			return;
		}

		if (resp.valid)
		{
			Svc<SvcAppRating>.Instance.Progress();

			// Block Insistence till active player changes
			Svc<SvcInsistButton>.Instance.BlockInsistForGame(_gameDataDto.info.id, true);

			_boardLettersBuilder.ValidCurrentLetters();
			// Updates without a faked drag, because the player's own letters are already on the
			// board.
			UpdateNewState(false, false);

			ScheduleRefreshIfNecessary(resp.info, resp.newState);
		}
		else
		{
			InvalidWordDetected(resp.invalidCode, resp.invalidWord, true);
		}

		// Runs for both valid and invalid words.
		Svc<SvcPlayServices>.Instance.GamePlayed(resp);
		Svc<SvcPlayerGames>.Instance.UpdateGameData(resp);
	}

	void _stopUpdateIA()
	{
		if (_waitUpadteIAGame != null)
		{
			StopCoroutine(_waitUpadteIAGame);
			_waitUpadteIAGame = null;
		}
	}

	/// <summary>
	/// Stops any earlier refresh first, so at most one is pending. The refresh time is lastPlayed
	/// plus the configured delay. Example: last move at 12:00:00, delay 30 s, now 12:00:10 gives a
	/// 20 s wait.
	/// </summary>
	void ScheduleRefreshIfNecessary(GameInfo gameInfo, NewGameState newGameState)
	{
		_stopUpdateIA();

		// si on est pas en remoteAI ou que c'est notre tour ou que la partie est finie, on ne fait rien
		if (gameInfo.type != GameTypeDto.REMOTE_AI || gameInfo.playerIndex == newGameState.activePlayer || newGameState.state.isFinished)
		{
			return;
		}

		int updateDelaySeconds = Svc<SvcConfigManager>.Instance.RemoteAiGamesRefreshDelayInSeconds;
		DateTime lastPlayedUtcDateTime = DateTimeUtils.DateTimeUtcFromUnixUtcTime(newGameState.lastPlayedTimestamp);
		DateTime refreshUtcDateTime = lastPlayedUtcDateTime.Add(TimeSpan.FromSeconds(updateDelaySeconds));
		double remainingSeconds = (refreshUtcDateTime - Svc<SvcTimeSync>.Instance.UtcNow).TotalSeconds;

		_waitUpadteIAGame = StartCoroutine(WaitAndUpdate(Convert.ToSingle(remainingSeconds)));
	}

	IEnumerator WaitAndUpdate(float delay)
	{
		// Negative delays, from a refresh time already past, are clamped to zero.
		if (delay < 0)
		{
			delay = 0;
		}

		yield return new WaitForSeconds(delay);
		ReloadGame();
		_waitUpadteIAGame = null;
	}

	#endregion
	/// <summary>
	/// With stateChanged and code "8", the word's letters are highlighted through
	/// RefuseInvalidWord. Other codes show a popup whose close cancels the letters and requests a
	/// full update, plus a 1.5 s animation ending in OnBadWordGameboardAnimEnds. With stateChanged
	/// false, closing only cancels the letters.
	/// </summary>
	override public void InvalidWordDetected(string code, string word, bool stateChanged)
	{
		string message = LocaleUtils.GetPlayWordError(code, word);
		if (stateChanged)
		{
			// popup error word not found
			if (code.Equals("8"))
			{
				_view.ShowPopupBadWord(message, null);
				RefuseInvalidWord(word, _boardLettersBuilder.currentWord);
			}
			else
			{
				_view.ShowPopupBadWord(message, OnInvalidWordMessageClosed);
				GameDataWithReplayResponseDto gameDataDto = _gameDataDto.clone();
				LaunchGameboardAnim(delegate
				{
					OnBadWordGameboardAnimEnds(gameDataDto);
				}, 1.5f);
			}
		}
		else
		{
			// popup error general
			_view.ShowPopupBadWord(message, OnNoChangeInvalidWordMessageClosed);
			GameDataWithReplayResponseDto gameDataDto = _gameDataDto.clone();
			LaunchGameboardAnim(delegate
			{
				OnBadWordGameboardAnimEnds(gameDataDto);
			}, 1.5f);
		}
	}
	/// <summary>
	/// Finds the invalid word on the board. For each dropped letter, every occurrence of it in the
	/// word gives a start: horizontally at w minus the index, then vertically at h minus the index.
	/// Example: "CAT" with a dropped 'A' at (5,3) tries (4,3) across, then (5,2) down. Search stops
	/// at the first match.
	/// </summary>
	public void RefuseInvalidWord(string invalidWord, WordManager wordManager)
	{
		_tempLastWrongWord = invalidWord;
		int invalidWordLenght = invalidWord.Length;
		List<LetterObject> letterList = new List<LetterObject>(invalidWordLenght);
		bool foundWord = false;
		for (int i = wordManager.droppedLettersCount, j = 0; !foundWord && j < i; ++j)
		{
			String firstCharWord = wordManager.GetLetterAt(j);
			int firstIndex = invalidWord.IndexOf(firstCharWord);
			while (!foundWord && firstIndex >= 0)
			{
				LetterState currentLetter = wordManager.GetLetterAt<LetterState>(j);
				if (currentLetter != null)
				{
					foundWord = TestWord(letterList, invalidWord, currentLetter.w - firstIndex, currentLetter.h, true);
					if (!foundWord)
					{
						foundWord = TestWord(letterList, invalidWord, currentLetter.w, currentLetter.h - firstIndex, false);
					}
				}
				if (!foundWord)
				{
					firstIndex = invalidWord.IndexOf(firstCharWord, firstIndex + 1);
				}
			}
		}

		Svc<SvcSound>.Instance.OnPlayWrongWord();

		// A match queues the bad-word animation on each letter in order and ends after a 0.1 s
		// delay. Without a match, the same end handler runs at once and a warning is logged.
		if (foundWord)
		{
			while (letterList.Count > 0)
			{
				int lastIndex = 0;
				LetterObject letterPart = letterList[lastIndex];
				letterList.RemoveAt(lastIndex);
				LetterAnim letterAnim = letterPart.letterAnim;
				letterAnim.AddToBadWord();
				_gameboardAnimManager.AddAnim(letterAnim);
			}
			GameDataWithReplayResponseDto gameDataDto = _gameDataDto.clone();
			LaunchGameboardAnim(delegate
			{
				OnBadWordGameboardAnimEnds(gameDataDto);
			}, 0.1f);
		}
		else
		{
			OnBadWordGameboardAnimEnds(_gameDataDto.clone());
			Debug.LogWarning(String.Format(" Cannot find invalid word : {0} in board", invalidWord));
		}
	}

	/// <summary>
	/// Closes the bad word popup, cancels the current letters, then shows the joker or skip popups
	/// for the given data.
	/// </summary>
	void OnBadWordGameboardAnimEnds(GameDataWithReplayResponseDto gameDataDto)
	{
		_view.HidePopupBadWord();
		OnNoChangeInvalidWordMessageClosed();
		ShowMessages(gameDataDto);
	}


	/// <summary>
	/// Returns null outside the board, for a missing container, or when the cell holds nothing that
	/// is a LetterObject.
	/// </summary>
	LetterBuilder GetLetterAt(int w, int h)
	{
		if (w >= _boardBuilder.width || h >= _boardBuilder.height || w < 0 || h < 0)
		{
			return null;
		}
		CellContainer container = _boardLettersBuilder.GetContainer(w, h);
		if(container == null)
		{
			return null;
		}
		LetterObject letter = container.letter as LetterObject;
		if (letter == null)
		{
			return null;
		}
		return letter.letterBuilder;
	}

	/// <summary>
	/// From (w,h), each board letter's first character must equal the next character of the word.
	/// The cells just before the start and just after the end must be empty, so a match inside a
	/// longer word is rejected. Matched letters are appended in order, and the list is cleared on
	/// failure. Example: "CAT" across at (4,3) needs (3,3) and (7,3) empty.
	/// </summary>
	bool TestWord(List<LetterObject> word, string wordToFind, int w, int h, bool isHorizontal)
	{
		int invalidWordLenght = wordToFind.Length;
		bool foundWord = true;
		LetterBuilder letterDataState;
		if (isHorizontal)
		{
			//test if it's the first letter
			letterDataState = GetLetterAt(w - 1, h);
		}
		else
		{
			// test if it's the first letter
			letterDataState = GetLetterAt(w, h - 1);
		}
		if (letterDataState != null)
		{
			return false;
		}
		for (int i = 0; foundWord && i < invalidWordLenght; i++)
		{
			letterDataState = GetLetterAt(w, h);
			if (letterDataState == null || wordToFind[i] != letterDataState.letter[0])
			{
				foundWord = false;
			}
			else
			{
				word.Add(letterDataState.GetComponent<LetterObject>());
			}
			if(isHorizontal)
			{
				w++;
			}
			else
			{
				h++;
			}
		}

		//test if it's the last letter
		letterDataState = GetLetterAt(w, h);

		if (!foundWord || letterDataState != null)
		{
			word.Clear();
			foundWord = false;
		}

		return foundWord;
	}

	/// <summary>
	/// Close handler for errors that changed state: cancels the letters, then requests a full
	/// update without the faked drag.
	/// </summary>
	public void OnInvalidWordMessageClosed()
	{
		OnNoChangeInvalidWordMessageClosed();
		UpdateNewState(true, false);
	}

	public void OnNoChangeInvalidWordMessageClosed()
	{
		// cancel throw or select one word
		//reset SelectionManager
		_boardLettersBuilder.CancelCurrentLetters();
	}

	public void OnRefuseToBuyJoker()
	{
		OnRefuseToUseJoker();
	}

	public void OnRefuseToUseJoker()
	{
		// Skips when any skip is left; otherwise the choice between another joker and resigning is
		// offered.
		if (_gameDataDto.info.amountSkipAvailable <= 0)
		{
			_ShowJokerOrResign();
		}
		else
		{
			_SkipTurn();
		}
	}

	public void OnAcceptToUseJoker()
	{
		UseJoker();
	}

	/// <summary>
	/// The listener is added before loading, so the availability callback cannot be missed. It is
	/// removed once availability is reported, or when the screen is destroyed.
	/// </summary>
	private void OnUseVideo(GameDataWithReplayResponseDto gameDataDto)
	{
		Svc<SvcIncentiveAds>.Instance.OnVideoAvailable.AddListener(OnVideoAvailable);
		// Shown here and hidden on each path of OnVideoAvailable.
		Svc<SvcSpinner>.Instance.showSpinner(REWARD_VIDEO_SPINNER, true, false);
		Svc<SvcIncentiveAds>.Instance.RewardedVideoLoad();
		// Tagging : view ads events
		WordoxEvents.showRewardedVideo("GiftPanel");
	}

	/// <summary>
	/// One-shot listener that removes itself first. When available, the ad is shown: success hides
	/// the spinner and requests the reward, and failure only hides it. When unavailable, a popup
	/// appears whose close calls UpdateNewState(false, false), which replays the board and reaches
	/// ShowMessages again.
	/// </summary>
	private void OnVideoAvailable(bool available)
	{
		Svc<SvcIncentiveAds>.Instance.OnVideoAvailable.RemoveListener(OnVideoAvailable);
		if (available)
		{
			Svc<SvcIncentiveAds>.Instance.ShowAd(delegate
			{
				Svc<SvcSpinner>.Instance.hideSpinner(REWARD_VIDEO_SPINNER, true, true);
				_RewardsUserVideo();
			}, delegate
			{
				Svc<SvcSpinner>.Instance.hideSpinner(REWARD_VIDEO_SPINNER, true, true);
			});

		}
		else
		{
			Svc<SvcSpinner>.Instance.hideSpinner(REWARD_VIDEO_SPINNER, true, true);
			// affiche popup video pas dispo
			Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup(POPUP_NO_VIDEO_ADS, Localization.instance.Get("Txt.Popup.Title.Confirmation"), Localization.instance.Get("Txt.Video.Unavailable"), delegate
			{
				Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_NO_VIDEO_ADS);
				UpdateNewState(false, false);
			});
		}
	}

	private void _RewardsUserVideo()
	{
		// More than zero jokers refreshes the inventory and uses a joker with a feedback popup.
		// Zero jokers, or a request error, shows an error popup whose close triggers a board
		// update. The incentive ads refresh runs after any successful response.
		Svc<SvcIncentiveAds>.Instance.GetRewardsPopupNoMore("wrong_word_jokers", delegate (RewardAdsResponseDto dto)
		{
			if (dto.jokersAmount > 0)
			{
				Svc<SvcSpinner>.Instance.hideSpinner(REWARD_VIDEO_SPINNER, true, true);
				// Tagging : complete ads events
				WordoxEvents.rewardVideo(dto.jokersAmount, "GiftPanel", "Jokers");
				SvcPlayerInventory.Refresh();
				UseJoker(true);
			}
			else
			{
				Svc<SvcSpinner>.Instance.hideSpinner(REWARD_VIDEO_SPINNER, true, true);
				// pop up message indisponibility of video reward
				Svc<SvcPopup>.Instance.ShowErrorMesagePopup(POPUP_NO_VIDEO_ADS, Localization.instance.Get("Txt.Popup.Title.GenericError"), Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.ContentError"), delegate
				{
					Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_NO_VIDEO_ADS);
					UpdateNewState(false, false);
				});
			}
			SvcIncentiveAds.Refresh();
		},
		delegate (ErrorResponseDto error)
		{
			// pop up message indisponibility of video due to server error
			Svc<SvcPopup>.Instance.ShowErrorMesagePopup(POPUP_NO_VIDEO_ADS, Localization.instance.Get("Txt.Popup.Title.GenericError"), Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.ContentError"), delegate
											{
												Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_NO_VIDEO_ADS);
												UpdateNewState(false, false);
											});
		});
	}

	public void Tag(string eventName)
	{
		//Tagging : InGame events
		//(the name of the current game mode among 'BetAndWin', 'WithFriends', 'Facebook', 'PassAndPlay')

		string gameMode = String.Empty;

		// Game types not listed here send an empty mode string.
		switch (AppContext.instance.gameContext.gameDto.info.type)
		{
			case GameTypeDto.BET_AND_WIN:
				gameMode = "BetAndWin";
				break;
			case GameTypeDto.FACEBOOK:
				gameMode = "Facebook";
				break;
			case GameTypeDto.FRIEND_CODE:
				gameMode = "WithFriends";
				break;
			case GameTypeDto.PASS_AND_PLAY:
				gameMode = "PassAndPlay";
				break;
		}

		WordoxEvents.InGameEvent(eventName, gameMode);
	}
}

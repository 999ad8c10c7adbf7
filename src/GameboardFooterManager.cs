/*
 * Drives the gameboard footer from the game data held in the global app context. Invalidate runs
 * on Start and whenever a letter builder places a letter. It toggles the chat panel, skip or
 * cancel, shuffle or validate, the turn panels and the opponent or remote-AI text. The new-game
 * and next-game buttons may show an interstitial ad first and continue in static callbacks once
 * the ad closes, or right away when no ad is shown.
 */
using System;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using com.selrilio.core.utils;
using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;

public class GameboardFooterManager : MonoBehaviour
{
	[SerializeField] private GameObject _chatPanel = null;
	[SerializeField] private GameObject _chatCounterPanel = null;

	[SerializeField] private GameObject _newPartyContainer = null;
	[SerializeField] private GameObject _nextPartyContainer = null;

	[SerializeField] private Text _chatCounterValue = null;
	
	[SerializeField] private GameObject _yourTurnPanel = null;
	[SerializeField] private GameObject _opponentTurnPanel;
	[SerializeField] private Animator _opponentTurnPanelAnimator = null;
	[SerializeField] private UGuiLocalize _localizeOpponent = null;
	[SerializeField] private UGuiLocalize _localizeNoOpponent = null;
	[SerializeField] private UGuiLocalize _localizeRemoteAi = null;
	[SerializeField] private UGuiLocalizeCountdown _localizeRemoteAiCountdown = null;

	[SerializeField] private Button _skipButton = null;
	[SerializeField] private Button _cancelButton = null;
	[SerializeField] private Button _shuffleButton = null;
	[SerializeField] private Button _validateButton = null;

	[SerializeField] private RackLettersBuilder _rack;
	[SerializeField] private BoardLettersBuilder _board;
	[SerializeField] private GameboardController _gameboardController;

	private int _chatCount;
	
	/// <summary>
	/// Zero hides the counter panel but still writes "0" into the text.
	/// </summary>
	public int ChatCount
	{
		get
		{
			return _chatCount;
		}
		set
		{
			_chatCounterPanel.SetActive(value > 0);
			_chatCounterValue.text = value.ToString();
			_chatCount = value;
		}
	}
	
	/// <summary>
	/// True shows cancel in place of skip; Initialize sets it from whether the rack reports free
	/// space.
	/// </summary>
	private bool CanCancel
	{
		set
		{
			_skipButton.gameObject.SetActive(!value);
			_cancelButton.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// True shows validate in place of shuffle.
	/// </summary>
	private bool CanSendWord
	{
		set
		{
			_shuffleButton.gameObject.SetActive(!value);
			_validateButton.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// When it is not the user's turn, the opponent panel is shown with its animator's "Visible"
	/// integer set to 2, and the next-game or new-game button is chosen.
	/// </summary>
	private bool IsYourTurn
	{
		set
		{
			if(value)
			{
				_opponentTurnPanel.SetActive(false);
				_yourTurnPanel.SetActive(true);
			}
			else
			{
				_opponentTurnPanel.SetActive(true);
				_yourTurnPanel.SetActive(false);
				_opponentTurnPanelAnimator.SetInteger("Visible", 2);
			}

			if(!value)
			{
				SetButtonsNewAndNextParty();
			}
		}
	}

	/// <summary>
	/// Only hides the next-game and new-game containers; false leaves them as they are. Initialize
	/// sets it after IsYourTurn, so a finished game hides buttons that IsYourTurn may just have
	/// shown.
	/// </summary>
	private bool IsFinished
	{
		set
		{
			if(value)
			{
				if(_nextPartyContainer.activeSelf)
				{
					_nextPartyContainer.SetActive(false);
				}

				if(_newPartyContainer.activeSelf)
				{
					_newPartyContainer.SetActive(false);
				}
			}
		}
	}

	private void SetTextMessage(GameDataWithReplayResponseDto gameDto)
	{
		switch(gameDto.info.type)
		{
			case GameTypeDto.PASS_AND_PLAY:
				break;
			case GameTypeDto.REMOTE_AI:
				// A delay above 3 seconds shows a countdown to the last play time plus that delay.
				// For example, a 60 s delay counts down to lastPlayedTimestamp + 60 s; shorter
				// delays show the static remote-AI label.
				int refreshDelay = Svc<SvcConfigManager>.Instance.RemoteAiGamesRefreshDelayInSeconds;
				if(refreshDelay > 3)
				{
					DateTime lastPlayed = DateTimeUtils.DateTimeUtcFromUnixUtcTime(gameDto.newState.lastPlayedTimestamp);
					DateTime nextAvailableDateTime = lastPlayed + TimeSpan.FromSeconds(refreshDelay);
					_localizeRemoteAiCountdown.Initialize(nextAvailableDateTime);
					_localizeRemoteAiCountdown.gameObject.SetActive(true);
				}
				else
				{
					_localizeRemoteAi.gameObject.SetActive(true);
				}
				break;
			default:
				PlayerInfoDto opponent = gameDto.info.playerIndex == 1 ? gameDto.info.player1 : gameDto.info.player2;

				// An opponent with no publicId gets the no-opponent label instead of a name.
				if(String.IsNullOrEmpty(opponent.publicId))
				{
					_localizeNoOpponent.gameObject.SetActive(true);
					_localizeOpponent.gameObject.SetActive(false);
				}
				else
				{
					_localizeOpponent.Localize(opponent.name);
					_localizeOpponent.gameObject.SetActive(true);
					_localizeNoOpponent.gameObject.SetActive(false);
				}
				break;
		}
	}

	private void SetButtonsNewAndNextParty()
	{
		// Shows next-game when another game is waiting on the player, and new-game otherwise.
		ListGameItemDto partyWithPlayersToPlay = Svc<SvcPlayerGames>.Instance.GetNextGameWithPlayersToPlay();

		if(partyWithPlayersToPlay != null)
		{
			//show next party
			_nextPartyContainer.SetActive(true);
			
			//hide new party
			_newPartyContainer.SetActive(false);
		}
		else
		{
			//hide next party
			_nextPartyContainer.SetActive(false);
			
			//show new party
			_newPartyContainer.SetActive(true);
		}
	}
	
	/// <summary>
	/// Invoked by StateMachineGameboardFooterBehavior when an animator state tagged HIDDEN is
	/// entered or exited.
	/// </summary>
	public virtual void ButtonHidden()
	{
		_yourTurnPanel.SetActive(true);
		_opponentTurnPanel.SetActive(false);
	}
	
	public virtual void ButtonShown()
	{
		
	}
	
	private void Start()
	{
		Invalidate();
	}
	
	public void Invalidate()
	{
		Initialize(AppContext.instance.gameContext.gameDto);
	}
	
	private void Initialize(GameDataWithReplayResponseDto gameDto)
	{
		_chatPanel.SetActive(!string.IsNullOrEmpty(gameDto.info.roomId));

		CanCancel = _rack.HasFreeSpace();
		CanSendWord = _board.CanSendWord();
		// Pass-and-play counts as the user's turn whatever activePlayer says.
		IsYourTurn = gameDto.info.type == GameTypeDto.PASS_AND_PLAY || gameDto.info.playerIndex == gameDto.newState.activePlayer;
		IsFinished = gameDto.newState.state.isFinished;
		
		SetTextMessage(gameDto);
	}
	
	public void OnNewParty()
	{
		// The handler is subscribed before Show so that closing the ad reaches it. When Show
		// returns false or ads are off, it is called directly, and it then unsubscribes itself.
		Svc<SvcInterstitialAds>.Instance.onIntertitialClosed += OnAdClosedNewParty;
		
		if(_gameboardController.showAds)
		{
			if(!Svc<SvcInterstitialAds>.Instance.Show())
			{
				OnAdClosedNewParty();
			}
		}
		else
		{
			OnAdClosedNewParty();
		}

		
	}

	/// <summary>
	/// Static, so removing it from the event matches the handler that was added, whichever footer
	/// instance added it.
	/// </summary>
	private static void OnAdClosedNewParty()
	{
		Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= OnAdClosedNewParty;
		
		WordoxEvents.GameboardOnNewGame();
		WordoxAppRoot.root.switchToLevel("NewGame");
	}
	
	public void OnNextParty()
	{
		Svc<SvcInterstitialAds>.Instance.onIntertitialClosed += OnAdClosedNextParty;
		
		if(_gameboardController.showAds)
		{
			if(!Svc<SvcInterstitialAds>.Instance.Show())
			{
				OnAdClosedNextParty();
			}
		}
		else
		{
			OnAdClosedNextParty();
		}
	}
	
	private static void OnAdClosedNextParty()
	{
		WordoxEvents.GameboardOnNextGame();
		
		Svc<SvcInterstitialAds>.Instance.onIntertitialClosed -= OnAdClosedNextParty;
		
		// Uses -1 as "none"; with no waiting game it falls back to the new-game level.
		long nextGameId = -1;
		ListGameItemDto nextGame = Svc<SvcPlayerGames>.Instance.GetNextGameWithPlayersToPlay();
		if(nextGame != null)
		{
			nextGameId = nextGame.id;
		}
        
		if(nextGameId >= 0)
		{
			WordoxAppRoot.root.gameLauncher.loadGameAndStart(nextGameId);
		}
		else
		{
			WordoxAppRoot.root.switchToLevel("NewGame");
		}
	}
}

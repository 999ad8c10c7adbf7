/*
 * Shared base for the board and rack letter builders. It keeps the player list, the two players'
 * colors and the WordManager for the word being played, while subclasses supply the grid through
 * GetContainer and the container size. Letters are cloned from the prefab and wired to the word
 * manager and drag handler by InstantiateLetter, then placed into a cell by PositionLetter or
 * SetLetterIn. After a user placement it checks the word and raises OnLetterDropped or
 * OnLetterHide. Init must run before any method that reads _playerColors or _currentWord.
 */
using System.Collections.Generic;
using commons.utils;
using UnityEngine;
using UnityEngine.Events;
using wordox.game.util;
using wordox.globals;
using wordox.model.dto;

public abstract class AbstractLetterBuilder : AbstractPlayingWord
{
	/// <summary>
	/// Prefab that InstantiateLetter clones for every new letter.
	/// </summary>
	[SerializeField] protected LetterBuilder _letterPrefab = null;
	/// <summary>
	/// Optional; when assigned, it is refreshed after each placement so the footer buttons follow
	/// the word state.
	/// </summary>
	[SerializeField] protected GameboardFooterManager _footerManager = null;

	[System.Serializable]
	public class LetterDroppedEvent : UnityEvent<Transform, int, EPlayerColor, EPlayerColor>
	{
	}

	/// <summary>
	/// Raised by MoveIcon with the last letter's cell transform, its w column, the owner's color
	/// and the opponent's color.
	/// </summary>
	public LetterDroppedEvent OnLetterDropped;

	[System.Serializable]
	public class LetterDragEvent : UnityEvent
	{
	}

	public LetterDragEvent OnLetterDrag;

	[System.Serializable]
	public class LetterHideEvent : UnityEvent
	{
	}

	/// <summary>
	/// Raised by MoveIcon when a user placement leaves the word invalid or not yet sendable.
	/// </summary>
	public LetterHideEvent OnLetterHide;

	protected List<PlayerInfoDto> _players;
	/// <summary>
	/// Indexed by player number, so owner values 0 and 1 pick a color directly.
	/// </summary>
	protected EPlayerColor[] _playerColors;
	protected WordManager _currentWord;

	public abstract CellContainer GetContainer(int w, int h);
	public abstract int containerWidth { get; }
	public abstract int containerHeight { get; }

	public abstract BoardLettersBuilder GetBoardLetterBuilder();
	public abstract RackLettersBuilder GetRackLetterBuilder();

	private EPlayerColor _colorTest;

	public RackDropHandler rackDropHandler;

	public WordManager currentWord
	{
		get
		{
			return _currentWord;
		}
	}
	
	public override string wordData
	{
		get
		{
			return _currentWord.wordServerData;
		}
	}

	/// <summary>
	/// The checks run in order: alignment, then spacing, then connection, and the first failure
	/// decides the code. For example, a word that is neither aligned nor connected returns "5".
	/// Null means every check passed, which MoveIcon treats as valid.
	/// </summary>
	public override string invalidWordCode
	{
		get
		{
			if(!_currentWord.isCurrentWordAligned)
			{
				return "5";
			}
			if(!_currentWord.isCurrentWordHaveNotSpace)
			{
				return "7";
			}
			if(!_currentWord.isCurrentWordConnected)
			{
				return "4";
			}

			return null;
		}
	}

	public override List<LetterDto> pendingLetters { get { return _currentWord.pendingLetters; } }

	/// <summary>
	/// When players is null, _playerColors is left unassigned, so ownership and color lookups must
	/// not run before a later Init with players.
	/// </summary>
	protected void Init(List<PlayerInfoDto> players, WordManager currentWord)
	{
		_players = players;
		_currentWord = currentWord;

		if(_players != null)
		{
			_playerColors = GetPlayerColorsForPlayers();
		}
	}

	/// <summary>
	/// Reads only the first two entries of _players, so it expects at least two.
	/// </summary>
	private EPlayerColor[] GetPlayerColorsForPlayers()
	{
		EPlayerColor[] res = new EPlayerColor[2];
		for(int i = 0; i < 2; i++)
		{
			res[i] = ColorUtil.GetPlayerColor(_players[i].color);
		}

		return res;
	}

	/// <summary>
	/// Returns false without touching anything when the cell is empty. Otherwise it returns true,
	/// even when ChangeLetterOwner made no change because the color was already the same.
	/// </summary>
	protected bool ChangeOwner(int w, int h, int player, bool isWithScore)
	{
		CellContainer cc = GetContainer(w, h);

		if(!cc.hasLetter)
		{
			return false;
		}

		Debug.Log(string.Format("letter change owner @ {0} {1} to {2}", w, h, player));
		ChangeLetterOwner(cc.containedLetterBuilder, cc.containedLetterState, player, isWithScore);

		return true;
	}

	protected LetterObject DetachLetter(int w, int h)
	{
		CellContainer cc = GetContainer(w, h);

		return DetachLetter(cc);
	}

	/// <summary>
	/// Returns null for an empty cell. Otherwise it removes the letter from the cell and hands it
	/// to the caller, which then decides whether to destroy it.
	/// </summary>
	protected LetterObject DetachLetter(CellContainer cc)
	{
		LetterObject result = null;

		if(cc.hasLetter)
		{
			result = cc.letter;
			cc.RemoveLetter();
		}

		return result;
	}

	/// <summary>
	/// The LetterState owner is updated only when the visual color actually changes. For example, a
	/// letter already showing player 1's color makes LetterBuilder.ChangeOwner return false, so the
	/// state keeps its old owner.
	/// </summary>
	protected bool ChangeLetterOwner(LetterBuilder lb, LetterState ls, int player, bool isWithScore)
	{
		EPlayerColor color = _playerColors[player];

		if(lb.ChangeOwner(color, isWithScore))
		{
			ls.ChangeOwner(player);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Spawns at the origin and is not parented to any cell; the caller must still place it with
	/// PositionLetter or SetLetterIn.
	/// </summary>
	protected GameObject InstantiateLetter(string character, EPlayerColor color)
	{
		GameObject letterObject = Instantiate(_letterPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		letterObject.name = string.Format("Letter_{0}", character);

		LetterBuilder lb = letterObject.GetComponent<LetterBuilder>();		
		lb.SetLetterParam(character, color);

		LetterState ls = letterObject.GetComponent<LetterState>();		
		ls.wordManager = _currentWord;

		LetterDragHandler ldh = letterObject.GetComponent<LetterDragHandler>();
		ldh.SetBuilders(GetBoardLetterBuilder(), GetRackLetterBuilder(), rackDropHandler);

		return letterObject;
	}

	/// <summary>
	/// Uses the cell's AddLetter, whereas SetLetterIn uses SetLetter. Only this path runs MoveIcon,
	/// and only when isUser is true.
	/// </summary>
	public void PositionLetter(GameObject letter, int w, int h = 0, bool isUser = false)
	{
		CellContainer cc = GetContainer(w, h);

		cc.AddLetter(letter.GetComponent<LetterObject>());

		if(_footerManager != null)
		{
			_footerManager.Invalidate();
		}

		MoveIcon(isUser);
	}

	private void MoveIcon(bool isUser)
	{
		if(!isUser)
		{
			return;
		}
		// The popup colors come from the owner of the last letter placed, not from the caller.
		if(string.IsNullOrEmpty(invalidWordCode) && _currentWord.CanSendWord())
		{
			LetterState currentLetterState = _currentWord.GetLastLetter();
			EPlayerColor player = _playerColors[currentLetterState.owner];
			EPlayerColor opponentPlayer = _playerColors[OpponentOwner(currentLetterState.owner)];

			OnLetterDropped.Invoke(currentLetterState.GetComponent<LetterObject>().container.transform, currentLetterState.w, player, opponentPlayer);
		}
		else
		{
			OnLetterHide.Invoke();
		}
	}

	/// <summary>
	/// Any id other than 0 maps to 0, so 0 gives 1 and 1 gives 0.
	/// </summary>
	protected int OpponentOwner(int ownerID)
	{
		if(ownerID == 0)
		{
			return 1;
		}

		return 0;
	}

	public void SetLetterIn(GameObject letter, int w, int h = 0)
	{
		CellContainer cc = GetContainer(w, h);

		cc.SetLetter(letter.GetComponent<LetterObject>());

		if(_footerManager != null)
		{
			_footerManager.Invalidate();
		}
	}

	/// <summary>
	/// Returns false when there is no word manager yet.
	/// </summary>
	public bool CanSendWord()
	{
		if(_currentWord != null)
		{
			return _currentWord.CanSendWord();
		}

		return false;
	}

	public void ValidCurrentLetters()
	{
		if(_currentWord != null)
		{
			_currentWord.AcceptWord();
		}
	}

	public void CancelCurrentLetters()
	{
		if(_currentWord != null)
		{
			_currentWord.CancelWord();
		}
	}
}

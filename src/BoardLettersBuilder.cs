/*
 * Board-side letter builder that reads its grid from the ABoardBuilder on the same object. Init
 * clears the board and rebuilds the fixed letters from server data. SetLetters places pending and
 * stolen letters and then fills only the empty cells from the board list. AddLettersForPlayer and
 * StealLettersForPlayer apply a played turn, reusing or recoloring letters already on the board.
 * ComputeScore walks the row and column through each pending letter to count the new letters and
 * the fixed opponent letters beside them, then raises the victory, score, steal or hide events for
 * the live-score popups.
 */
using System;
using System.Collections.Generic;
using commons.utils;
using UnityEngine;
using UnityEngine.Events;
using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;

[RequireComponent(typeof(ABoardBuilder))]
public class BoardLettersBuilder : AbstractLetterBuilder
{
	[Serializable]
	public class LetterHideEventStealScore : UnityEvent
	{
	}
	public LetterHideEventStealScore OnLetterHideStealScore;

    [Serializable]
	public class VictoryLiveScoreEvent : UnityEvent
    {
    }
    public VictoryLiveScoreEvent OnVictoryLiveScore;
    
    [Serializable]
    public class LetterIconScore : UnityEvent<int>
    {
    }
    public LetterIconScore OnIconScore;

    [Serializable]
    public class LetterIconStealScore : UnityEvent<int>
    {
    }
    public LetterIconStealScore OnStealScore;
    
    /// <summary>
    /// Holds the cell ids (x + y * width) of opponent letters already counted during one
    /// ComputeScore. This lets a letter touched by two pending letters add only once; the list is
    /// cleared at the end of each ComputeScore.
    /// </summary>
    private readonly List<int> _stealLetterAlreadyCounted = new List<int>(65);
    
    public RackLettersBuilder rackLettersBuilder;
    
    /// <summary>
    /// Reset runs before the base Init, so it destroys the board letters and calls ResetAll on the
    /// previous word manager, not the new one. Board letters are built only when players is given,
    /// since their colors come from the players.
    /// </summary>
    public void Init(List<BoardLetterDto> letters, List<PlayerInfoDto> players, WordManager currentWord)
	{
		Reset();

		Init(players, currentWord);
		if(_players != null)
		{
			AddLetters(letters);
		}
	}

	/// <summary>
	/// Pending and stolen letters are built first and unconditionally for player. Board entries are
	/// then skipped for any cell that already holds a letter, so a cell covered by both lists ends
	/// up with one letter.
	/// </summary>
	public void SetLetters(List<BoardLetterDto> letters, List<LetterDto> pendingLetters, List<LetterDto> stolenLetters, int player)
	{
		if(pendingLetters != null)
		{
			foreach(LetterDto ld in pendingLetters)
			{
				BuildLetter(ld, player);
			}
		}
		if(stolenLetters != null)
		{
			foreach(LetterDto ld in stolenLetters)
			{
				BuildLetter(ld, player);
			}
		}
		if(letters != null)
		{
			ABoardBuilder bb = GetComponent<ABoardBuilder>();
			foreach(BoardLetterDto bld in letters)
			{
				int xb = bld.x;
				int yb = bld.y;

				CellContainer cc = bb.GetCell(xb, yb).gameObject.GetComponent<CellContainer>();
				if(!cc.hasLetter)
				{
					BuildLetter(bld, _playerColors);
				}
			}
		}
	}

    public void AddLetters(List<BoardLetterDto> letters)
    {
        if(letters == null)
        {
            return;
        }
        
        foreach(BoardLetterDto bld in letters)
        {
            BuildLetter(bld, _playerColors);
        }
    }

    /// <summary>
    /// Reuses a matching letter already on the board when there is one, so a letter the user
    /// dragged there is confirmed rather than duplicated. Each letter then plays the add-point
    /// animation.
    /// </summary>
    public void AddLettersForPlayer(List<LetterDto> letters, int player)
	{
		if(letters == null)
		{
			return;
		}
		foreach(LetterDto ld in letters)
		{
			GameObject go = ValidateOrBuildPendingLetter(ld, player);
			LetterAnim la = go.GetComponent<LetterAnim>();
			la.LetterAddPoint();
		}
	}
    
    /// <summary>
    /// Passes isWithScore as true, so recolored letters play the steal animation.
    /// </summary>
    public void StealLettersForPlayer(List<LetterDto> letters, int player)
	{
		if(letters == null)
		{
			return;
		}
		foreach(LetterDto ld in letters)
		{
			ChangePlayerOwnership(ld, player, true);
		}
	}
    
    private void VortexLetter(int letterX, int letterY, int vortexX, int vortexY)
	{
	}

	/// <summary>
	/// Logs a warning and does nothing else when the cell is empty.
	/// </summary>
	private void DestroyLetter(int letterX, int letterY)
	{
		LetterObject lo = DetachLetter(letterX, letterY);

		if(lo != null)
		{
			Destroy(lo.gameObject);
		}
		else
		{
			Debug.LogWarning(string.Format("cannot find letter to destroy for vortex @ {0} {1}", letterX, letterY));
		}
	}
    
    private void DestroyLetter(CellContainer cc)
    {
        LetterObject lo = DetachLetter(cc);
        if(lo != null)
        {
            Destroy(lo.gameObject);
        }
    }
    
    /// <summary>
    /// Hands each pending and board letter position, together with the vortex cell, to
    /// VortexLetter; null lists are skipped.
    /// </summary>
    public void ActivateVortex(int x, int y, List<LetterDto> pendingLetters, List<BoardLetterDto> boardLetters)
    {
		Debug.Log(string.Format("Activate vortex @ {0} {1}", x, y));
        
        if(pendingLetters != null)
        {
            foreach(LetterDto ld in pendingLetters)
            {
                VortexLetter(ld.x, ld.y, x, y);
            }
        }
        
        if(boardLetters != null)
        {
            foreach(BoardLetterDto bld in boardLetters)
            {
                VortexLetter(bld.x, bld.y, x, y);
            }
        }
    }

    /// <summary>
    /// Visits every cell of the board and destroys any letter object it holds, then clears the word
    /// manager when one is set.
    /// </summary>
    public void Reset()
	{
		ABoardBuilder boardBuilder = GetComponent<ABoardBuilder>();

		for(int x = 0; x < boardBuilder.width; x++)
		{
			for(int y = 0; y < boardBuilder.height; y++)
			{
				CellContainer cc = boardBuilder.GetCell(x, y).gameObject.GetComponent<CellContainer>();
                DestroyLetter(cc);
			}
		}

		if(_currentWord != null)
		{
			_currentWord.ResetAll();
		}
	}

	private GameObject BuildLetter(BoardLetterDto bld, EPlayerColor[] playerColors)
	{
		return BuilderLetter(bld.character, bld.x, bld.y, bld.owner, false);
	}
    
    private GameObject BuildLetter(LetterDto ld, int player)
    {
        return BuilderLetter(ld.character, ld.x, ld.y, player, false);
    }
    
    /// <summary>
    /// Matches on character, position and player through Correspond. On a match it validates the
    /// existing letter in place and refreshes its drag state; otherwise it builds a new letter
    /// flagged as temporary.
    /// </summary>
    private GameObject ValidateOrBuildPendingLetter(LetterDto ld, int player)
    {
        LetterObject letter = FindLetter(ld.character, ld.x, ld.y, player);
        if(letter == null)
        {
            return BuilderLetter(ld.character, ld.x, ld.y, player, true);
        }

        LetterState ls = letter.letterState;
        ls.ValidateOnBoard(ld.x, ld.y, player, true);
        letter.letterDragHandler.RefreshDraggable();
        return ls.gameObject;
    }

    /// <summary>
    /// Does no bounds check; NavigateThroughLettersForComputeScore checks the coordinates before
    /// calling it.
    /// </summary>
    public override CellContainer GetContainer(int w, int h)
	{
		return GetComponent<ABoardBuilder>().GetCell(w, h).gameObject.GetComponent<CellContainer>();
	}

	public override int containerWidth { get {return GetComponent<ABoardBuilder>().width;} }
	public override int containerHeight
	{
		get
		{
			return GetComponent<ABoardBuilder>().height;
		}
	}
    
    /// <summary>
    /// If the cell is empty, the letter is logged and built fresh for player, so the board still
    /// shows it.
    /// </summary>
    private void ChangePlayerOwnership(LetterDto ld, int player, bool isWithScore)
    {
        if(!ChangeOwner(ld.x, ld.y, player, isWithScore))
        {
            Debug.LogWarning(string.Format("Try to steal an inexistant letter @ {0}:{1}", ld.x, ld.y));
            BuildLetter(ld, player);
        }
    }
    
    private LetterObject FindLetter(string character, int w, int h, int player)
    {
        ABoardBuilder bb = GetComponent<ABoardBuilder>();
        CellContainer cc = bb.GetCell(w, h).gameObject.GetComponent<CellContainer>();
        if(cc.hasLetter && cc.letter.letterState.Correspond(character, w, h, player))
        {
            return cc.letter;
        }
        return null;
    }
    
    /// <summary>
    /// ValidateOnBoard runs before RefreshDraggable so the drag state reflects the board position.
    /// PositionLetter is called with isUser left false, so building letters never raises the drop
    /// or hide popups.
    /// </summary>
    private GameObject BuilderLetter(string character, int w, int h, int player, bool isTemp)
	{
		Debug.Log(string.Format("build letter {0} @ {1} {2} for {3}", character, w, h, player));

		GameObject letterObject = InstantiateLetter(character, _playerColors[player]);

		LetterState ls = letterObject.GetComponent<LetterState>();
		ls.ValidateOnBoard(w, h, player, isTemp);

		LetterDragHandler ldh = letterObject.GetComponent<LetterDragHandler>();
		ldh.RefreshDraggable();

		PositionLetter(letterObject, w, h);

		return letterObject;
	}

	/// <summary>
	/// Each pending letter adds 1, and each distinct fixed opponent letter reached along its row or
	/// column adds 1 to both score and scoreSteal. For example, pending letters at (3,5) and (4,5)
	/// with opponent letters at (2,5) and (5,5) give 2 + 2 = 4, with a steal of 2. If any pending
	/// letter sits on a vortex cell, myStar (the star count plus star cells under pending letters)
	/// is added. A total reaching totalPoints raises the victory event instead of the score event.
	/// </summary>
	public void ComputeScore()
	{
		LetterState ls = _currentWord.GetLastLetter();

        int score = 0;
        int scoreSteal = 0;

		// ownerID
		int myScore = ls.owner == 0 ? AppContext.instance.gameContext.gameDto.newState.player1.score : AppContext.instance.gameContext.gameDto.newState.player2.score;
		// myScore and myStar come from player1 when the last letter's owner is 0, and from player2
		// otherwise.
		int myStar = ls.owner == 0 ? AppContext.instance.gameContext.gameDto.newState.player1.star : AppContext.instance.gameContext.gameDto.newState.player2.star;
		bool isVortex = false;

		for(int idLetterWithoutSpace = 0; idLetterWithoutSpace < currentWord.pendingLetters.Count; idLetterWithoutSpace++)
		{
			LetterDto letterPending = currentWord.pendingLetters[idLetterWithoutSpace];

			CellContainer newCell = GetContainer(letterPending.x, letterPending.y);
			ICellBuilder icb = newCell.gameObject.GetComponent<ICellBuilder>();

			// Each pending letter is walked twice, once along its row starting leftward and once
			// along its column starting at decreasing y; each walk turns around by itself when it
			// hits a gap.
			NavigateThroughLettersForComputeScore(new Vector2I(letterPending.x, letterPending.y), new Vector2I(-1, 0), ls.owner, ref score, ref scoreSteal);
			NavigateThroughLettersForComputeScore(new Vector2I(letterPending.x, letterPending.y), new Vector2I(0, -1), ls.owner, ref score, ref scoreSteal);

			if(icb != null)
			{
				isVortex |= icb.isVortex;
				if(icb.isStar)
				{
					myStar++;
				}
			}
				
			score += 1;
		}

		if(isVortex)
		{
			score += myStar;
		}

        if (myScore + score >= AppContext.instance.gameContext.gameDto.info.totalPoints)
        {
            OnVictoryLiveScore.Invoke();
        }
        else
        {
            OnIconScore.Invoke(score);
        }

        if (scoreSteal != 0)
		{
            OnStealScore.Invoke(scoreSteal);
		}
        else
        {
            //pas de steal on enleve direct l'écran
            OnLetterHideStealScore.Invoke();
        }

		// Must stay at the end; otherwise the next computation would skip cells counted in this
		// one.
		_stealLetterAlreadyCounted.Clear();
	}
    
	/// <summary>
	/// Recurses one cell further each call, growing deltaPos by inv, and passes over pending and
	/// own fixed letters without counting them. When a gap or the board edge is reached while
	/// moving backward, it restarts forward from letterPos with delta 1. When moving forward, it
	/// stops. Returns true when newPos held a letter.
	/// </summary>
	private bool NavigateThroughLettersForComputeScore(Vector2I letterPos, Vector2I deltaPos, int ownerID, ref int score, ref int scoreSteal)
	{
		CellContainer pos = null;

		Vector2I newPos = letterPos + deltaPos;

		int inv = 1;
		if(deltaPos.x < 0 || deltaPos.y < 0)
		{
			inv = -1;
		}

		if(0 <= newPos.x && 0 <= newPos.y && newPos.x < containerWidth && newPos.y < containerHeight)
		{
			pos = GetContainer(newPos.x, newPos.y);
		}

		//si il n'y a pas de lettre la ça s'arrete
		if(pos == null || pos.containedLetterState == null)
		{
			if(inv < 0)
			{
				NavigateThroughLettersForComputeScore(letterPos, new Vector2I(deltaPos.x == 0 ? 0 : 1, deltaPos.y == 0 ? 0 : 1), ownerID, ref score, ref scoreSteal);
			}
			return false;
		}

		//si la lettre est fixe et n'appartient pas a moi
		if(pos.containedLetterState.isFixedOnBoard && pos.containedLetterState.owner != ownerID)
		{
            ComputeScoreFromSteal(newPos, pos, ownerID, ref score, ref scoreSteal);
        }
        
        if(deltaPos.x != 0)
			deltaPos.x += inv;
		if(deltaPos.y != 0)
			deltaPos.y += inv;

		NavigateThroughLettersForComputeScore(letterPos, deltaPos, ownerID, ref score, ref scoreSteal);

		return true;
	}
    
    private bool ComputeScoreFromSteal(Vector2I pos, CellContainer cell, int ownerID, ref int score, ref int scoreSteal)
    {
        // Cell id in row-major order; on a 10-wide board, (2,5) gives 2 + 5 * 10 = 52.
        int idCell = pos.x + pos.y * containerWidth;
		//check cell already counted
		for(int i = 0; i < _stealLetterAlreadyCounted.Count; i++)
		{
			if(_stealLetterAlreadyCounted[i] == idCell)
            {
                return false;
            }
		}

		score++;
		if(cell.containedLetterState.owner != ownerID)
		{
			scoreSteal++;
		}

		//add the cell to the list to not count them twice
		_stealLetterAlreadyCounted.Add(idCell);
        
        return true;
    }

    public ABoardBuilder GetBoardBuilder()
	{
		return GetComponent<ABoardBuilder>();
	}

	/// <summary>
	/// Together with GetRackLetterBuilder, this supplies the two builders that InstantiateLetter
	/// hands to each letter's drag handler.
	/// </summary>
	public override BoardLettersBuilder GetBoardLetterBuilder()
	{
		return this;
	}

	public override RackLettersBuilder GetRackLetterBuilder()
	{
		return rackLettersBuilder;
	}
}

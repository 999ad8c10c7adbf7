/*
 * Tracks the letters the player has placed on the board this turn and checks whether they form a
 * sendable word. Two width-by-height grids mark occupancy: one marks every letter on the board and
 * the other marks only letters fixed by earlier turns. Each add, move or removal of a pending
 * letter updates the grids and recomputes the gap, connection and alignment flags. CancelWord
 * sends the pending letters back to the rack, while AcceptWord only forgets them. The pending
 * letters can be read back as a dot-separated string or as LetterDto objects.
 */
using UnityEngine;
using System.Collections.Generic;
using wordox.model;
using wordox.model.dto;
using System.Text;

public class WordManager
{
	/// <summary>
	/// Pending letters in drop order; the gap and alignment checks infer the direction from the
	/// first two.
	/// </summary>
	private List<LetterState> _letters = new List<LetterState>(6);

	/// <summary>
	/// Holds 1 where any letter, pending or fixed, occupies the cell, and 0 elsewhere.
	/// </summary>
	private readonly byte[,] _boardLetterOccupation;
    /// <summary>
    /// Holds 1 only for letters registered through AddStaticLetter.
    /// </summary>
    private readonly byte[,] _staticBoardLetterOccupation;
    private int _nbLetterOnBoard;

    private readonly ABoardBuilder _boardBuider;
    private readonly RackLettersBuilder _rackLettersBuilder;

	private bool _isCurrentWordHaveNotSpace = false;
	private bool _isCurrentWordConnected = false;
	private bool _isCurrentWordAligned = false;
	
	public WordManager(RackLettersBuilder rcl, BoardLettersBuilder blb, ABoardBuilder bb)
	{
		_boardBuider = bb;
		_rackLettersBuilder = rcl;
		
		_boardLetterOccupation = new byte[bb.width, bb.height];
        _staticBoardLetterOccupation = new byte[bb.width, bb.height];
	}
	
	public int droppedLettersCount
	{
		get
		{
			return _letters.Count;
		}
	}
	
	public void RemoveLetter(LetterState letterState, int oldW, int oldH)
	{
        _RemoveLetter(letterState, oldW, oldH);
        
        CheckCurrentWordIsValid();
	}

    public void ResetAll()
    {
        for(int w = 0; w < _boardBuider.width; w++)
        {
            for (int h = 0; h < _boardBuider.height; h++)
            {
                _boardLetterOccupation[w, h] = 0;
                _staticBoardLetterOccupation[w, h] = 0;
            }
        }

        _letters.Clear();
        _nbLetterOnBoard = 0;

        CheckCurrentWordIsValid();
    }

    private void _RemoveLetter(LetterState letterState, int oldW, int oldH)
    {
        _letters.Remove(letterState);

        // Only the general grid is cleared; the static grid is left as it was.
        _boardLetterOccupation[oldW, oldH] = 0;
        
        _nbLetterOnBoard--;
    }

    public void UpdateLetter(LetterState letterState, int oldW, int oldH)
    {
        // A letter dropped back on its own cell changes nothing, so the flags are not recomputed.
        if (letterState.w == oldW && letterState.h == oldH)
        {
            return;
        }

        _boardLetterOccupation[oldW, oldH] = 0;
        _boardLetterOccupation[letterState.w, letterState.h] = 1;

        CheckCurrentWordIsValid();
    }
	
	public void AddLetter(LetterState letterState)
	{
        _letters.Add(letterState);

		_boardLetterOccupation[letterState.w,letterState.h] = 1;
		_nbLetterOnBoard ++;
		
		CheckCurrentWordIsValid();
	}

    /// <summary>
    /// Fixed letters mark both grids but are not added to _letters and trigger no recheck.
    /// </summary>
    public void AddStaticLetter(LetterState staticLetter)
    {
        int w = staticLetter.w, h = staticLetter.h;
        _staticBoardLetterOccupation[w, h] = 1;

		_boardLetterOccupation[w,h] = 1;
		_nbLetterOnBoard ++;
    }
	
	public void CancelWord()
	{
		while(_letters.Count > 0)
		{
            // Always takes index 0, because _RemoveLetter drops that letter from the list on each
            // pass.
            LetterState letterState = _letters[0];
			
			_RemoveLetter(letterState, letterState.w, letterState.h);

            // Each letter takes the rack slot returned here, is recorded in it and animates back
            // to that slot's container.
            int idx = _rackLettersBuilder.GetFreeIndex(true);
            letterState.ReturnRack(idx);
            _rackLettersBuilder.SetLetterIn(letterState.gameObject, idx);
			letterState.GetComponent<LetterAnim>().ReturnToRack(_rackLettersBuilder.GetContainer(idx, 0));
		}
		
		CheckCurrentWordIsValid();
	}

    public void AcceptWord()
    {
        // Only clears the pending list and its occupancy marks; the letters' objects are not
        // moved.
        while (_letters.Count > 0)
        {
            LetterState letterState = _letters[0];

            _RemoveLetter(letterState, letterState.w, letterState.h);
        }

        CheckCurrentWordIsValid();
    }
	
    public bool isCurrentWordHaveNotSpace
	{
		get
		{
			return _isCurrentWordHaveNotSpace;
		}
	}
	
	public bool isCurrentWordConnected
	{
		get
		{
			return _isCurrentWordConnected;
		}
	}
	
	public bool isCurrentWordAligned  
	{
		get
		{
			return _isCurrentWordAligned;
		}
	}
	
	
	private void CheckCurrentWordIsValid()
	{
		_isCurrentWordHaveNotSpace = IsCurrentWordHaveNotSpace();
		_isCurrentWordConnected = IsCurrentWordConnected();
		_isCurrentWordAligned = IsCurrentWordAligned();
	}

	/// <summary>
	/// Needs at least one pending letter. While the centre cell holds no fixed letter, as on an
	/// empty 9x9 board with centre (4,4), it also needs at least two pending letters and one of
	/// them on the centre cell. The gap, connection and alignment flags are not checked here.
	/// </summary>
	public bool CanSendWord()
	{
		int idx = _letters.Count;
		if(idx == 0)
		{
			return false;
		}

        int midBoardW = _boardBuider.width / 2;
        int midBoardH = _boardBuider.height / 2;

        if (_staticBoardLetterOccupation[midBoardW, midBoardH] == 0)
        {
            if (
                idx == 1 ||
                _boardLetterOccupation[midBoardW, midBoardH] == 0
            )
            {
                return false;
            }
        }

        return true;
	}

    /// <summary>
    /// Walks back from the first letter along the direction set by the first two letters to the
    /// start of the occupied run, then forward counting pending cells. The result is true only if
    /// every pending letter lies in that run. With pending letters at (2,4), (3,4) and (5,4) and a
    /// fixed letter at (4,4), the run 2..5 holds 3 new letters, so the result is true. Without
    /// (4,4) the run stops at 3 after counting 2, so it is false.
    /// </summary>
    private bool IsCurrentWordHaveNotSpace()
	{
		int i = _letters.Count;

		if(i == 0)
		{
			return false;
		}

		if(i == 1)
		{
			// A single letter has no gap by itself, so the result depends only on whether it is
			// connected.
			return IsCurrentWordConnected();
		}
		
		
		bool sameW = (_letters[0].w == _letters[1].w);
		int w = _letters[0].w, h = _letters[0].h;
		// The same w in the first two letters means the word runs along h; otherwise it runs along
		// w.
		int stepW = sameW ? 0 : 1;
		int stepH = sameW ? 1 : 0;
		
        int boardWidth = _boardBuider.width;
        int boardHeight = _boardBuider.height;
        
		while(w - stepW >= 0 && h - stepH >= 0 && _boardLetterOccupation[w - stepW, h - stepH] != 0)
		{
			w -= stepW;
			h -= stepH;
		}

        int nbOfNew = 0;
		while(w < boardWidth && h < boardHeight && _boardLetterOccupation[w,h] != 0)
		{
            if (_staticBoardLetterOccupation[w, h] == 0)
            {
                nbOfNew++;
            }
			w += stepW;
			h += stepH;
		}

		return nbOfNew == i;
	}
	
	/// <summary>
	/// True when any pending letter is orthogonally next to a fixed letter or sits on the centre
	/// cell.
	/// </summary>
	private bool IsCurrentWordConnected()
	{
        int boardWidth = _boardBuider.width;
        int boardHeight = _boardBuider.height;
        int midBoardW = _boardBuider.width / 2;
        int midBoardH = _boardBuider.height / 2;

		foreach(LetterState letterState in _letters)
		{
            int _w = letterState.w;
            int _h = letterState.h;

			// Each neighbour is bounds-checked before the grid is read, so edge cells don't index
			// outside the array.
			if( (_h-1 >= 0 && _staticBoardLetterOccupation[_w, _h-1] == 1)				|| 
			    (_h+1 < boardHeight && _staticBoardLetterOccupation[_w, _h+1] == 1)  	||
                (_w-1 >= 0 && _staticBoardLetterOccupation[_w-1, _h] == 1)       		||
               (_w+1 < boardWidth && _staticBoardLetterOccupation[_w+1, _h] == 1)    )
			{
				return true;
			}
            else if (_w == midBoardW && _h == midBoardH)
            {
                return true;
            }
		}
		return false;
	}
	
	/// <summary>
	/// Zero or one letter counts as aligned, and two letters must share w or h. From three letters
	/// on, every consecutive pair must share w when the first two share w, and otherwise must share
	/// h. So (1,1), (2,2), (3,2) fails on its first pair.
	/// </summary>
	private bool IsCurrentWordAligned()
	{
		int i = _letters.Count;

		if(i <= 1)
		{
			return true;
		}

		if(i == 2)
		{
			return _letters[0].w == _letters[1].w || _letters[0].h == _letters[1].h;
		}
		
		bool isHorizontal = _letters[0].w == _letters[1].w;
		for(int j = 1; j < i; j++)
		{
            if (isHorizontal)
            {
                if (_letters[j - 1].w != _letters[j].w)
                {
                    return false;
                }
            }
            else
            {
                if (_letters[j - 1].h != _letters[j].h)
                {
                    return false;
                }
            }
		}
		
		return true;
	}

    public T GetLetterAt<T>(int idx) where T : Component
    {
        // Returns null when idx is at or beyond the pending count.
        if (idx >= _letters.Count)
        {
            return null;
        }
        
        LetterState letterState = _letters[idx];
        return letterState.GetComponent<T>();
    }

    public string GetLetterAt(int idx)
    {
        if (idx >= _letters.Count)
        {
            return null;
        }

        LetterState letterState = _letters[idx];
        return letterState.GetComponent<LetterBuilder>().letter;
    }

	/// <summary>
	/// idx is only compared with the count; whenever it is below Count, the most recently dropped
	/// letter is returned.
	/// </summary>
	public LetterState GetLastLetterDropped(int idx)
	{
		if(idx >= _letters.Count)
		{
			return null;
		}
		
		LetterState letterState = _letters[_letters.Count-1];
		return letterState.GetComponent<LetterState>();
	}

    /// <summary>
    /// The index moves whenever a letter raises the running maximum of h or of w. For (2,4), (3,4),
    /// (4,4), h stays at 4 after the first letter while w rises on each, so (4,4) is returned.
    /// </summary>
    public LetterState GetLastLetter()
    {
        int w=0, h = 0, index = 0;
        for(int i = 0; i < _letters.Count; i++)
        {
            if(h<_letters[i].h)
            {
                index = i;
                h = _letters[i].h;
            }
            if(w<_letters[i].w)
            {
                index = i;
                w = _letters[i].w;
            }
            
        }
        return _letters[index];
    }
	
    public string wordServerData
	{
		get
		{
            // Capacity reserves six characters per letter.
            StringBuilder builder = new StringBuilder(5*_letters.Count + _letters.Count);

			foreach(LetterState letterState in _letters)
			{
				if (builder.Length > 0) {
					builder.Append ('.');
				}
				// Each letter becomes w.h.letter and letters are joined by dots, so (3,4,"A") then
				// (4,4,"B") gives "3.4.A.4.4.B".
				builder.Append (letterState.w).Append('.').Append(letterState.h).Append('.').Append(letterState.GetComponent<LetterBuilder>().letter);
			}
			
			return builder.ToString();
		}
	}

    public List<LetterDto> pendingLetters
    {
        get
        {
            // A new list is built on each read; x carries the column w and y the row h.
            List<LetterDto> letterDtos = new List<LetterDto>(_letters.Count);
            foreach (LetterState letterState in _letters)
            {
                LetterDto letterDto = new LetterDto();
                letterDto.character = letterState.GetComponent<LetterBuilder>().letter;
                letterDto.x = letterState.w;
                letterDto.y = letterState.h;
                letterDtos.Add(letterDto);
            }
            return letterDtos;
        }
    }
}

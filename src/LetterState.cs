/*
 * Tracks one letter tile's state (rack, board, dragging or fixed), its coordinates and owner, and
 * tells the WordManager when a move changes the word being built. Every change goes through
 * ChangeState, which passes the state name to LetterAnim. On the rack the x coordinate is the slot
 * index and y is 0. Drag must precede DropOnBoard or DropOnRack, which read the drag state to
 * decide whether to add, move or remove the letter.
 */
using UnityEngine;
using System;

public class LetterState : MonoBehaviour
{
    /// <summary>
    /// Values matter: IsDraggable treats everything up to Rack (Board, RecentlyOnRack, Rack) as
    /// movable, while fixed states 4 and 5 and drag states above 100 are not.
    /// </summary>
    private enum States
	{
        Board = 1,
        RecentlyOnRack = 2, 
        Rack = 3,
        FixOnBoard = 4,
        RecentlyFixOnBoard = 5,
        DragFromBoard = 101,
        DragFromRack = 102
    };

    private States _currentState = States.Rack;
    private LetterAnim _anim;

    private int _x;
    private int _y;
    private int _owner;

    private WordManager _wordManager;
    public WordManager wordManager {
        set { _wordManager = value; }
    }

    void Awake () 
	{
        _anim = GetComponent<LetterAnim>();
	}

    public bool IsDraggable() {
        if (wordox.model.AppContext.instance.gameContext == null || wordox.model.AppContext.instance.gameContext.gameDto == null) {
            return false;
        }

        wordox.model.dto.GameInfo info = wordox.model.AppContext.instance.gameContext.gameDto.info;
        // Besides a movable state, the owner must equal the local playerIndex, except in
        // pass-and-play where any owner's tile can be moved.
        return _currentState <= States.Rack && (info.playerIndex == _owner || info.type == wordox.model.dto.GameTypeDto.PASS_AND_PLAY);
    }

    public bool isOnBoard {
        get { return _currentState == States.Board || _currentState == States.FixOnBoard || _currentState == States.RecentlyFixOnBoard; }
    }

    public bool isOnRack {
        get { return _currentState == States.Rack || _currentState == States.RecentlyOnRack; }
    }

    public bool isDragging {
        get { return _currentState == States.DragFromBoard || _currentState == States.DragFromRack; }
    }

    public bool isDraggingFromRack {
        get { return _currentState == States.DragFromRack; }
    }

    public bool isFixedOnBoard {
        get { return _currentState == States.FixOnBoard || _currentState == States.RecentlyFixOnBoard; }
    }

    public bool Correspond(string character, int w, int h, int player) {
        // Owner, both coordinates and the LetterBuilder's letter text must all match; a rack tile
        // has h 0.
        return player == _owner && w == _x && h == _y && GetComponent<LetterBuilder>().letter.Equals(character);
    }

    public int w {
        get { return _x; }
    }

    public int h {
        get { return _y; }
    }

    public int owner {
        get { return _owner; }
    }

    public void ReturnRack(int w) {
        ChangeState(States.Rack);
        _x = w;
        _y = 0;
    }

    public void Drag() {
        // Fixed or already dragging tiles keep their state, so the call has no effect on them.
        switch (_currentState) {
            case States.Board:
                ChangeState(States.DragFromBoard);
                break;
            case States.RecentlyOnRack:
            case States.Rack:
                ChangeState(States.DragFromRack);
                break;
        }
    }

    /// <summary>
    /// Puts the tile on the board without notifying the word manager, unlike DropOnBoard.
    /// </summary>
    public void FakeDragTo(int w, int h) {
        ChangeState(States.Board);
        _x = w;
        _y = h;
    }

    public void CancelDrag() {
        // A tile dragged from the rack returns as Rack even if it was RecentlyOnRack before the
        // drag.
        switch (_currentState) {
            case States.DragFromBoard:
                ChangeState(States.Board);
                break;
            case States.DragFromRack:
                ChangeState(States.Rack);
                break;
        }
    }

    public void DropOnBoard(int w, int h) {
        // Must be read before ChangeState overwrites the drag state.
        bool previousFromRack = (_currentState == States.DragFromRack);
        ChangeState(States.Board);

        // The old coordinates let the word manager move a letter already on the board; a tile
        // coming from the rack is added instead.
        int oldW = _x;
        int oldH = _y;
        _x = w;
        _y = h;

        if (previousFromRack) {
            _wordManager.AddLetter(this);
        }
        else {
            _wordManager.UpdateLetter(this, oldW, oldH);
        }
    }

    public void ValidateOnBoard(int w, int h, int owner, bool isNewLetter) {
        // New letters get the Recently variant, so the animator receives a distinct state name for
        // them.
        ChangeState(isNewLetter ? States.RecentlyFixOnBoard : States.FixOnBoard);
        _x = w;
        _y = h;
        _owner = owner;

        if (_wordManager != null) {
            _wordManager.AddStaticLetter(this);
        }
    }

    public void DropOnRack(int w) {
        bool previousFromBoard = (_currentState == States.DragFromBoard);
        int oldW = _x;
        int oldH = _y;
        DropOnRack(w, false);

        // Only a tile dragged off the board was part of the current word, so only then is it
        // removed, using its board coordinates from before the drop.
        if (previousFromBoard && _wordManager != null) {
            _wordManager.RemoveLetter(this, oldW, oldH);
        }
    }

    private void DropOnRack(int w, bool isNewLetter) {
        ChangeState(isNewLetter ? States.RecentlyOnRack : States.Rack);
        _x = w;
        _y = 0;
    }

    public void ValidateOnRack(int w, int owner, bool isNewLetter) {
        DropOnRack(w, isNewLetter);
        _owner = owner;
    }

    public void ChangeOwner(int owner) {
        _owner = owner;
    }

    private void ChangeState(States state) {
        _currentState = state;
        if (_anim != null) {
            _anim.SetLetterState(_currentState.ToString());
        }
    }
}

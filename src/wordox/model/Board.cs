/*
 * Keeps the game grid: a fixed array of tiles plus a dictionary of placed letters keyed by cell,
 * and raises events for every change. Letters placed but not yet validated are also recorded in
 * the current word, which the turn logic can check for alignment, gaps and connection, then
 * validate, cancel or refuse. Letter.move reaches this class through addLetter, moveLetter and
 * removeLetter. Each placed letter gets a LetterBoardState pointing back here, and the board
 * listens to its owner and validation events until it is removed. refresh merges letters sent as
 * DTOs into the board as validated letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using commons.utils;
using UnityEngine;

namespace wordox.model
{
    public class Board : LettersContainer
    {
        /// <summary>
        /// Every event starts with an empty handler, so the board can raise it without a null check
        /// even when nobody subscribed.
        /// </summary>
        public event Action<Board, Letter, LetterBoardPosition, bool> OnLetterAdded = (board, letter, pos, isNew) => { };
        public event Action<Board, Letter, LetterBoardPosition> OnLetterRefreshed = (board, letter, pos) => { };
        public event Action<Board, Letter, LetterBoardPosition> OnLetterRemoved = (board, letter, pos) => { };
        public event Action<Board, Letter, LetterBoardPosition, LetterBoardPosition> OnLetterMoved = (board, letter, srcPos, dstPos) => { };
        public event Action<Board, Letter, int, int> OnLetterOwnerChanged = (board, letter, owner, oldOwner) => { };
        public event Action<Board, Letter> OnLetterValidated = (board, letter) => { };

        public event Action<Board> OnBoardResetted = (board) => { };
        public event Action<Board, Word> OnWordCancelled = (board, word) => { };
        public event Action<Board, Word> OnWordValidated = (board, word) => { };
        public event Action<Board, Word> OnWordRefused = (board, word) => { };
        public event Action<Board, Word> OnWordChanged = (board, word) => { };


        /// <summary>
        /// Indexed [x, y] and filled once by the constructor; letters are not stored in tiles but
        /// in _letters.
        /// </summary>
        private Tile[,] _tiles;
        /// <summary>
        /// Occupancy of the board: a cell holds a letter only if its coordinates are a key here,
        /// and getLetter reads nothing else.
        /// </summary>
        private Dictionary<Vector2I, Letter> _letters;
        /// <summary>
        /// Unvalidated letters placed this turn with their cells; cancel and validate replace it
        /// with a new Word, so listeners keep the old instance they were given.
        /// </summary>
        private Word _currentWord;
        public Board(int width, int height)
        {
            _tiles = new Tile[width, height];
            _currentWord = new Word();
            _letters = new Dictionary<Vector2I, Letter>();

            for (int y = 0; y < height; ++y) {
                for (int x = 0; x < width; ++x) {
                    Tile tile = new Tile(x, y);
                    _tiles[x, y] = tile;
                }
            }
        }

        /// <summary>
        /// Sizes come from the tile array, dimension 0 for x and dimension 1 for y.
        /// </summary>
        public int width { get { return _tiles.GetLength(0); } }
        public int height { get { return _tiles.GetLength(1); } }

        public Tile getTile(int x, int y)
        {
            // Plain array access, so coordinates outside the grid throw IndexOutOfRangeException.
            return _tiles[x, y];
        }


        /// <summary>
        /// Maps each letter to its cell; ToString joins the letters' characters in the dictionary's
        /// key enumeration order.
        /// </summary>
        public class Word : Dictionary<Letter, Vector2I>
        {
            public Word(): base() {}

            public override String ToString()
            {
                String str = String.Empty;
                foreach (Letter letter in Keys) {
                    str += letter.Char;
                }
                return str;
            }
            
            
            /// <summary>
            /// Linear scan over the entries; returns null when no letter of this word sits at pos.
            /// </summary>
            public Letter LetterAt(Vector2I pos)
            {
                foreach (Letter letter in Keys) {
                    Vector2I v = this[letter];
                    if (v.Equals(pos)) {
                        return letter;
                    }
                }
                return null;
            }
        }


        public Word currentWord { get { return _currentWord; } }


        public bool hasCurrentWord()
        {
            // False when the word is empty, for example right after a cancel or validate.
            return _currentWord != null && _currentWord.Count > 0;
        }

        /// <summary>
        /// Takes every current-word letter off the board, detaches the board's handlers, clears its
        /// state and raises OnLetterRemoved for it, then starts a fresh word and reports the
        /// cancelled one.
        /// </summary>
        public void cancelCurrentWord()
        {
            Word cancelledWord = _currentWord;
            foreach (Letter letter in _currentWord.Keys) {
                Vector2I pos = _currentWord[letter];
                _letters.Remove(pos);
                setNull(letter);
                OnLetterRemoved(this, letter, new LetterBoardPosition(pos));
            }

            _currentWord = new Word();
            OnWordCancelled(this, cancelledWord);
        }

        /// <summary>
        /// Only calls Letter.Validate; the board hears of it through its HandleOnLetterValidated
        /// subscription when the letter is placed here.
        /// </summary>
        public void validateLetter(Letter letter)
        {
            letter.Validate();
        }

        /// <summary>
        /// Does not validate the letters themselves; it only starts a new current word and hands
        /// the finished one to listeners.
        /// </summary>
        public void validateCurrentWord()
        {
            Word validatedWord = _currentWord;
            _currentWord = new Word();
            OnWordValidated(this, validatedWord);
        }

        public void refuseCurrentWord() { OnWordRefused(this, _currentWord); }

        /// <summary>
        /// Reads wordToFind from the board starting at lbp, moving x up when horizontal or y down
        /// when vertical, and adds each matching letter to word. It fails on a missing or different
        /// letter, or when the cell right after the last letter is occupied; on failure word is
        /// cleared, so the caller can reuse it.
        /// </summary>
        private bool testWord(Word word, String wordToFind, Vector2I lbp, bool isHorizontal)
        {
            int len = wordToFind.Length;

            bool testOk = true;
            
            for (int i=0; testOk && (i<len); ++i) {

                Letter letter = getLetter(lbp);
                if ((letter == null) || (letter.Char != wordToFind[i])) {
                    testOk = false;
                } else {
                    word.Add(letter, new Vector2I(lbp.x, lbp.y));
                }
                if (isHorizontal) lbp.x++;
                else lbp.y--;
            }

            if (!testOk || getLetter(lbp) != null) {
                word.Clear();
                testOk = false;
            }

            return testOk;

        }

        /// <summary>
        /// Looks for invalidWord on the board through the current word's letters. For each letter
        /// whose character occurs in invalidWord, the index of its first occurrence gives the start
        /// cell. Example: "CAT" with 'A' at (5,3) gives foundAt 1, so the horizontal try starts at
        /// (4,3) and the vertical try at (5,4), since vertical reading moves y downward. Stops at
        /// the first match and reports it through OnWordRefused; otherwise only logs a warning.
        /// </summary>
        public void refuseInvalidWord(string invalidWord)
        {
            Word otherWord = new Word();

            bool found = false;

            for (int j = _currentWord.Keys.Count, i = 0; !found && i < j; i++) {

                Letter fl = _currentWord.Keys.ElementAt(i);
                int foundAt = invalidWord.IndexOf(fl.Char);
                if (foundAt >= 0) {
                    Vector2I fp = _currentWord[fl];
                    found = testWord(otherWord, invalidWord, new Vector2I(fp.x - foundAt, fp.y), true);
                    if (!found) {
                        found = testWord(otherWord, invalidWord, new Vector2I(fp.x, fp.y + foundAt), false);
                    }
                }
            }

            if (found)
            {
                OnWordRefused(this, otherWord);
            }
            else
            {
                Debug.LogWarningFormat(" Cannot find invalid word : {0} in board", invalidWord);
            }
        }

        public void reset()
        {
            // Cleared in place, unlike cancel and validate, so holders of this Word instance see
            // it empty.
            _currentWord.Clear();

            // Every letter is detached and its state cleared, but no per-letter removal events are
            // raised; listeners get only OnBoardResetted.
            foreach (Letter letter in _letters.Values) { setNull(letter); }
            _letters.Clear();

            OnBoardResetted(this);
        }


        /// <summary>
        /// Detaches a letter from the board: nulling the state raises the letter's OnStateChanged
        /// when it had a state, and the board's handlers are unsubscribed.
        /// </summary>
        private void setNull(Letter L)
        {
            L.state = null;
            L.OnOwnerChanged -= HandleLetterOnOwnerChanged;
            L.OnLetterValidated -= HandleOnLetterValidated;
        }

        private void HandleLetterOnOwnerChanged(Letter L, int owner, int oldOwner)
        {
            OnLetterOwnerChanged(this, L, owner, oldOwner);
        }
        private void HandleOnLetterValidated(Letter L)
        {
            OnLetterValidated(this, L);
        }

        public Letter getLetter(int x, int y) { return getLetter(new Vector2I(x, y)); }
        /// <summary>
        /// A dictionary lookup, so any coordinates, including ones off the grid, just give null
        /// when empty.
        /// </summary>
        public Letter getLetter(Vector2I pos)
        {
            Letter letter;
            return _letters.TryGetValue(pos, out letter) ? letter : null;
        }

        /// <summary>
        /// Throws for null or non-board positions instead of returning null.
        /// </summary>
        public Letter getLetter(LetterPosition P)
        {
            if ((P == null) || !(P is LetterBoardPosition)) {
                throw new InvalidOperationException("invalid position / " + P);
            }

            Vector2I pos = (P as LetterBoardPosition).pos;
            Letter letter;
            return _letters.TryGetValue(pos, out letter) ? letter : null;
        }


        /// <summary>
        /// Throws for a null letter, a non-board position or an occupied cell; in that case nothing
        /// is changed.
        /// </summary>
        public void addLetter(bool isNew, Letter L, LetterPosition P)
        {
            if (L == null) { throw new InvalidOperationException("cannot add : null letter"); }
            if ((P == null) || !(P is LetterBoardPosition)) {
                throw new InvalidOperationException("cannot add : invalid position / " + P);
            }

            Vector2I pos = (P as LetterBoardPosition).pos;

            if (_letters.ContainsKey(pos)) {
                throw new InvalidOperationException("cannot add : box not empty / " + pos + " / " + L);
            }


            _letters[pos] = L;

            // Validated letters, such as those added by refresh, stay out of the current word.
            if (!L.Validated) 
            {
                _currentWord[L] = pos;
                OnWordChanged (this, _currentWord);
            }



            // The state is set before the board subscribes, so listeners of OnLetterAdded see the
            // letter fully attached.
            L.state = new LetterBoardState(this, (LetterBoardPosition) P);

            L.OnOwnerChanged += HandleLetterOnOwnerChanged;
            L.OnLetterValidated += HandleOnLetterValidated;

            OnLetterAdded(this, L, (LetterBoardPosition) P, isNew);
        }

        /// <summary>
        /// Throws for a non-board position or a validated letter; an empty cell only logs a warning
        /// and returns null.
        /// </summary>
        public Letter removeLetter(LetterPosition P)
        {
            if ((P == null) || !(P is LetterBoardPosition)) { throw new InvalidOperationException("invalid position / " + P); }
            Vector2I pos = ((LetterBoardPosition) P).pos;

            if (_letters.ContainsKey(pos)) {
                Letter letter = _letters[pos];

                if (letter.Validated) { throw new InvalidOperationException("cannot remove : letter is validated / " + letter); }

                _letters.Remove(pos);
                setNull(letter);

                // The word change is reported before the removal event.
                _currentWord.Remove(letter);
                OnWordChanged (this, _currentWord);
                OnLetterRemoved(this, letter, (LetterBoardPosition) P);
                return letter;
            }

            Debug.LogWarningFormat("(remove) no letter at " + pos);
            return null;
        }


        /// <summary>
        /// Both positions must be board positions, the source must hold an unvalidated letter and
        /// the destination must be empty; any failed check throws before anything changes.
        /// </summary>
        public void moveLetter(LetterPosition srcP, LetterPosition dstP)
        {
            if (!(srcP is LetterBoardPosition)) { throw new InvalidOperationException("invalid position / " + srcP); }
            if (!(dstP is LetterBoardPosition)) { throw new InvalidOperationException("invalid position / " + dstP); }

            Vector2I src = (srcP as LetterBoardPosition).pos;
            Vector2I dst = (dstP as LetterBoardPosition).pos;

            if (!_letters.ContainsKey(src)) { throw new InvalidOperationException("no letter in board at " + src); }
            Letter letter = _letters[src];

            if (letter.Validated) { throw new InvalidOperationException("cannot move : letter is validated / " + letter); }


            if (_letters.ContainsKey(dst)) { throw new InvalidOperationException("cannot move : dest box not empty / " + dst); }
            _letters.Remove(src);
            _letters[dst] = letter;

            // The current word entry follows the letter to its new cell, so word checks use the
            // new position.
            _currentWord[letter] = dst;
            OnWordChanged (this, _currentWord);

            letter.state = new LetterBoardState(this, (LetterBoardPosition) dstP);

            OnLetterMoved(this, letter, (LetterBoardPosition) srcP, (LetterBoardPosition) dstP);
        }

        /// <summary>
        /// Merges letters sent as DTOs: an empty cell gets a new validated letter, an occupied cell
        /// keeps its letter and only takes the DTO's owner.
        /// </summary>
        public void refresh(List<wordox.model.dto.BoardLetterDto> board)
        {
            foreach (var L in board) {
                Letter letter = new Letter(L.character[0], L.owner);
                // DTO rows count from the other edge: with height 9, DTO y 0 becomes board y 8 and
                // y 8 becomes 0.
                Vector2I pos = new Vector2I(L.x, height - L.y - 1);
                LetterBoardPosition lbp = new LetterBoardPosition(pos);
                Letter alreadyBoardLetter = getLetter(new LetterBoardPosition(pos));

                if (alreadyBoardLetter == null) {
                    // Validated before it is added, so it skips the current word and the board's
                    // validation handler, which is not attached yet.
                    letter.Validate();
                    addLetter(true, letter, new LetterBoardPosition(pos));
                    OnLetterRefreshed (this, letter, lbp);
                } else {
                    // The owner setter raises the letter's OnOwnerChanged, which the board
                    // forwards as OnLetterOwnerChanged.
                    alreadyBoardLetter.owner = L.owner;
                }
            }
        }

        /// <summary>
        /// True when any current-word letter touches a validated letter above, below, left or
        /// right, or sits on the centre cell; an empty current word gives false.
        /// </summary>
        public bool IsCurrentWordConnected() {
            foreach (Vector2I v in _currentWord.Values)
            {
                Letter letter = getLetter (v.x, v.y+1);
                if (letter!=null && letter.Validated) {
                    return true;
                }
                letter = getLetter (v.x, v.y - 1);
                if (letter!=null && letter.Validated) {
                    return true;
                }
                letter = getLetter (v.x+1, v.y);
                if (letter!=null && letter.Validated) {
                    return true;
                }
                letter = getLetter (v.x-1, v.y);
                if (letter!=null && letter.Validated) {
                    return true;
                }

                // Centre by integer division: a 9 by 9 board has its centre at (4,4), and a width
                // of 10 gives x 5.
                if (v.x == width / 2 && v.y == height / 2) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks that the current word's cells lie on one row or column, in the order the
        /// dictionary yields them; zero or one cell always counts as aligned.
        /// </summary>
        public bool IsCurrentWordAligned ()
        {
            List<Vector2I> cellIndexes = _currentWord.Values.ToList<Vector2I> ();
            if (cellIndexes.Count < 2) {
                return true;
            }
            if (cellIndexes.Count < 3) {
                if (cellIndexes [0].x != cellIndexes [1].x &&
                    cellIndexes [0].y != cellIndexes [1].y) {
                    return false;
                } else {
                    return true;
                }
            }
            // The direction comes from the first two cells; each later cell must then share y
            // (horizontal) or x (vertical) with the one before it.
            bool isDirHorizontal = cellIndexes [0].y == cellIndexes [1].y;
            for (int i = 2; i < cellIndexes.Count; ++i) {
                if (isDirHorizontal) {
                    if (cellIndexes [i - 1].y != cellIndexes [i].y) {
                        return false;
                    }
                } else {
                    if (cellIndexes [i - 1].x != cellIndexes [i].x) {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks for gaps along the current word's line, direction taken from the first two cells;
        /// fewer than two cells pass.
        /// </summary>
        public bool IsCurrentWordHaveNotSpace() {
            bool ok = true;
            List<Vector2I> cellIndexes = _currentWord.Values.ToList<Vector2I> ();
            if (cellIndexes.Count < 2) {
                return true;
            }
            bool isDirX = cellIndexes [0].y == cellIndexes [1].y;
            int direction = isDirX ? cellIndexes [0].y : cellIndexes [0].x;
            List<int> cellsXorY = cellIndexes.Select<Vector2I, int>(
                delegate(Vector2I it) {
                    return isDirX ? it.x : it.y;
                }
            ).ToList<int>();
            // The coordinates along the line are sorted, and every cell from the lowest to just
            // below the highest must hold a board letter or be a current cell. Example: x values
            // 2, 3 and 5 on row 4 check x 2, 3 and 4, so (4,4) must already hold a letter.
            cellsXorY.Sort ();
            int posXorY = cellsXorY [0];
            while (posXorY < cellsXorY [cellsXorY.Count - 1] && ok) {
                if (isDirX) {
                    if (getLetter (posXorY, direction) == null && !cellsXorY.Exists (it => it == posXorY)) {
                        ok = false;
                    }
                } else {
                    if (getLetter (direction, posXorY) == null && !cellsXorY.Exists (it => it == posXorY)) {
                        ok = false;
                    }
                }
                posXorY++;
            }
            return ok;

        }
    }
}

using System;

namespace wordox.model
{
    /// <summary>
    /// Records that a letter sits on a given board at a given cell. Equality needs the same board
    /// reference and an equal position. The hash combines both.
    /// </summary>
    public class LetterBoardState : LetterState
    {
        public readonly Board board;
        public readonly LetterBoardPosition pos;

        public LetterBoardState(Board board, LetterBoardPosition pos)
        {
            this.board = board;
            this.pos = pos;
        }

        public LettersContainer container
        {
            get { return this.board; }
        }

        public LetterPosition position
        {
            get { return this.pos; }
        }

        public override bool Equals(object obj)
        {
            return obj is LetterBoardState && ((LetterBoardState) obj).container == container && ((LetterBoardState) obj).position.Equals(this.pos);
            
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is (board hash * 397) XOR position
            // hash.
            return board.GetHashCode() * 397 ^ pos.GetHashCode();
        }
    }
}

/*
 * Identifies a board cell by its coordinates, with equality and hashing taken from the Vector2I so
 * two instances for one cell compare equal.
 */
using commons.utils;

namespace wordox.model
{
    public sealed class LetterBoardPosition : LetterPosition
    {
        public readonly Vector2I pos;

        public LetterBoardPosition(Vector2I pos)
        {
            this.pos = pos;
        }

        public override bool Equals(object obj)
        {
            return obj is LetterBoardPosition && (obj as LetterBoardPosition).pos.Equals(pos);
        }

        public override int GetHashCode()
        {
            return pos.GetHashCode();
        }

        public override string ToString()
        {
            return pos.ToString();
        }
    }
}

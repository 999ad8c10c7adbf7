/*
 * Identifies a rack slot by its index, with value equality and a copy constructor.
 */
namespace wordox.model
{
    public sealed class LetterRackPosition : LetterPosition
    {
        public readonly int index;

        public LetterRackPosition(int idx)
        {
            this.index = idx;
        }

        public LetterRackPosition(LetterRackPosition p) { index = p.index; }

        public override bool Equals(object obj)
        {
            return obj is LetterRackPosition && (obj as LetterRackPosition).index == this.index;
        }

        public override int GetHashCode()
        {
            return index.GetHashCode();
        }

        public override string ToString()
        {
            // Prints the index in brackets, for example "[3]".
            return string.Format("[{0}]", index);
        }
    }
}

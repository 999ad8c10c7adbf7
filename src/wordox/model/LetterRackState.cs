/*
 * Records that a letter sits in a given rack at a given slot, the rack counterpart of
 * LetterBoardState.
 */
namespace wordox.model
{
    public class LetterRackState : LetterState
    {
        public readonly Rack rack;
        public readonly LetterPosition pos;

        public LetterRackState(Rack rack, LetterRackPosition pos)
        {
            this.rack = rack;
            this.pos = pos;
        }

        public LettersContainer container
        {
            get { return this.rack; }
        }

        public LetterPosition position
        {
            get { return this.pos; }
        }

        public override bool Equals(object obj)
        {
            // Container and position are compared with ==, whereas LetterBoardState compares
            // positions with Equals.
            return obj is LetterRackState && (obj as LetterRackState).container == container && (obj as LetterRackState).position == pos;
        }

        public override int GetHashCode()
        {
            // Computed as (rack hash * 397) XOR position hash, since multiplication binds first.
            return rack.GetHashCode() * 397 ^ pos.GetHashCode();
        }
    }
}

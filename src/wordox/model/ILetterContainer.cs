/*
 * A letter state pairs a container with a position; containers get, add, remove and move letters
 * by position.
 */
namespace wordox.model
{
	public interface LetterState 
	{
		LettersContainer container { get; }
		LetterPosition position { get; }
	}

	public interface LettersContainer
	{
		Letter getLetter(LetterPosition P);
		void addLetter(bool isNew, Letter L, LetterPosition P);
		Letter removeLetter(LetterPosition P);
		void moveLetter(LetterPosition srcP, LetterPosition dstP);
	}
}

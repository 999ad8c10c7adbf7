namespace wordox.model
{
    /// <summary>
    /// Place of a letter inside a container: a rack slot or a board cell.
    /// </summary>
    public abstract class LetterPosition
    {
    }
}

namespace wordox.model
{
    /// <summary>
    /// What makes a tile special (centre, star, vortex); a plain tile has none.
    /// </summary>
    public abstract class TileSpecialElement
    {
    }
}

/// <summary>
/// Any class implementing this interface is able to AddExclusivity and FreeExclusivity safely.
/// </summary>
public interface IAnimWithExclusivityBehavior
{
    /// <summary>
    /// Both methods take the layer as a plain int; the type enforces no range.
    /// </summary>
    void FreeExclusivity(int layer);

    void AddExclusivity(int layer);
}

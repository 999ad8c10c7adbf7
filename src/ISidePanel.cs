/// <summary>
/// Panel contract with show and hide calls plus a flag reporting whether it is shown.
/// </summary>
public interface ISidePanel
{
    void Show ();
    void Hide ();
    bool IsShowed { get; }
}

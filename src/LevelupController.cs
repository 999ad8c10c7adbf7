/// <summary>
/// Window controller bound to LevelupWindow, with no members of its own.
/// </summary>
public class LevelupController : AbstractControllerWindow<LevelupWindow> { }

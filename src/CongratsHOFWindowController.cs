/// <summary>
/// Window controller bound to CongratsHOFWindow, with no members of its own.
/// </summary>
public class CongratsHOFWindowController : AbstractControllerWindow<CongratsHOFWindow>
{
}

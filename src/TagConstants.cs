/// <summary>
/// Each string must match a tag defined in the Unity tag manager exactly, case included;
/// FindGameObjectWithTag throws for an undefined tag.
/// </summary>
public static class TagConstants
{
    /// <summary>
    /// Used to access the Overlay Canvas in which most temporary UI elements are drawn.
    /// </summary>
    public const string CANVAS = "Canvas";

    /// <summary>
    /// Tag added to temporary ProfileController popup
    /// </summary>
    public const string PROFILE_CONTAINER = "ProfileContainer";

	/// <summary>
	/// Tag added to temporary popups
	/// </summary>
	public const string POPUP_CONTAINER = "PopupContainer";

    public const string PROFILE_ME = "ProfileMe";

    public const string SPLASH = "Splash";
}

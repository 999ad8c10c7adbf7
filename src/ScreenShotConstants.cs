/// <summary>
/// Holds a single string constant naming the level-up screenshot.
/// </summary>
public static class ScreenShotConstants
{
	public const string  SCREENSHOT_LEVEL_UP = "ScreenShot_LevelUp";
}

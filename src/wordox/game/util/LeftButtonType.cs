/*
 * Choices for the left button: publish, quit, or no button.
 */
namespace wordox.game.util
{
	public enum LeftButtonType
	{
		PUBLISH,
		QUIT,
		NOTHING,
	}
}

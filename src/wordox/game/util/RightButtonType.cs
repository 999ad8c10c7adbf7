/*
 * Choices for the right button: rematch, continue, OK, or no button.
 */
namespace wordox.game.util
{
	public enum RightButtonType
	{
		REMATCH,
		CONTINUE,
		OK,
		NOTHING,
	}
}

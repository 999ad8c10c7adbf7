/*
 * Player colors with explicit values 0 to 4, where GREY is 0.
 */
namespace wordox.globals
{
	public enum EPlayerColor
	{
		GREY = 0,
		PINK = 1,
		BLUE = 2,
		ORANGE = 3,
		GREEN = 4,
	}
}

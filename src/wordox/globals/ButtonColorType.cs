/*
 * Button color styles, and the left or right position of a button.
 */
namespace wordox.globals
{
	public enum ButtonColorType
	{
		GRAY,
		GREEN,
		RED,
		BLUE,
		BLUE_2,
		FB_BLUE,
		WHITE
	}
	
	public enum ButtonPosition
	{
		LEFT,
		RIGHT
	}
}

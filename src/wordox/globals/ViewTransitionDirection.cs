/*
 * Direction of a view transition, or None for no direction.
 */
namespace wordox.globals
{
	public enum ViewTransitionDirection
	{
		None,
		RightToLeft,
		LeftToRight,
	}
}

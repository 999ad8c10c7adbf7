using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// The scroller has scrolled.
	/// </summary>
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

	/// <summary>
	/// The scroller has started or stopped scrolling.
	/// </summary>
	public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

	/// <summary>
	/// The scroller has snapped to a cell.
	/// </summary>
	public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);

	/// <summary>
	/// The scroller has started or stopped tweening.
	/// </summary>
	public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}

using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Each cell's view indicates the visibility has changed.
	/// </summary>
	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

	/// <summary>
	/// Each cell's view indicates that it will be recycled.
	/// </summary>
	public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);
}

/*
 * A ScrollRect that scrolls along one axis only hands drags that start mostly along the other axis
 * to its ancestors. OnBeginDrag compares the horizontal and vertical travel from the press point
 * and sets _isDragging. OnDrag and OnEndDrag then either run the ScrollRect behaviour or forward
 * the same event through SendMessageUpwards, starting at the parent. OnEndDrag clears the flag
 * afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The handler interfaces are listed again so the event system calls these new methods instead of
/// the hidden ScrollRect ones.
/// </summary>
public class IceScrollRectOrientationBloker : ScrollRect, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	protected bool _isDragging;

	public bool IsDragging { get { return _isDragging; } }

	public new void OnBeginDrag (PointerEventData eventData)
	{
		bool hasAParent = transform.parent != null;

		if (hasAParent && !horizontal && vertical)
		{
			// Vertical-only: a drag with more horizontal than vertical travel goes to the parent,
			// and equal travel stays here.
			if (Math.Abs (eventData.pressPosition.y - eventData.position.y) < Math.Abs (eventData.pressPosition.x - eventData.position.x))
			{
				_isDragging = false;
				transform.parent.SendMessageUpwards( "OnBeginDrag", eventData, SendMessageOptions.DontRequireReceiver );
				return;
			}
		}
		if (hasAParent && horizontal && !vertical)
		{
			if (Math.Abs (eventData.pressPosition.y - eventData.position.y) > Math.Abs (eventData.pressPosition.x - eventData.position.x))
			{
				_isDragging = false;
				transform.parent.SendMessageUpwards( "OnBeginDrag", eventData, SendMessageOptions.DontRequireReceiver );
				return;
			}
		}
		
		
		// Rects that scroll on both axes or neither, and objects without a parent, always keep the
		// drag.
		_isDragging = true;
		eventData.pointerDrag = gameObject;
		base.OnBeginDrag( eventData );
	}

	public new void OnDrag (PointerEventData eventData)
	{
		// A drag passed to the parent is forwarded to it for its whole length, not checked again.
		if (_isDragging){ base.OnDrag (eventData); }
		else if (transform.parent != null){ transform.parent.SendMessageUpwards( "OnDrag", eventData, SendMessageOptions.DontRequireReceiver ); }
	}

	public new void OnEndDrag (PointerEventData eventData)
	{
		if (_isDragging){ base.OnEndDrag (eventData); }
		else if (transform.parent != null){ transform.parent.SendMessageUpwards( "OnEndDrag", eventData, SendMessageOptions.DontRequireReceiver ); }
		_isDragging = false;
}
}

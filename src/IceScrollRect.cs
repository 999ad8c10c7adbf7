using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tracks dragging itself because ScrollRect.OnEndDrag is not reliably called on pointer release.
/// </summary>
public class IceScrollRect : UnityEngine.UI.ScrollRect, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region fields
    protected bool _isDragging;
    #endregion

    #region properties
    //We are hiding the ScrollRect.isDragging member with our own as the event system
    //does not seem to call the ScrollRect.OnEndDrag event when the user ends to click and release the pointer button.
    public bool IsDragging
    {
        get { return _isDragging; }
    }
    #endregion

    #region methods
    #region events
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Claims the drag so later drag events come here rather than to a parent or child.
        eventData.pointerDrag = gameObject;
        base.OnBeginDrag(eventData);
        // Set only after the base begins the drag, and cleared in OnEndDrag after the base ends
        // it.
        _isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        _isDragging = false;
    }
    #endregion
    #endregion
}

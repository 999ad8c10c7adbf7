/*
 * Passes a UI drag to three events: one when it begins, one for each movement and one when it
 * ends.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragController : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
	[Serializable]
	public class MovementEvent : UnityEvent<Vector2>
	{}

	[SerializeField] public MovementEvent onBeginMove;
	[SerializeField] public MovementEvent onMove;
	[SerializeField] public MovementEvent onEndMove;

	public void OnBeginDrag(PointerEventData eventData)
	{
		// The pointer's delta is its movement since the previous event, so listeners get steps of
		// motion rather than an offset from where the drag began.
		this.onBeginMove.Invoke(eventData.delta);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this.onEndMove.Invoke(eventData.delta);
	}

	public void OnDrag(PointerEventData eventData)
	{
		this.onMove.Invoke(eventData.delta);
	}
}

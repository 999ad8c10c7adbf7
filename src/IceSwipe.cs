/*
 * Lets the user drag content horizontally between two world-space x limits and, on release,
 * animates it to one limit or the other. The limits come from the left edge of _rtLimitLeft and
 * the right edge of _rtLimitRight. OnDrag moves the content by the pointer delta. OnEndDrag picks
 * a target from the drag direction and position and sets a flag. Update eases toward that target
 * with SmoothDamp until it is within _distToStop, then snaps to it and raises the matching event.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class IceSwipe : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler
{
	[Range(0f,1f)]
	[SerializeField]
	protected float _elasticity = 0.1f;
	[Range(0f,1f)]
	[SerializeField]
	protected float _percToGoLeft = 0.5f;
	[Range(0f,1f)]
	[SerializeField]
	protected float _percToGoRight = 0.5f;
	[SerializeField]
	protected float _distToStop = 1f;
	[SerializeField]
	protected RectTransform _rtDraggableContent;
	[SerializeField]
	protected RectTransform _rtLimitRight;
	[SerializeField]
	protected RectTransform _rtLimitLeft;

	protected float _velocity;
	protected Vector2 _posMouseInitial;
	/// <summary>
	/// Cached on the first read of LimitLeft or LimitRight and never refreshed, so moving the limit
	/// objects later has no effect.
	/// </summary>
	protected float? _limitLeft;
	protected float? _limitRight;
	protected bool _isMustGoRight;
	protected bool _isMustGoLeft;
	protected bool _isDragBegined;

	public event  Action OnLeftIsReached = delegate {};
	public event  Action OnRightIsReached = delegate {};

	public float LimitLeft 
	{
		get 
		{
			if (!_limitLeft.HasValue) 
			{
				InitLimits();
			}
			return _limitLeft.Value; 
		}
	}

	public float LimitRight 
	{
		get 
		{
			if (!_limitRight.HasValue) 
			{
				InitLimits();
			}
			return _limitRight.Value; 
		}
	}

	protected void InitLimits()
	{
		var corners = new Vector3[4];
		
		_rtLimitRight.GetWorldCorners(corners);
		_limitRight = corners[2].x;
		
		_rtLimitLeft.GetWorldCorners(corners);
		_limitLeft = corners[0].x;
	}

	protected void Update()
	{
		Vector3 posCur = _rtDraggableContent.position ;
		Vector3 posTo = _rtDraggableContent.position;

		// Right is checked first, so if both flags are set the content heads right; only the x
		// coordinate changes, and _elasticity serves as the SmoothDamp smooth time.
		if (_isMustGoRight)
		{
			posTo[0] = LimitRight;
			posCur[0] = Mathf.SmoothDamp( posCur[0], posTo[0], ref _velocity, _elasticity, Mathf.Infinity, Time.deltaTime );

			// Within _distToStop the content jumps exactly to the limit, and the event fires once
			// because the flag is cleared.
			if (Math.Abs ( posTo[0] - posCur[0] ) < _distToStop)
			{
				_isMustGoRight = false;
				_rtDraggableContent.position = posTo;
				OnRightIsReached();
			}
			else
			{
				_rtDraggableContent.position = posCur;
			}

			return;
		}

		if (_isMustGoLeft)
		{
			posTo[0] = LimitLeft;
			posCur[0] = Mathf.SmoothDamp( posCur[0], posTo[0], ref _velocity, _elasticity, Mathf.Infinity, Time.deltaTime );

			if (Math.Abs ( posTo[0] - posCur[0] ) < _distToStop)
			{
				_isMustGoLeft = false;
				_rtDraggableContent.position = posTo;
				OnLeftIsReached();
			}
			else
			{
				_rtDraggableContent.position = posCur;
			}
			return;
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		_isDragBegined = true;

		// A mostly vertical start is also sent up to the parent, but this object still moves the
		// content for the rest of the drag; a horizontal start cancels any snap in progress.
		if (Math.Abs (eventData.pressPosition.y - eventData.position.y) > Math.Abs (eventData.pressPosition.x - eventData.position.x))
		{
			transform.parent.SendMessageUpwards( "OnBeginDrag", eventData, SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			_isMustGoRight = _isMustGoLeft = false;
		}
	}

    public void OnDrag (PointerEventData eventData)
    {
    	Vector3 posCur = _rtDraggableContent.position;
    	Vector3 posTo = new Vector3( posCur.x + eventData.delta.x, posCur.y, posCur.z );

    	posTo.x = Mathf.Clamp(posTo.x,LimitLeft,LimitRight);

		// A move that would reach or pass a limit is dropped rather than applied at the limit, so
		// the content stays at its previous position.
		if (LimitLeft < posTo.x && posTo.x < LimitRight)
		{
	        _rtDraggableContent.position = posTo;
		}
    }

    public void OnEndDrag (PointerEventData eventData)
    {
		if (!_isDragBegined){ return; }

    	Vector3 posCur = _rtDraggableContent.position;

		// Thresholds as fractions of the span between the limits. Example: limits 0 and 400 with
		// _percToGoRight 0.5 give 200, so a rightward drag released at x 250 goes right and one
		// released at x 150 goes left.
		var limleft = LimitLeft + (LimitRight - LimitLeft) * _percToGoLeft;
		var limright = LimitLeft + (LimitRight - LimitLeft) * _percToGoRight;

    	// A negative pressPosition.x minus position.x means the pointer moved right. A leftward
    	// drag not past limleft goes back right, and a release with no horizontal travel goes
    	// left.
    	if (eventData.pressPosition.x - eventData.position.x < 0.0f && posCur.x >= limright) {
    		_isMustGoRight = true;
    	} else if (eventData.pressPosition.x - eventData.position.x > 0.0f && posCur.x <= limleft) {
    		_isMustGoLeft = true;
    	} else if (eventData.pressPosition.x - eventData.position.x > 0.0f) {
    		_isMustGoRight = true;
    	} else {
    		_isMustGoLeft = true;
    	}

    	_isDragBegined = false;
    }

	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
		// Clearing the velocity stops a later snap from starting with speed left over from the
		// previous one.
		_velocity = 0f;
		transform.parent.SendMessageUpwards( "OnPopulateDragThreshold", eventData, SendMessageOptions.DontRequireReceiver );
	}

	public void SetInstantlyIn(Vector2 anchoredPosition)
	{
		_isMustGoRight = _isMustGoLeft = false;
		// Sets anchoredPosition rather than world position, and stops any snap without raising an
		// event.
		_rtDraggableContent.anchoredPosition = anchoredPosition;
	}

	public void SetManuallyGoRight()
	{
		_isMustGoRight = true;
		_isMustGoLeft = false;
	}

	public void SetManuallyGoLeft()
	{
		_isMustGoRight = false;
		_isMustGoLeft = true;
	}

}

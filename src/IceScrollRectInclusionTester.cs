/*
 * Tracks where this UI element sits relative to its parent ScrollRect's viewport and to that
 * ScrollRect's content, and raises events when that relation changes. Awake finds the nearest
 * ScrollRect above it, subscribes OnSrChanged to its onValueChanged and runs it once to seed the
 * state flags. OnDestroy removes that subscription. Each call builds world-space rects for the
 * viewport, the content and this element, then tests two opposite corners of the element against
 * each. Both corners in means totally inside, neither means totally outside, and exactly one means
 * partially inside; per-test flags remember the last result so "Go" events fire on a change and
 * "Stay" events on each call while it holds.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class IceScrollRectInclusionTester : MonoBehaviour
{
	/// <summary>
	/// Each switch gates both the events and the flag updates of its test; while a test is off, its
	/// flags keep their last values.
	/// </summary>
	[SerializeField]
	protected bool _isActivatedPanelOverlapTest = true;

	[SerializeField]
	protected bool _isActivatedPanelInclusionTest = true;

	[SerializeField]
	protected bool _isActivatedContentOverlapTest = true;

	[SerializeField]
	protected bool _isActivatedContentInclusionTest = true;

	protected RectTransform _rtSrPanel;
	protected RectTransform _rtThis;
	protected ScrollRect _srPanel;

	/// <summary>
	/// Last classification results, all starting false, so the first evaluation of an active test
	/// raises the matching "Go" event if the element already qualifies.
	/// </summary>
	protected bool _isTotallyInsidePanel; 
	protected bool _isTotallyOutsidePanel;
	protected bool _isPartiallyInsidePanel; 

	protected bool _isTotallyInsideContent;
	protected bool _isTotallyOutsideContent;
	protected bool _isPartiallyInsideContent; 

	/// <summary>
	/// Corner inset: subtracted from the bottom-right corner and added to the top-left one, which
	/// moves each corner one unit toward the rect's middle.
	/// </summary>
	protected static Vector2 VecOneRect { get { return new Vector2 (1f, -1f); } }


	/// <summary>
	/// Events start as empty delegates so they can be raised without a null check; each receives
	/// the element's rect and the ScrollRect's normalized position.
	/// </summary>
	public event  Action<Rect,Vector2> OnGoTotallyInsidePanel = delegate(Rect a, Vector2 b) {};
	public event  Action<Rect,Vector2> OnGoTotallyOutsidePanel = delegate(Rect a, Vector2 b) {};
	public event  Action<Rect,Vector2> OnStayTotallyInsidePanel = delegate(Rect a, Vector2 b) {};

	public event  Action<Rect,Vector2> OnGoTotallyInsideContent = delegate(Rect a, Vector2 b) {};
	public event  Action<Rect,Vector2> OnGoTotallyOutsideContent = delegate(Rect a, Vector2 b) {};
	public event  Action<Rect,Vector2> OnStayTotallyInsideContent = delegate(Rect a, Vector2 b) {};


	public event  Action<Rect,Vector2> OnGoPartiallyInsidePanel = delegate(Rect a,Vector2 b) {};
	public event  Action<Rect,Vector2> OnGoPartiallyOutsidePanel = delegate(Rect a,Vector2 b) {};
	public event  Action<Rect,Vector2> OnStayPartiallyInsidePanel = delegate(Rect a,Vector2 b) {};

	/// <summary>
	/// Partial content events also pass the content rect as their second argument.
	/// </summary>
	public event  Action<Rect,Rect,Vector2> OnGoPartiallyInsideContent = delegate(Rect a,Rect b,Vector2 c) {};
	public event  Action<Rect,Rect,Vector2> OnGoPartiallyOutsideContent = delegate(Rect a,Rect b,Vector2 c) {};
	public event  Action<Rect,Rect,Vector2> OnStayPartiallyInsideContent = delegate(Rect a,Rect b,Vector2 c) {};

	protected void Awake()
	{
		_rtThis = transform as RectTransform;
		_srPanel = GetComponentInParent<ScrollRect>();

		// Without a ScrollRect the component logs and never subscribes, and OnDestroy's null check
		// then skips the removal.
		if (_srPanel == null)
		{
			Debug.LogError( "no ScrollRect in parents, ScrollRect is necessary for this script" );
			return;
		}
		
		_rtSrPanel = _srPanel.transform as RectTransform;

		_srPanel.onValueChanged.AddListener( OnSrChanged );

		// Seeds the flags before any scrolling; "Go" events raised here reach only handlers
		// attached before this point.
		OnSrChanged( Vector2.zero );
	}

	protected void OnDestroy()
	{
		if (_srPanel == null) { return; }

		_srPanel.onValueChanged.RemoveListener( OnSrChanged );
	}
	
	public void OnSrChanged( Vector2 posRelSr )
	{
		// A disabled component stays subscribed but ignores changes, so its flags keep their
		// values until it is enabled and the ScrollRect moves again.
		if (!enabled){ return; }

		var corners = new Vector3[4];

		_rtSrPanel.GetWorldCorners(corners);

		// Builds a Rect with x at the left edge, y at the top edge and a negative height, so min
		// is the top-left corner and max the bottom-right. Example: world corners (0,0) and
		// (100,200) give Rect(0,200,100,-200).
		var rectSrPanel = new Rect(corners[0].x,corners[2].y, corners[2].x - corners[0].x, -(corners[2].y - corners[0].y));

		_srPanel.content.GetWorldCorners(corners);

		var rectContent = new Rect(corners[0].x,corners[2].y, corners[2].x - corners[0].x, -(corners[2].y - corners[0].y));

		_rtThis.GetWorldCorners(corners);

		var rectThis = new Rect(corners[0].x,corners[2].y, corners[2].x - corners[0].x, -(corners[2].y - corners[0].y));

		// Contains with allowInverse accepts the negative height. The inset keeps an element whose
		// edge lies exactly on a boundary counted as inside, because Contains excludes the right
		// and top edges. Example: element corners (10,50) and (90,150) test (89,51) and (11,149),
		// and both fall inside the panel above. Only these two corners are tested, so an element
		// larger than the panel, with both corners beyond it, is classed as totally outside.
		bool IsUpperContainedInPanel = rectSrPanel.Contains(rectThis.max - VecOneRect,true);
		bool IsLowerContainedInPanel = rectSrPanel.Contains(rectThis.min + VecOneRect,true);

		bool IsUpperContainedInContent = rectContent.Contains(rectThis.max - VecOneRect,true);
		bool IsLowerContainedInContent = rectContent.Contains(rectThis.min + VecOneRect,true);

		if (_isActivatedPanelInclusionTest)
		{
			if (IsUpperContainedInPanel && IsLowerContainedInPanel)
			{
				if (!_isTotallyInsidePanel)
				{
					OnGoTotallyInsidePanel( rectThis, posRelSr );
				}
				else
				{
					OnStayTotallyInsidePanel( rectThis, posRelSr );
				}
	
				_isTotallyInsidePanel = true;
			}
			else
			{
				_isTotallyInsidePanel = false;
			}
	
			// Totally outside has no Stay event; the flag only stops the Go event from repeating.
			if (!IsUpperContainedInPanel && !IsLowerContainedInPanel)
			{
				if (!_isTotallyOutsidePanel)
				{
					OnGoTotallyOutsidePanel( rectThis, posRelSr );
				}
	
				_isTotallyOutsidePanel = true;
			}
			else
			{
				_isTotallyOutsidePanel = false;
			}
		}

		if (_isActivatedContentInclusionTest)
		{
			if (IsUpperContainedInContent && IsLowerContainedInContent)
			{
				if (!_isTotallyInsideContent)
				{
					OnGoTotallyInsideContent( rectThis, posRelSr );
				}
				else
				{
					OnStayTotallyInsideContent( rectThis, posRelSr );
				}

				_isTotallyInsideContent = true;
			}
			else
			{
				_isTotallyInsideContent = false;
			}

			if (!IsUpperContainedInContent && !IsLowerContainedInContent)
			{
				if (!_isTotallyOutsideContent)
				{
					OnGoTotallyOutsideContent( rectThis, posRelSr );
				}

				_isTotallyOutsideContent = true;
			}
			else
			{
				_isTotallyOutsideContent = false;
			}
		}
		


		if (_isActivatedPanelOverlapTest)
		{
			// XOR: exactly one corner inside means partial. Example: moving the element above to y
			// 150..250 tests (89,151), which is inside, and (11,249), which is outside the panel's
			// top at 200.
			if (IsUpperContainedInPanel ^ IsLowerContainedInPanel)
			{
				if (!_isPartiallyInsidePanel)
				{
					OnGoPartiallyInsidePanel( rectThis, posRelSr );
				}
				else
				{
					OnStayPartiallyInsidePanel( rectThis, posRelSr );
				}

				_isPartiallyInsidePanel = true;
			}
			else
			{
				// Leaving the partial state in either direction, to fully inside or to fully
				// outside, raises GoPartiallyOutside once.
				if (_isPartiallyInsidePanel)
				{
					OnGoPartiallyOutsidePanel( rectThis, posRelSr );
				}

				_isPartiallyInsidePanel = false;
			}
		}

		if (_isActivatedContentOverlapTest)
		{
			if (IsUpperContainedInContent ^ IsLowerContainedInContent)
			{
				if (!_isPartiallyInsideContent)
				{
					OnGoPartiallyInsideContent( rectThis, rectContent, posRelSr );
				}
				else
				{
					OnStayPartiallyInsideContent( rectThis, rectContent, posRelSr );
				}

				_isPartiallyInsideContent = true;
			}
			else
			{
				if (_isPartiallyInsideContent)
				{
					OnGoPartiallyOutsideContent( rectThis, rectContent, posRelSr );
				}

				_isPartiallyInsideContent = false;
			}
		}

	}

}

/*
 * Scrubs an Animator with vertical drags: dragging up or down starts a parameter-driven transition
 * and sets the playing state's normalized time in proportion to the drag distance. Awake puts the
 * Animator in playback mode. OnBeginDrag leaves that mode briefly to set the direction's bool, let
 * the transition start and adopt its target state, and OnDrag then repositions that state on every
 * move. On release, AnimRecovery compares the final pointer position with an earlier one to decide
 * whether the motion finishes or reverses, and leaves the Animator running. Drags are accepted
 * only when they start inside the active area of an enabled direction.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class IceVDragAnimated : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler, ICanvasRaycastFilter
{
	[Space(0)]
	[Header("Drag To Anim Speed",order = 1)]
	[SerializeField]
	protected RectTransform _panelSpeedRef;

	[SerializeField]
	protected float _dividerOnSpeedRef = 2;
	[Space(10)]
	[SerializeField]
	protected Animator _animator;

	/// <summary>
	/// Only Awake writes this value here. Update and OnDrag compare it with _stepNbLast and react
	/// when it changes between checks.
	/// </summary>
	[Space(10)]
	[HideInInspector]
	[SerializeField]
	protected float _stepNb;

	[SerializeField]
	protected string _nameToGoUp;
	[Space(-10)]
	[Header("To Up Anim Bool Parameters",order = 1)]
	[SerializeField]
	protected bool _isToGoUpActive = true;
	[SerializeField]
	protected bool _valueToGoUp = true;
	/// <summary>
	/// Active areas are fractions of this rect, where (0,0) is the bottom-left corner and (1,1) the
	/// top-right.
	/// </summary>
	[SerializeField]
	protected Vector2 _activeAreaMinToGoUp = Vector2.zero;
	[SerializeField]
	protected Vector2 _activeAreaMaxToGoUp = Vector2.one;
	
	[SerializeField]
	protected string _nameToGoDown;
	[Space(-10)]
	[SerializeField]
	[Header("To Down Anim Bool Parameters",order = 1)]
	protected bool _isToGoDownActive = true;
	[SerializeField]
	protected bool _valueToGoDown = true;
	[SerializeField]
	protected Vector2 _activeAreaMinToGoDown = Vector2.zero;
	[SerializeField]
	protected Vector2 _activeAreaMaxToGoDown = Vector2.one;
	
	/// <summary>
	/// The last two drag positions; AnimRecovery compares the older one with the release point.
	/// </summary>
	protected Vector2 _posLastDrag = Vector2.zero;
	protected Vector2 _posLastLastDrag = Vector2.zero;
	protected bool _isToUp;
	protected float _vsizeDiv;
	protected float _posrelAnim;
	protected int _statenamehash;

	/// <summary>
	/// Drag direction: 1 for up and -1 for down, starting at -1.
	/// </summary>
	protected float _dir;

	protected bool _hadBegin;

	protected float _stepNbLast;
	protected float _stepDiff;

	/// <summary>
	/// Lets one step change pass in OnDrag without ending the drag; it is set when a new drag
	/// reverses direction.
	/// </summary>
	protected bool _mustNotStopNextStep;

	public bool IsToGoUpActive { get { return _isToGoUpActive; } set { _isToGoUpActive = value; } }
	public bool IsToGoDownActive { get { return _isToGoDownActive; } set { _isToGoDownActive = value; } }

	protected Vector2 LocalAreaMinPosToGoUp
	{
		get
		{
			Vector2 posReturned;
	
	        RectTransform rtCurrent = transform as RectTransform;	
			Rect rectCur = rtCurrent.rect;
			// Converts fractions into a position relative to the rect's center. Example: size
			// 200×100 and fraction (0,0.5) give (-100,0).
			posReturned = -rectCur.size / 2f + Vector2.Scale( rectCur.size, _activeAreaMinToGoUp );
	
			return posReturned;
		}
	}

	protected Vector2 LocalAreaMaxPosToGoUp
	{
		get
		{
			Vector2 posReturned;
	
	        RectTransform rtCurrent = transform as RectTransform;	
			Rect rectCur = rtCurrent.rect;
			posReturned = -rectCur.size / 2f + Vector2.Scale( rectCur.size, _activeAreaMaxToGoUp );
	
			return posReturned;
		}
	}
	
	protected Vector2 LocalAreaMinPosToGoDown
	{
		get
		{
			Vector2 posReturned;
	
	        RectTransform rtCurrent = transform as RectTransform;	
			Rect rectCur = rtCurrent.rect;
			posReturned = -rectCur.size / 2f + Vector2.Scale( rectCur.size, _activeAreaMinToGoDown );
	
			return posReturned;
		}
	}
	
	protected Vector2 LocalAreaMaxPosToGoDown
	{
		get
		{
			Vector2 posReturned;
	
	        RectTransform rtCurrent = transform as RectTransform;	
			Rect rectCur = rtCurrent.rect;
			posReturned = -rectCur.size / 2f + Vector2.Scale( rectCur.size, _activeAreaMaxToGoDown );
	
			return posReturned;
		}
	}

	protected void Awake()
	{
		_stepDiff = _stepNbLast = _stepNb = 0f;
		_dir = -1f;
		_mustNotStopNextStep = false;
		_animator.StartPlayback();
		_statenamehash = _animator.GetCurrentAnimatorStateInfo(0).nameHash;
	}

	public void Update()		
	{
		_stepDiff = _stepNb - _stepNbLast;
		_stepNbLast = _stepNb;

		// Both Update and OnDrag advance _stepNbLast, so a change is seen by whichever of them
		// runs first.
		if (_stepDiff != 0f)
		{
			Debug.LogError ("+++ update, freeze step diff +++ : " + _stepNb + " / " + _stepDiff);
			_animator.StartPlayback();
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		// Every point is accepted; drag starts are filtered in IsDragValid instead.
		return true;
	}

	protected bool IsDragValid( Vector2 sp )
	{
		RectTransform rt = transform as RectTransform;
		// InverseTransformPoint gives a point relative to the pivot. Adding size × (pivot − 0.5)
		// makes it relative to the center, which matches the area properties. The point is used as
		// given, with no camera conversion.
		Vector3 posWorld = transform.InverseTransformPoint( sp ) + Vector3.Scale( rt.rect.size, rt.pivot - new Vector2( 0.5f, 0.5f ) );
	

		// An area counts only if its bool name is set and its direction is active, and a point
		// inside either area is enough.
		if (!string.IsNullOrEmpty(_nameToGoUp) && _isToGoUpActive)
		{
			if (LocalAreaMinPosToGoUp.x <= posWorld.x && posWorld.x <= LocalAreaMaxPosToGoUp.x)
			{
				if (LocalAreaMinPosToGoUp.y <= posWorld.y && posWorld.y <= LocalAreaMaxPosToGoUp.y)
				{
					return true;
				}
			}
		}
	
		if (!string.IsNullOrEmpty(_nameToGoDown) && _isToGoDownActive)
		{
			if (LocalAreaMinPosToGoDown.x <= posWorld.x && posWorld.x <= LocalAreaMaxPosToGoDown.x)
			{
				if (LocalAreaMinPosToGoDown.y <= posWorld.y && posWorld.y <= LocalAreaMaxPosToGoDown.y)
				{
					return true;
				}
			}
		}
	
		return false;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!IsDragValid( eventData.pressPosition ) || !enabled || (!_isToGoUpActive && !_isToGoDownActive))
		{
			// Clearing pointerDrag stops the event system from sending this press's drag and end
			// events here, and _hadBegin stays false.
			eventData.pointerDrag = null;
			return;
		}

		// Direction of the previous drag, used below to detect a reversal.
		var _diffPrevDrag1 = _dir;

		// A drag of _vsizeDiv units moves normalized time by 1. Example: panel height 600 and
		// divider 2 give 300, so a 30-unit drag moves 0.1.
		_vsizeDiv = _panelSpeedRef.rect.size.y/_dividerOnSpeedRef;
		_hadBegin = true;
		_posLastLastDrag = _posLastDrag = eventData.pressPosition;

		_animator.StopPlayback();
		
		// The first move's delta picks the direction; if neither branch applies, _dir keeps its
		// previous value.
		if (!string.IsNullOrEmpty(_nameToGoUp))
		{
    		if (eventData.delta.y > 0f && _isToGoUpActive)
    		{
    			_animator.SetBool( _nameToGoUp, _valueToGoUp );
    			_dir = 1f;
    		}
    	}
    	
 		if (!string.IsNullOrEmpty(_nameToGoDown))
 		{
    		if (eventData.delta.y < 0f && _isToGoDownActive)
    		{
    			_animator.SetBool( _nameToGoDown, _valueToGoDown );
    			_dir = -1f;
    		}
    	}

		if (_dir != 0f)
		{
			_posrelAnim = _animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime;
			// Update(0) applies the bool so a transition can start, and a non-zero next-state hash
			// means one is under way.
			_animator.Update(0f);
	    	if (_animator.GetNextAnimatorStateInfo( 0 ).nameHash != 0)
	    	{
				_posrelAnim = Mathf.Clamp01( _posrelAnim );

				// On a reversal the clamped time is mirrored, so 0.3 becomes 0.7, and the first
				// step change in OnDrag is tolerated.
				if (_dir != _diffPrevDrag1)
				{
					_posrelAnim = 1f - _posrelAnim;
					_mustNotStopNextStep = true;
				}
				_statenamehash = _animator.GetNextAnimatorStateInfo( 0 ).nameHash;
    			// ClampForever on the target state's first clip makes it hold its last frame once
    			// time reaches the end.
    			_animator.GetNextAnimatorClipInfo( 0 )[0].clip.wrapMode = WrapMode.ClampForever;
    		}

			// Without a transition, the previously stored state is positioned at the current time.
			_animator.Play( _statenamehash, 0, _posrelAnim );
		}

		_animator.StartPlayback();
	}

    public void OnDrag (PointerEventData eventData)
    {
    	if (_dir == 0f) { return; }

		_stepDiff = _stepNb - _stepNbLast;
		_stepNbLast = _stepNb;

		// An unexpected step change ends the drag here. Clearing pointerDrag stops further events
		// for this press, and OnEndDrag runs the recovery directly.
		if (_stepDiff != 0f)
		{
			if (_mustNotStopNextStep)
			{
				_mustNotStopNextStep = false;
			}
			else
			{
				eventData.dragging = false;
				eventData.pointerDrag = null;
				OnEndDrag( eventData );
				return;
			}
		}
		
    	// Only vertical moves update the history, so horizontal-only moves do not overwrite the
    	// older position.
    	if (eventData.delta.y != 0f)
    	{
	    	_posLastLastDrag = _posLastDrag;
	    	_posLastDrag = eventData.position;
    	}

    	// Multiplying by _dir makes dragging in the chosen direction advance time. Example: with
    	// _dir -1 and _vsizeDiv 300, a delta.y of -15 adds 0.05.
    	_posrelAnim = Mathf.Clamp( _posrelAnim + eventData.delta.y * _dir / _vsizeDiv, 0f, 1f );

    	_animator.Play( _statenamehash, 0, _posrelAnim ); 
	}

    public void OnEndDrag (PointerEventData eventData)
    {
    	// _hadBegin blocks a second end for the same drag, for example after OnDrag has already
    	// ended it.
    	if (!_hadBegin) { return; }
    	_hadBegin = false;

    	if (_dir == 0f) { return; }

    	AnimRecovery( eventData.position );
    }

	protected void AnimRecovery( Vector3 position )
	{
		
		// Leaves playback mode and does not re-enter it, so the Animator plays out the rest of the
		// motion on its own.
		_animator.StopPlayback();

		bool isNormalEnd;
		float timeTransitionNormalized;

		if (_dir > 0f)
		{
			// Normal end: the release point is further along the drag direction than the position
			// two moves back.
			isNormalEnd = ((position.y - _posLastLastDrag.y) > 0f);
			
			timeTransitionNormalized = _animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime;
			// Keeps the fractional part and mirrors it, so normalizedTime 1.3 gives 0.3 and then
			// 0.7.
			timeTransitionNormalized -= (int)timeTransitionNormalized;
			timeTransitionNormalized = 1f - timeTransitionNormalized;

			// A normal end leaves the bool at _valueToGoUp; otherwise it is set to the opposite
			// value.
			_animator.SetBool( _nameToGoUp, _valueToGoUp ? isNormalEnd : !isNormalEnd );
		}
		else
		{
			isNormalEnd = ((position.y - _posLastLastDrag.y) < 0f);
			
			timeTransitionNormalized = _animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime;
			timeTransitionNormalized -= (int)timeTransitionNormalized;
			timeTransitionNormalized = 1f - timeTransitionNormalized;

			_animator.SetBool( _nameToGoDown, _valueToGoDown ? isNormalEnd : !isNormalEnd );
		}
    	
    	// On a reversal the new transition starts at once, its target state plays from the
    	// mirrored time, and _dir flips so the next drag detects the change.
    	if (!isNormalEnd) 
    	{
	    	_animator.Update(0f);

    		_statenamehash = _animator.GetNextAnimatorStateInfo(0).nameHash;
	    	_animator.Play( _statenamehash, 0, timeTransitionNormalized ); 

			_dir = -_dir;
		}   	
	}

	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
	}

}

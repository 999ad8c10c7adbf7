/*
 * Drives an Animator state by horizontal dragging. A drag that starts inside an active area sets
 * the right or left bool parameter, chosen by the direction of its first movement. It then stops
 * the animator and moves the resulting state's normalized time with the drag distance. On release,
 * the last movement decides whether the bool is kept or flipped, and some outcomes raise the
 * events. OnBeginDrag has to run first, because it sets _dir, _hsizeDivBy2 and _statenamehash for
 * the later calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IceHDragAnimated : MonoBehaviour,
    IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler,
    ICanvasRaycastFilter
{
    #region delegates
    public delegate void DragAnimatdEvent();
    #endregion

    #region fields
    [SerializeField]
    [Header("Drag To Anim Speed", order = 1)]
    [Space(0, order = 0)]
    protected RectTransform _panelSpeedRef;
    [SerializeField]
    protected float _dividerOnSpeedRef = 2;
    [Space(10, order = 0)]
    [SerializeField]
    protected Animator _animator;
    [SerializeField]
    protected string _nameToGoRight;
    [SerializeField]
    protected string _nameToGoLeft;
    protected bool _isToRight;
    protected float _hsizeDivBy2;
    protected float _posrelAnim;         //normalized time of the animation to play
    protected int _statenamehash;
    /// <summary>
    /// +1 for a right drag, -1 for a left drag, and 0 when no animation was started; OnDrag and
    /// OnEndDrag do nothing at 0.
    /// </summary>
    protected float _dir;
    protected bool _hadBegin;
    [SerializeField]
    [Header("To Right Anim Bool Parameters", order = 1)]
    [Space(-10, order = 0)]
    protected bool _isToGoRightActive = true;
    [SerializeField]
    protected bool _valueToGoRight = true;
    [SerializeField]
    protected Vector2 _activeAreaMinToGoRight = Vector2.zero;
    [SerializeField]
    protected Vector2 _activeAreaMaxToGoRight = Vector2.one;
    [SerializeField]
    [Header("To Left Anim Bool Parameters", order = 1)]
    [Space(-10, order = 0)]
    protected bool _isToGoLeftActive = true;
    [SerializeField]
    protected bool _valueToGoLeft = true;
    [SerializeField]
    protected Vector2 _activeAreaMinToGoLeft = Vector2.zero;
    [SerializeField]
    protected Vector2 _activeAreaMaxToGoLeft = Vector2.one;
    protected Vector2 _posLastDrag = Vector2.zero;
    /// <summary>
    /// Drag position from before the last horizontal move; OnEndDrag compares the release point
    /// with it to find the final direction.
    /// </summary>
    protected Vector2 _posLastLastDrag = Vector2.zero;

    public event DragAnimatdEvent openRight = () => { };
    public event DragAnimatdEvent closeRight = () => { };
    public event DragAnimatdEvent openLeft = () => { };
    public event DragAnimatdEvent closeLeft = () => { };
    #endregion

    #region properties
    public bool IsToGoRightActive
    {
        get { return _isToGoRightActive; }
        set { _isToGoRightActive = value; }
    }

    public bool IsToGoLeftActive
    {
        get { return _isToGoLeftActive; }
        set { _isToGoLeftActive = value; }
    }

    /// <summary>
    /// Turns the fractional min corner into a point relative to the rect's centre. Size 200x100
    /// with fraction (0.25, 0) gives (-50, -50).
    /// </summary>
    protected Vector2 LocalAreaMinPosToGoRight
    {
        get
        {
            var LocalAreaMin = Vector2.zero;
            var rectTransform = transform as RectTransform;
            var canvasRect = rectTransform.rect;
            LocalAreaMin = -canvasRect.size / 2 + Vector2.Scale(canvasRect.size, _activeAreaMinToGoRight);

            return LocalAreaMin;
        }
    }

    protected Vector2 LocalAreaMaxPosToGoRight
    {
        get
        {
            var LocalAreaMax = Vector2.zero;
            var rectTransform = transform as RectTransform;
            var canvasRect = rectTransform.rect;
            LocalAreaMax = -canvasRect.size / 2 + Vector2.Scale(canvasRect.size, _activeAreaMaxToGoRight);

            return LocalAreaMax;
        }
    }

    protected Vector2 LocalAreaMinPosToGoLeft
    {
        get
        {
            var LocalAreaMin = Vector2.zero;
            var rectTransform = transform as RectTransform;
            var canvasRect = rectTransform.rect;
            LocalAreaMin = -canvasRect.size / 2 + Vector2.Scale(canvasRect.size, _activeAreaMinToGoLeft);

            return LocalAreaMin;
        }
    }

    protected Vector2 LocalAreaMaxPosToGoLeft
    {
        get
        {
            var LocalAreaMax = Vector2.zero;
            var rectTransform = transform as RectTransform;
            var canvasRect = rectTransform.rect;
            LocalAreaMax = -canvasRect.size / 2 + Vector2.Scale(canvasRect.size, _activeAreaMaxToGoLeft);

            return LocalAreaMax;
        }
    }
    #endregion

    #region methods
    /// <summary>
    /// Always true, so every raycast counts as a hit here; the drag areas are checked in
    /// OnBeginDrag instead.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return true;
    }

    protected bool IsDragValid(Vector2 sp)
    {
        var rectTransform = transform as RectTransform;
        // Converts the point to local space, then shifts it so it is measured from the rect's
        // centre, which is what the area properties use. With a centred pivot the shift is zero.
        var localPos = transform.InverseTransformPoint(sp) + Vector3.Scale(rectTransform.rect.size, rectTransform.pivot - new Vector2(0.5f, 0.5f));

        if (!string.IsNullOrEmpty(_nameToGoRight) && _isToGoRightActive &&
            LocalAreaMinPosToGoRight.x <= localPos.x && localPos.x <= LocalAreaMaxPosToGoRight.x &&
            LocalAreaMinPosToGoRight.y <= localPos.y && localPos.y <= LocalAreaMaxPosToGoRight.y)
            return true;

        if (!string.IsNullOrEmpty(_nameToGoLeft) && _isToGoLeftActive &&
            LocalAreaMinPosToGoLeft.x <= localPos.x && localPos.x <= LocalAreaMaxPosToGoLeft.x &&
            LocalAreaMinPosToGoLeft.y <= localPos.y && localPos.y <= LocalAreaMaxPosToGoLeft.y)
            return true;

        return false;
    }

    #region events
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Setting pointerDrag to null stops the event system from sending further drag events to
        // this object.
        if (!IsDragValid(eventData.pressPosition) || !enabled || (!_isToGoRightActive && !_isToGoLeftActive))
        {
            eventData.pointerDrag = null;
            return;
        }

        _hsizeDivBy2 = _panelSpeedRef.rect.size.x / _dividerOnSpeedRef;
        _posrelAnim = 0;
        _dir = 0;
        _hadBegin = true;
        // Only the first event's delta chooses the side. If that delta is zero or the side is
        // inactive, _dir stays 0 and the whole drag does nothing.
        if (!string.IsNullOrEmpty(_nameToGoRight) && eventData.delta.x > 0 && _isToGoRightActive)
        {
            _animator.SetBool(_nameToGoRight, _valueToGoRight);
            _dir = 1;
        }
        else if (!string.IsNullOrEmpty(_nameToGoLeft) && eventData.delta.x < 0 && _isToGoLeftActive)
        {
            _animator.SetBool(_nameToGoLeft, _valueToGoLeft);
            _dir = -1;
        }

        if (_dir != 0)
        {
            // Evaluates the animator once so the transition started by the bool takes effect, then
            // reads the target state's hash. It jumps to the start of that state and sets speed to
            // 0, so only the drag moves it.
            _animator.Update(0);
            _statenamehash = _animator.GetNextAnimatorStateInfo(0).fullPathHash;
            _animator.Play(_statenamehash, 0, _posrelAnim);
            _animator.speed = 0;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_dir == 0)
            return;

        // Positions are recorded only for events with horizontal movement, so a pause before
        // release does not erase the final direction.
        if (eventData.delta.x != 0)
        {
            _posLastLastDrag = _posLastDrag;
            _posLastDrag = eventData.position;
        }

        // Moving along _dir advances the time and moving back reduces it, clamped to 0..1. 100
        // pixels with _hsizeDivBy2 at 400 adds 0.25.
        _posrelAnim = Mathf.Clamp(_posrelAnim + eventData.delta.x * _dir / _hsizeDivBy2, 0, 1);
        _animator.Play(_statenamehash, 0, _posrelAnim);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_hadBegin)
            return;

        _hadBegin = false;
        if (_dir == 0)
            return;

        _animator.speed = 1;
        bool isGoToPos;
        float timeNormalizeToPlay;
        if (_dir > 0)
        {
            // A release to the right of the position before the last move means the drag was still
            // heading right.
            isGoToPos = eventData.position.x - _posLastLastDrag.x > 0;
            timeNormalizeToPlay = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            // Keeps the fractional part of the normalized time and mirrors it, so 0.7 becomes 0.3.
            timeNormalizeToPlay -= (int)timeNormalizeToPlay;
            timeNormalizeToPlay = 1 - timeNormalizeToPlay;
            var val = _valueToGoRight ? isGoToPos : !isGoToPos;
            if (isGoToPos)
            {
                if (val)
                    openLeft();
                else
                    closeRight();
            }

            _animator.SetBool(_nameToGoRight, val);
        }
        else
        {
            isGoToPos = eventData.position.x - _posLastLastDrag.x < 0;
            timeNormalizeToPlay = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            timeNormalizeToPlay -= (int)timeNormalizeToPlay;
            timeNormalizeToPlay = 1 - timeNormalizeToPlay;
            var val = _valueToGoLeft ? isGoToPos : !isGoToPos;
            if (isGoToPos)
            {
                if (val)
                    openRight();
                else
                    closeLeft();
            }

            _animator.SetBool(_nameToGoLeft, val);
        }

        // When the drag was reversed, the flipped bool leads to the opposite state, which starts
        // at the mirrored time instead of at its beginning.
        if (!isGoToPos)
        {
            _animator.Update(0);
            _statenamehash = _animator.GetNextAnimatorStateInfo(0).fullPathHash;
            _animator.Play(_statenamehash, 0, timeNormalizeToPlay);
        }
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }
    #endregion
    #endregion
}

/*
 * Reports how much of this RectTransform lies inside a ScrollRect's rect along its scroll axis,
 * each time the ScrollRect scrolls. It compares world-space extents: if either rect contains the
 * other, _onVisible fires with a fraction of 1. With no overlap, _onInvisible gets the side the
 * element is off and 0; otherwise _onPartialVisible gets the clipped side plus the visible
 * fraction. Scrollers moving on both axes only log a message.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A concrete subclass lets Unity serialize the generic event and show it in the inspector.
/// </summary>
[Serializable]
public class InvisiblePositionEvent : UnityEvent<InvisiblePosition>
{}

/// <summary>
/// A concrete subclass lets Unity serialize the generic event and show it in the inspector.
/// </summary>
[Serializable]
public class UnityEventFloat : UnityEvent<float>
{}

public class ScrollRectInclusion : MonoBehaviour
{
  [SerializeField] public UnityEvent _onVisible = new UnityEvent();
  [SerializeField] public InvisiblePositionEvent _onInvisible = new InvisiblePositionEvent();
  [SerializeField] public InvisiblePositionEvent _onPartialVisible = new InvisiblePositionEvent();
  [SerializeField] public UnityEventFloat _percentVisible = new UnityEventFloat();
  [SerializeField] public ScrollRect _scroller;
  private float MaxVisible;
  private float MinVisible;
  private float MeMaxPosition;
  private float MeMinPosition;

  void Start()
  {
    _scroller.onValueChanged.AddListener( OnScrolled );
  }

  void OnDestroy()
  {
    _onVisible.RemoveAllListeners();
    _onPartialVisible.RemoveAllListeners();
    _onInvisible.RemoveAllListeners();
    _scroller.onValueChanged.RemoveListener( OnScrolled );
  }

  private void OnScrolled( Vector2 pos )
  {
    if ( _scroller == null )
    {
      return;
    }
    if ( _scroller.vertical && _scroller.horizontal )
    {
      Debug.Log( "NOT IMPLEMENTED YET !" );
    }
    else
    {
      bool hasBeenTriggered = false;

      bool notFullyVisible = false;
      InvisiblePosition pos2 = InvisiblePosition.NONE;

      Vector3[] v1 = new Vector3[4];
      Vector3[] v2 = new Vector3[4];

      float min1 = 0f;
      float max1 = 0f;
      float min2 = 0f;
      float max2 = 0f;
      (transform as RectTransform).GetWorldCorners( v1 );
      (_scroller.transform as RectTransform).GetWorldCorners( v2 );


      // Unity orders world corners bottom-left, top-left, top-right, bottom-right, so index 1
      // gives the top and 2 the right; v1 is this element, v2 the scroller.
      if ( _scroller.vertical )
      {
        max1 = v1[1].y;
        min1 = v1[0].y;
        max2 = v2[1].y;
        min2 = v2[0].y;
      }
      else
      {
        max1 = v1[2].x;
        min1 = v1[0].x;
        max2 = v2[2].x;
        min2 = v2[0].x;
      }

      // An element larger than the viewport that covers it fully also counts as visible and
      // reports 1.
      if ( ( max2 >= max1 && min2 <= min1 ) || ( max1 >= max2 && min1 <= min2 ) )
      {
        hasBeenTriggered = true;
        if ( _onVisible != null )
        {
          _onVisible.Invoke();
        }
        if ( _percentVisible != null )
        {
          _percentVisible.Invoke( 1.0f );
        }
      }
      else
      {
        //SIDE
        if ( max1 < min2 && min1 < min2 )
        {
          // The element lies wholly below or left of the viewport.
          notFullyVisible = true;
          if ( _scroller.vertical )
            pos2 = InvisiblePosition.DOWN;
          else
            pos2 = InvisiblePosition.LEFT;
        }
        else if ( max1 > max2 && min1 > max2 )
        {
          // The element lies wholly above or right of the viewport.
          notFullyVisible = true;
          if ( _scroller.vertical )
            pos2 = InvisiblePosition.UP;
          else
            pos2 = InvisiblePosition.RIGHT;
        }

        if ( notFullyVisible )
        {
          if ( _onInvisible != null )
          {
            _onInvisible.Invoke( pos2 );
          }
          if ( _percentVisible != null )
          {
            _percentVisible.Invoke( 0.0f );
          }
        }
        else
        {
          //CONTAINED
          float percentVal = 0.0f;
          if ( max1 > max2 && min1 > min2 )
          {
            if ( _scroller.vertical )
              pos2 = InvisiblePosition.UP;
            else
              pos2 = InvisiblePosition.RIGHT;
            // Equals (max2 - min1) / height; element 0–100 in viewport -50–60 gives 0.6.
            percentVal = ( max1 - min1 + (max2 - max1) ) / (max1 - min1);
          }
          else if ( max1 < max2 && min1 < min2 )
          {
            if ( _scroller.vertical )
              pos2 = InvisiblePosition.DOWN;
            else
              pos2 = InvisiblePosition.LEFT;
            // Equals (max1 - min2) / height; element 0–100 in viewport 40–200 gives 0.6; an edge
            // exactly touching the viewport reports 0 here.
            percentVal = ( max1 - min1 - (min2 - min1) ) / (max1 - min1);
          }
          if ( _onPartialVisible != null )
          {
            _onPartialVisible.Invoke( pos2 );
          }
          if ( _percentVisible != null )
          {
            _percentVisible.Invoke( percentVal );
          }
        }
      }
    }
  }
}

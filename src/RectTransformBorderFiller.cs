/*
 * Sizes four border rectangles around a center RectTransform so they fill the gaps between the
 * center and its anchor area. Start pins left and right to their full vertical edges and top and
 * bottom to the middle of theirs. OnRectTransformDimensionsChange then copies the center's offsets
 * into the borders' sizeDelta.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RectTransformBorderFiller : UIBehaviour
{
  [SerializeField] protected RectTransform _left;
  [SerializeField] protected RectTransform _right;
  [SerializeField] protected RectTransform _top;
  [SerializeField] protected RectTransform _bottom;
  [SerializeField] protected RectTransform _center;

  protected override void Start()
  {
    base.Start();
    _left.anchorMin = new Vector2( 0, 0 );
    _left.anchorMax = new Vector2( 0, 1 );
    _left.pivot = new Vector2( 0, 0.5f );
    
    _right.anchorMin = new Vector2( 1, 0 );
    _right.anchorMax = new Vector2( 1, 1 );
    _right.pivot = new Vector2( 1, 0.5f );
    
    _top.anchorMin = new Vector2( 0.5f, 1 );
    _top.anchorMax = new Vector2( 0.5f, 1 );
    _top.pivot = new Vector2( 0.5f, 1 );
    
    _bottom.anchorMin = new Vector2( 0.5f, 0 );
    _bottom.anchorMax = new Vector2( 0.5f, 0 );
    _bottom.pivot = new Vector2( 0.5f, 0 );
  }

  protected override void OnRectTransformDimensionsChange()
  {
    base.OnRectTransformDimensionsChange();
    // offsetMax is negated so insets become positive sizes; offsetMin (20,30) and offsetMax
    // (-40,-50) give left 20, right 40, bottom 30, top 50.
    Vector2 targetMin = _center.offsetMin, targetMax = -_center.offsetMax;
    Vector2 delta = Vector2.zero;
    delta.x = _center.rect.width;
    delta.y = targetMax.y;
    _top.sizeDelta = delta;
    delta.x = _center.rect.width;
    delta.y = targetMin.y;
    _bottom.sizeDelta = delta;
    delta.x = targetMin.x;
    // With anchors stretched from 0 to 1 vertically, a height delta of 0 makes the side borders
    // exactly as tall as their parent.
    delta.y = 0;
    _left.sizeDelta = delta;
    delta.x = targetMax.x;
    delta.y = 0;
    _right.sizeDelta = delta;
  }
}

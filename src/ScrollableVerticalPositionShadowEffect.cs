/*
 * Scales two shadows vertically from the normalized vertical scroll position given to
 * OnScrollRectChange. At the top (1), the top shadow sits at _minScale and the bottom one at
 * _maxScale; at the bottom (0), this is reversed.
 */
using UnityEngine;

public class ScrollableVerticalPositionShadowEffect : MonoBehaviour
{
  [SerializeField] private RectTransform _shadowTop;
  [SerializeField] private RectTransform _shadowBottom;
  [SerializeField] private float _minScale;
  [SerializeField] private float _maxScale;

  private float _currentValue;
  private bool _dirty = true;

  private void Update()
  {
    if (_dirty)
    {
      Vector3 scale = _shadowTop.localScale;
      scale.y = Mathf.Lerp( _minScale, _maxScale, 1 - _currentValue );
      _shadowTop.localScale = scale;
      scale = _shadowBottom.localScale;
      scale.y = Mathf.Lerp( _minScale, _maxScale, _currentValue );
      _shadowBottom.localScale = scale;
    }
  }

  public void OnScrollRectChange( Vector2 scrollRectPos )
  {
    _dirty = true;
    // Clamping keeps overscroll from pushing scales outside the min–max range.
    _currentValue = Mathf.Clamp01( scrollRectPos.y );
  }
}

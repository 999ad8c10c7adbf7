/*
 * Crops the RawImage's UV rect so the texture fills the rect without stretching, keeping the
 * middle: the texture axis that is relatively too long is shortened in UV space and centered. Runs
 * on each rect size change or Recalculate call.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( RectTransform ) )]
[ExecuteInEditMode]
[RequireComponent(typeof(RawImage))]
public class UVRectMaintainRatio : MonoBehaviour
{
  private RawImage _img;
  private RectTransform _rt;

  void Awake()
  {
    _img = GetComponent<RawImage>();
    _rt = GetComponent<RectTransform>();
  }

  public void Recalculate()
  {
    if (!this.enabled || _img == null || _rt == null)
    {
      return;
    }
    Texture t = _img.texture;
    Rect r = _img.uvRect;
    if ( t != null )
    {
      float sourceWidth = t.width;
      float imgWidth = _rt.rect.width;

      float sourceHeight = t.height;
      float imgHeight = _rt.rect.height;

      float widthHeightRatio = sourceWidth / sourceHeight;
      float imgWidthHeightRatio = imgWidth / imgHeight;

      r.width = 1;
      r.x = 0;
      r.height = 1;
      r.y = 0;

      // Example: a 100×200 texture in a 100×100 rect gets height 0.5 and y 0.25; a 200×100 texture
      // gets width 0.5 and x 0.25; equal ratios keep the full rect.
      if ( widthHeightRatio < imgWidthHeightRatio )
      {
        r.height = widthHeightRatio / imgWidthHeightRatio;
        r.y = ( 1 - r.height ) / 2;
      }
      else if ( widthHeightRatio > imgWidthHeightRatio )
      {
        r.width = imgWidthHeightRatio / widthHeightRatio;
        r.x = ( 1 - r.width ) / 2;
      }
      _img.uvRect = r;
    }
  }

  protected void OnRectTransformDimensionsChange()
  {
    Recalculate();
  }
}

/*
 * Sets the RawImage's UV height to the rect's height-to-width ratio, so the UV height grows with
 * the rect's shape, recalculated on each rect size change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( RectTransform ) )]
[RequireComponent( typeof( RawImage ) )]
[ExecuteInEditMode]
public class UVRectExpendHeight : MonoBehaviour
{
  private RawImage _img;
  private RectTransform _rt;
  public bool invertY = true;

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
      float width = _rt.rect.width;
      float height = _rt.rect.height;

      // Example: a 100×250 rect gives hCoef 2.5 and, with invertY, y = 1 - 0.5 = 0.5, so UVs run
      // 0.5 to 3.0 and the top edge lands on a whole texture.
      float hCoef = height / width;

      r.height = hCoef;
      if (invertY)
      {
        r.y = 1 - (hCoef - Mathf.Floor( hCoef ));
      }
    }
    _img.uvRect = r;
  }

  protected void OnRectTransformDimensionsChange()
  {
    Recalculate();
  }
}

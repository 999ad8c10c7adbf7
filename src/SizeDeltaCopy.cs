/*
 * Each frame, in edit mode too, sets this rect's sizeDelta X or Y to the target's plus both sides'
 * padding: target width 100, left 10, right 5 gives 115.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SizeDeltaCopy : MonoBehaviour
{
  public RectTransform target;
  public RectOffset offset;

  [SerializeField] protected bool matchX;
  [SerializeField] protected bool matchY;

  private void Update()
  {
    RectTransform rect = (transform as RectTransform);
    Vector2 size = rect.sizeDelta;
    if ( matchX )
    {
      size.x = target.sizeDelta.x + offset.left + offset.right;
    }
    if ( matchY )
    {
      size.y = target.sizeDelta.y + offset.top + offset.bottom;
    }

    rect.sizeDelta = size;
  }
}

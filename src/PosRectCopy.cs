/*
 * Each frame, in edit mode too, copies the target's anchors when matchAnchors is set, then
 * replaces this rect's world X or Y with the target's plus offsets.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PosRectCopy : MonoBehaviour
{
  public RectTransform target;
  public RectOffset offset;

  [SerializeField] protected bool matchX;
  [SerializeField] protected bool matchY;
  [SerializeField] protected bool matchAnchors;

  private void Update()
  {
    RectTransform rect = transform as RectTransform;
    Vector3 pos = rect.position;
    if ( matchAnchors )
    {
      rect.anchoredPosition = target.anchoredPosition;
      rect.anchorMax = target.anchorMax;
      rect.anchorMin = target.anchorMin;
    }
    if ( matchX )
    {
      // Both sides are added, so left 10 and right 5 shift X by 15.
      pos.x = target.position.x + offset.left + offset.right;

    }
    if ( matchY )
    {
      pos.y = target.position.y + offset.top + offset.bottom;
    }

    rect.position = pos;
  }
}

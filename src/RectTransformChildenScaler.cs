/*
 * Scales _target so that its rect appears as large as this RectTransform. A size change or enable
 * only sets _dirty, and the next Update applies it, while Start applies it at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
[RequireComponent( typeof( RectTransform ) )]
public class RectTransformChildenScaler : UIBehaviour
{
  private bool _dirty;

  [SerializeField] private RectTransform _target;

  protected override void OnRectTransformDimensionsChange()
  {
    _dirty = true;
  }

  protected override void Start()
  {
    ApplyScale();
  }

  private void Update()
  {
    if ( _dirty )
    {
      ApplyScale();
      _dirty = false;
    }
  }

  protected override void OnEnable()
  {
    _dirty = true;
  }

  private void ApplyScale()
  {
    RectTransform rect = transform as RectTransform;
    Vector3 scale = _target.localScale;
    // Example: this rect 200 wide and a target 100 wide give X scale 2.
    scale.x = rect.rect.width / _target.rect.width;
    scale.y = rect.rect.height / _target.rect.height;
    _target.localScale = scale;
    _dirty = false;
  }

}

/*
 * Stretches two images over the empty space above and below a ScrollRect's content when the
 * content is pulled past its ends or is shorter than the viewport. Heights are recomputed on each
 * scroll event and in LateUpdate whenever the container or content height differs from the heights
 * last cached by GetExpectedDownHeight.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( ScrollRect ) )]
public class ScrollContentFiller : MonoBehaviour
{
  [SerializeField] protected Image _upImg;
  [SerializeField] protected Image _downImg;
  protected ScrollRect _scroller;
  private RectTransform _scrollerContainer;
  protected RectTransform _scrollerContent;
  private float _oldContentHeight;
  private float _oldContainerHeight;

  private void Awake()
  {
    _scroller = GetComponent<ScrollRect>();
    _scrollerContent = _scroller.content;
    _scrollerContainer = _scroller.transform as RectTransform;
  }

  private void OnEnable()
  {
    _scroller.onValueChanged.AddListener( PositionUpdate );
  }

  private void OnDestroy()
  {
    _scroller.onValueChanged.RemoveListener( PositionUpdate );
  }

  public void ForceBottomHeight( float height )
  {
    if (_downImg == null)
    {
      return;
    }
    RectTransform rt = _downImg.transform as RectTransform;
    Vector2 size = rt.sizeDelta;
    size.y = height;
    rt.sizeDelta = size;
  }

  public void LateUpdate()
  {
    // Catches layout changes that raise no scroll event; the cache is refreshed inside
    // GetExpectedDownHeight, so this fires once per change.
    if ( _scrollerContainer.rect.height != _oldContainerHeight || _scrollerContent.rect.height != _oldContentHeight )
    {
      PositionUpdate( Vector2.zero );
    }
  }

  public void ForceUpdate()
  {
    // A negated cached height differs from any positive current height, so the next LateUpdate
    // repositions both images.
    _oldContainerHeight = _oldContentHeight = -_oldContentHeight;
  }

  protected void PositionUpdate( Vector2 scrollRectPosition )
  {
    if ( _scrollerContent == null )
    {
      return;
    }
    // The scroll value passed in is ignored; both heights come from the content's
    // anchoredPosition.
    Position( _upImg, GetExpectedUpHeight( _scrollerContent.anchoredPosition ) );
    Position( _downImg, GetExpectedDownHeight( _scrollerContent.anchoredPosition ) );
  }

  protected float GetExpectedUpHeight( Vector2 scrollRectPosition )
  {
    // Content pulled down to anchored y -40 gives a 40-unit top filler; positive values clamp to
    // 0.
    return -scrollRectPosition.y;
  }

  protected float GetExpectedDownHeight( Vector2 scrollRectPosition )
  {
    _oldContainerHeight = _scrollerContainer.rect.height;
    _oldContentHeight = _scrollerContent.rect.height;
    // Example with top-anchored content: container 600, content 800, y 250 gives 600 - (800 - 250)
    // = 50; at y 150 the -50 clamps to 0.
    return _oldContainerHeight - (_oldContentHeight - scrollRectPosition.y);
  }

  private void Position( Image img, float height )
  {
    if ( img == null )
    {
      return;
    }
    height = Mathf.Max( 0, height );
    RectTransform rt = img.transform as RectTransform;
    Vector2 size = rt.sizeDelta;
    size.y = height;
    rt.sizeDelta = size;
  }
}

/*
 * Resizes this RectTransform every frame from its children and reports the result as its layout
 * min and preferred sizes. Each axis has its own fit mode: span the children's extents, sum their
 * minimum sizes, or sum their preferred sizes. Unconstrained leaves the size alone and reports -1.
 * The CalculateLayoutInput methods are empty, because Update computes the values in edit mode as
 * well as in play mode. Layout readers therefore see the values from the last Update.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class IceContentSizeFitter : MonoBehaviour, ILayoutElement
{
    #region enums
    /// <summary>
    /// RectTransform covers the children's bounds. MinSize and PreferredSize add up the children's
    /// layout sizes as if they sat in one row or column.
    /// </summary>
    protected enum EFitType
    {
        Unconstrained,
        RectTransform,
        MinSize,
        PreferredSize
    }
    #endregion

    #region fields
    [SerializeField]
    [Header("component not well tested, use carefully")]
    protected EFitType _horizontalFit;
    [SerializeField]
    protected EFitType _verticalFit;
    /// <summary>
    /// Shared buffer filled by GetWorldCorners and GetLocalCorners in the order bottom-left,
    /// top-left, top-right, bottom-right, so index 0 holds the minimum and index 2 the maximum.
    /// </summary>
    protected Vector3[] _fourCorners;
    // Layout interface
    protected float _flexibleHeight = -1;
    protected float _flexibleWidth = -1;
    protected int _layoutPriority = -1;
    protected float _minHeight = -1;
    protected float _minWidth = -1;
    protected float _preferredHeight = -1;
    protected float _preferredWidth = -1;
    #endregion

    #region properties
    protected Vector3[] FourCorners
    {
        get
        {
            if (_fourCorners == null || _fourCorners.Length != 4)
            {
                _fourCorners = new Vector3[4];
            }
            return _fourCorners;
        }
    }

    public float flexibleHeight
    {
        get
        {
            return _flexibleHeight;
        }
    }

    public float flexibleWidth
    {
        get
        {
            return _flexibleWidth;
        }
    }

    public int layoutPriority
    {
        get
        {
            return _layoutPriority;
        }
    }

    public float minHeight
    {
        get
        {
            return _minHeight;
        }
    }

    public float minWidth
    {
        get
        {
            return _minWidth;
        }
    }

    public float preferredHeight
    {
        get
        {
            return _preferredHeight;
        }
    }

    public float preferredWidth
    {
        get
        {
            return _preferredWidth;
        }
    }
    #endregion

    #region methods
    /// <summary>
    /// Empty because Update has already stored the sizes; the properties only return the fields.
    /// </summary>
    public void CalculateLayoutInputHorizontal()
    {
    }

    public void CalculateLayoutInputVertical()
    {
    }

    protected void Update()
    {
        UpdateHorizontal();
        UpdateVertical();
    }

    protected void UpdateHorizontal()
    {
        if (_horizontalFit == EFitType.RectTransform)
        {
            // Starts from the first child's world corners and widens the span with each further
            // child. For example, children covering x 10..50 and 40..120 give a width of 110.
            var i = 0;
            (transform.GetChild(i) as RectTransform).GetWorldCorners(FourCorners);
            var minx = FourCorners[0].x;
            var maxx = FourCorners[2].x;
            for (i = 1; i < transform.childCount; ++i)
            {
                (transform.GetChild(i) as RectTransform).GetWorldCorners(FourCorners);
                minx = Mathf.Min(minx, FourCorners[0].x);
                maxx = Mathf.Max(maxx, FourCorners[2].x);
            }
            // Min and preferred width are set to the same value, so a parent layout sees one fixed
            // width.
            _minWidth = _preferredWidth = maxx - minx;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredWidth);
        }
        else if (_horizontalFit == EFitType.MinSize)
        {
            var minSize = 0f;
            for (var i = 0; i < transform.childCount; ++i)
            {
                // Plain sum with no spacing or padding: child min widths of 30 and 50 give 80.
                minSize += LayoutUtility.GetMinWidth(transform.GetChild(i) as RectTransform);
            }

            _minWidth = _preferredWidth = minSize;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, minSize);
        }
        else if (_horizontalFit == EFitType.PreferredSize)
        {
            var preferredSize = 0f; 
            for (var i = 0; i < transform.childCount; ++i)
            {
                preferredSize += LayoutUtility.GetPreferredWidth(transform.GetChild(i) as RectTransform);
            }

            _minWidth = _preferredWidth = preferredSize;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredSize);
        }
        else if (_horizontalFit == EFitType.Unconstrained)
        {
            // Only the reported values are reset; the width that was last set stays on the
            // RectTransform.
            _minWidth = _preferredWidth = -1;
        }
    }

    protected void UpdateVertical()
    {
        if (_verticalFit == EFitType.RectTransform)
        {
            var i = 0;
            (transform.GetChild(i) as RectTransform).GetLocalCorners(FourCorners);
            // Unlike the horizontal case, this uses local corners shifted by each child's
            // localPosition.y, so the span is in this object's space and ignores child rotation
            // and scale. A child at y 20 whose rect runs from -10 to 10 covers 10..30.
            var miny = FourCorners[0].y + transform.GetChild(i).localPosition.y;
            var maxy = FourCorners[2].y + transform.GetChild(i).localPosition.y;
            for (i = 1; i < transform.childCount; ++i)
            {
				var childRT = transform.GetChild(i) as RectTransform;  
				childRT.GetLocalCorners(FourCorners);
                miny = Mathf.Min(miny, FourCorners[0].y + childRT.localPosition.y);
                maxy = Mathf.Max(maxy, FourCorners[2].y + childRT.localPosition.y);
            }
            _minHeight = _preferredHeight = maxy - miny;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredHeight);
        }
        else if (_verticalFit == EFitType.MinSize)
        {
            var minSize = 0f;
            for (var i = 0; i < transform.childCount; ++i)
            {
                minSize += LayoutUtility.GetMinHeight(transform.GetChild(i) as RectTransform);
            }

            _minHeight = _preferredHeight = minSize;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, minSize);
        }
        else if (_verticalFit == EFitType.PreferredSize)
        {
            var preferredSize = 0f;
            for (int i = 0; i < transform.childCount; ++i)
            {
                preferredSize += LayoutUtility.GetPreferredHeight(transform.GetChild(i) as RectTransform);
            }

            _minHeight = _preferredHeight = preferredSize;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredSize);
        }
        else if (_verticalFit == EFitType.Unconstrained)
        {
            // Only the reported values are reset; the height that was last set stays on the
            // RectTransform.
            _minHeight = _preferredHeight = -1;
        }
    }
    #endregion
}

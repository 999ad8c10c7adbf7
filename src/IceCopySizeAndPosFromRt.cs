/*
 * Places this RectTransform over another one and gives it the other's size. Awake adds a helper
 * component to the source object and copies once. The helper copies again on each dimension change
 * of the source, and OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class IceCopySizeAndPosFromRt : UIBehaviour
{
    #region fields
    [SerializeField]
    private GameObject _copyFrom;
    #endregion

    #region methods
    protected override void Awake()
    {
        if (_copyFrom != null)
        {
            _copyFrom.AddComponent<TargetRectTransform>().copyTo = this;
            Apply(_copyFrom.transform as RectTransform);
        }
    }

    protected override void OnDestroy()
    {
        if (_copyFrom != null)
        {
            Destroy(_copyFrom.GetComponent<TargetRectTransform>());
        }
    }

    protected void Apply(RectTransform copyFrom)
    {
        var rectTransform = transform as RectTransform;
        // With both anchors at the centre, sizeDelta is the full rect size. With the pivot at the
        // centre, the copied world position, which is the source's pivot, becomes this rect's
        // centre.
        rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.position = copyFrom.position;
        rectTransform.sizeDelta = copyFrom.rect.size;
    }
    #endregion

    #region private class
    /// <summary>
    /// Lives on the source object and calls Apply with that object's own RectTransform whenever its
    /// dimensions change.
    /// </summary>
    private class TargetRectTransform : UIBehaviour
    {
        public IceCopySizeAndPosFromRt copyTo;

        protected override void OnRectTransformDimensionsChange()
        {
            copyTo.Apply(transform as RectTransform);
        }
    }
    #endregion
}

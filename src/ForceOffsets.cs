/*
 * Writes the stored offsetMin and offsetMax onto this RectTransform, in edit mode as well as in
 * play mode. Size, parent and child changes only set a dirty flag, and Update then writes the
 * offsets once and clears it. OnEnable writes them whether or not the flag is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public  class ForceOffsets : UIBehaviour
{
    #region fields
    public Vector2 offsetMin;
    public Vector2 offsetMax;

    [SerializeField]
    private bool dirty = true;
    #endregion

    #region methods
    protected override void OnEnable()
    {
        Fix(true);
    }

    protected override void OnRectTransformDimensionsChange()
    {
        dirty = true;
    }

    protected override void OnTransformParentChanged()
    {
        dirty = true;
    }

    protected void OnTransformChildrenChanged()
    {
        dirty = true;
    }

    private void Fix(bool force = false)
    {
        if (dirty || force)
        {
            var rt = transform as RectTransform;
            Debug.Log("rt min before " + rt.offsetMin + "  " + offsetMin);
            Debug.Log("rt max before " + rt.offsetMax + "  " + offsetMax);
            rt.offsetMin = offsetMin;
            rt.offsetMax = offsetMax;
            dirty = false;
        }
    }

    protected override void Start()
    {
        Fix();
    }

    private void Update()
    {
        Fix();
    }
    #endregion
}

/*
 * Keeps this RectTransform's offsets, pivot, anchors and anchored position equal to those of
 * another object. Awake adds a helper component to the source object and copies once. The helper
 * copies again whenever the source's rect dimensions change, and OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class CopyRectTransform : UIBehaviour
{
	[Header("/!\\ this class must be reviewed, maybe you want use DrivenRectTransformTracker in place of this code")]
	[SerializeField]
	private GameObject _copyFrom;

	#region methods

	protected override void Awake()
	{
		if (_copyFrom != null)
		{
			// The helper calls back through copyTo, so copyTo is set at the moment the helper is
			// added.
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

	private void Apply(RectTransform copyFrom)
	{
		var thisRectTransform = transform as RectTransform;

		thisRectTransform.offsetMin = copyFrom.offsetMin;
		thisRectTransform.offsetMax = copyFrom.offsetMax;
		thisRectTransform.pivot = copyFrom.pivot;
		thisRectTransform.anchorMin = copyFrom.anchorMin;
		thisRectTransform.anchorMax = copyFrom.anchorMax;
		thisRectTransform.anchoredPosition = copyFrom.anchoredPosition;
	}

	#endregion

	#region private class
	/// <summary>
	/// Lives on the source object and passes that object's own RectTransform to Apply on each
	/// dimension change.
	/// </summary>
	private class TargetRectTransform : UIBehaviour
	{
		public CopyRectTransform copyTo;

		protected override void OnRectTransformDimensionsChange()
		{
			copyTo.Apply(transform as RectTransform);
		}
	}
	#endregion
}

/*
 * Moves this RectTransform's bottom edge so it covers all descendant rects, measured in its own
 * local space. This runs once at Start, and every frame if _isConstantlyRefreshed is set. Only the
 * vertical axis is adjusted, and offsetMin.x is forced to zero. Both this object and its parent
 * must have a RectTransform.
 */
using System;
using System.Linq;

using UnityEngine;

public class SizeFitterByChildrens : MonoBehaviour {

	#region Serializable Inspector Fields
	[SerializeField()] protected bool _isConstantlyRefreshed;

	[SerializeField()] protected float _minPercHeight = 1F;

	[SerializeField()] protected float _minOffsetHeight = 1F;
	#endregion



	#region MonoBehaviour callbacks
	private void Awake() {
	}

	private void Start () {
		Refresh();
	}

	private void Update () {
		if (_isConstantlyRefreshed) {
			Refresh();
		}
	}
	#endregion



	#region Model Methods
	public void Refresh() {
		VerticalRefresh();
	}


	protected void VerticalRefresh() {
		var crt = transform as RectTransform;
		var prt = transform.parent as RectTransform;
		var relativeBounds = CalcRelativeChildrensRtBounds(transform, transform);
		// The bottom offset is the lower of two values: the children's lowest point shifted by
		// offsetMax.y, and an edge set from the parent's height. For example, with offsetMax.y 0,
		// children min y -300, parent height 400, _minPercHeight 1 and _minOffsetHeight 1, the
		// result is min(-300, -401) = -401.
		crt.offsetMin = new Vector2(0F, Mathf.Min(relativeBounds.center.y - relativeBounds.extents.y + crt.offsetMax.y, crt.offsetMax.y - prt.sizeDelta.y * _minPercHeight - _minOffsetHeight));
	}


	protected static Bounds CalcRelativeChildrensRtBounds(Transform root, Transform child) {
		Vector3[] rectTransformCorners = new Vector3[4];

		// The root itself is excluded, so only descendants count. If there are none, a zero bounds
		// at the origin is returned.
		var arrt = child.GetComponentsInChildren<RectTransform>(true).Where(it => it != root).ToArray();
		if (arrt.Length > 0) {
			Vector3 worldMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 worldMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			// Corners are converted into root-local space, so worldMin and worldMax hold local
			// coordinates.
			var m = root.worldToLocalMatrix;

			for (int ii = 0, nn = arrt.Length; ii < nn; ++ii) {
				arrt[ii].GetWorldCorners(rectTransformCorners);

				for (int i = 0; i < 4; i++) {
					Vector3 toCheck = m.MultiplyPoint3x4(rectTransformCorners[i]);

					worldMin = Vector3.Min(toCheck, worldMin);
					worldMax = Vector3.Max(toCheck, worldMax);
				}
			}

			var result = new Bounds(worldMin, Vector3.zero);
			result.Encapsulate(worldMax);
			return result;
		} else {
			return new Bounds(Vector3.zero, Vector3.zero);
		}
	}
	#endregion
}

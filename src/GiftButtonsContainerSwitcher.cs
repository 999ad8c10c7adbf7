/*
 * Each frame, moves this object under whichever of two rect transforms has the lower top edge in
 * world space, as the last child; on a tie it stays where it is.
 */
using UnityEngine;

public class GiftButtonsContainerSwitcher : MonoBehaviour
{
    [SerializeField]
	protected RectTransform _rtDest1, _rtDest2;

	/// <summary>
	/// Reused buffer; index 2 holds the top-right world corner.
	/// </summary>
	private Vector3[] corners = new Vector3[4];
	
	protected void Update() {
		_rtDest1.GetWorldCorners(corners);
		float rt1y = corners[2].y;
		_rtDest2.GetWorldCorners(corners);
		float rt2y = corners[2].y;

		Transform target = transform.parent;
		if (rt2y < rt1y)
			target = _rtDest2;
		else if (rt1y < rt2y)
			target = _rtDest1;

		if (target != transform.parent) {
			transform.SetParent(target, false);
			transform.SetAsLastSibling();
		}
	}
}

/*
 * Every frame, in edit mode as well as in play, sets the target's pivot on each axis to one of two
 * configured pivots, chosen by the sign of the content's sizeDelta.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class IceUiCenterPivotIfSmaller : MonoBehaviour
{
	#region Inspectorpublic fields Useview fields
	///////////////////////////////////////////////////////////////////////////
	/////////////////  Inspector public fields UI of UI view fields //////////
	///////////////////////////////////////////////////////////////////////////
	public Vector2 largerPivot;
	public Vector2 smallerPivot;
	public RectTransform target;
	public RectTransform content;
	#endregion


	#region Private methods UI view methods
	///////////////////////////////////////////////////////////////////////////
	private void Update() {
		if (content == null || target == null) {
			return;
		}

		var curPivot = target.pivot;
		// A negative sizeDelta means the content is smaller than its anchored area. Exactly zero
		// leaves that axis unchanged. For example, sizeDelta (-10, 0) changes only x, setting it
		// to smallerPivot.x.
		if (content.sizeDelta.x < 0F) {
			curPivot.x = smallerPivot.x;
		} else
		if (content.sizeDelta.x > 0F) {
			curPivot.x = largerPivot.x;
		}

		if (content.sizeDelta.y < 0F) {
			curPivot.y = smallerPivot.y;
		} else
		if (content.sizeDelta.y > 0F) {
			curPivot.y = largerPivot.y;
		}

		target.pivot = curPivot;
	}
	#endregion
}

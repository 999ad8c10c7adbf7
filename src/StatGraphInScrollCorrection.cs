/*
 * Scrolls a vertical list so a stat graph, once expanded to deployedStatGraphHeight, fits in the
 * viewport. A selection enables the component if the expanded bottom would sit below the viewport.
 * Update then keeps lowering verticalNormalizedPosition toward the target in capped steps,
 * skipping frames where the user drags, and disables itself once no correction is needed.
 */
using UnityEngine;
using UnityEngine.Events;

public class StatGraphInScrollCorrection : MonoBehaviour {
	public StatGraphController ctrler;
	public RectTransform statGraphEntry;
	public IceScrollRectOrientationBloker scrollRect;

	public float deployedStatGraphHeight = 500f;

	public float maxCorrectionSpeedInPixelsPerSeconds = 10f;
	/// <summary>
	/// Default step, used until the first selection recomputes it from the viewport height.
	/// </summary>
	private float _maxCorrectionSpeed = 0.02f;

	bool NeedCorrection()
	{
		float viewportHeight = (scrollRect.transform as RectTransform).rect.height;
		return (viewportHeight + (statGraphEntry.localPosition.y - (deployedStatGraphHeight - statGraphEntry.rect.height)) + scrollRect.content.anchoredPosition.y < 0);
	}

	void SelectItemInGraph (StatBarBehaviour sbb){
		_maxCorrectionSpeed = maxCorrectionSpeedInPixelsPerSeconds / (scrollRect.transform as RectTransform).rect.height;
		this.enabled = NeedCorrection();
	}

	float targetTopRelativePosition {
		get {
			// Scroll offset in pixels that brings the expanded graph's bottom to the viewport's
			// bottom.
			float gHeight = Mathf.Abs (statGraphEntry.localPosition.y - (deployedStatGraphHeight - statGraphEntry.rect.height));
			float targetHeight = gHeight - (scrollRect.transform as RectTransform).rect.height;
			return targetHeight;
		}
	}

	float topRelativePosition {
		get {
			float gHeight = Mathf.Abs (statGraphEntry.localPosition.y);
			float targetHeight = gHeight - (scrollRect.transform as RectTransform).rect.height;
			
			return targetHeight;
		}
	}


	void DeselectItemInGraph (StatBarBehaviour sbb){
		this.enabled = false;
	}

	void Awake () {
		ctrler.OnSelectItem += SelectItemInGraph;
		ctrler.OnDeselectItem += DeselectItemInGraph;
	}

	void OnDestroy() {
		ctrler.OnSelectItem -= SelectItemInGraph;
		ctrler.OnDeselectItem -= DeselectItemInGraph;
	}

	void Update () {
		this.enabled = NeedCorrection();

		if (this.enabled) {
			if (!scrollRect.IsDragging) {
				float maxContentPos = scrollRect.content.sizeDelta.y - (scrollRect.transform as RectTransform).rect.height;
				// In vertical normalized position 1 is the top: content 2000 and viewport 800 give
				// a range of 1200, so a target offset of 600 maps to 0.5.
				float maxContentPosFromTop = 1f - targetTopRelativePosition / maxContentPos;

				var currentPos = scrollRect.verticalNormalizedPosition;
				var restPosition = currentPos - maxContentPosFromTop;

				if (restPosition > 0) {
					scrollRect.verticalNormalizedPosition -= Mathf.Min (restPosition, _maxCorrectionSpeed);
				}
			}
		}
	}
}

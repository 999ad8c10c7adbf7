/*
 * Keeps the selected bar of a horizontally scrolling graph in view. Selection events from
 * StatGraphController set the current bar and enable the component only if that bar sticks out on
 * the left or right. Update then nudges horizontalNormalizedPosition toward the position that
 * lines the bar's edge up with the viewport edge, never while the user drags, and disables itself
 * once no correction is needed. Deselecting the current bar stops it.
 */
using UnityEngine;
using UnityEngine.Events;

public class StatBarInScrollCorrection : MonoBehaviour {
	public StatGraphController ctrler;
	public IceScrollRectOrientationBloker scrollRect;

	/// <summary>
	/// Applied once per Update call, not scaled by frame time.
	/// </summary>
	public float maxCorrectionSpeedInPixelsPerSeconds = 10f;
	private float _maxCorrectionSpeed = 0f;
	StatBarBehaviour _currentSbb = null;
	
	RectTransform statGraphEntry { get { return _currentSbb.transform as RectTransform; } }

	/// <summary>
	/// Scrollable range in pixels (content width minus viewport width), used as the divisor that
	/// turns pixel offsets into normalized positions.
	/// </summary>
	float content100PercentWidth {
		get {
			float viewportWidth = (scrollRect.transform as RectTransform).rect.width;
			float contentWidht = scrollRect.content.sizeDelta.x;

			return contentWidht - viewportWidth;
		}
	}

	bool NeedLeftCorrection()
	{
		if (_currentSbb == null) {
			return false;
		}

		RectTransform rt = _currentSbb.transform as RectTransform;

		float actualPos = rt.localPosition.x;
		// Half the width, because localPosition.x is treated as the bar's centre.
		float rectWidth = rt.rect.width / 2f;
		float rectLeftEdge = actualPos - rectWidth;
		// The absolute content offset is how far the view is scrolled from the left.
		float contentPosX = Mathf.Abs(scrollRect.content.anchoredPosition.x);

		return rectLeftEdge < contentPosX;
	}

	bool NeedRightCorrection() {
		if (_currentSbb == null) {
			return false;
		}

		RectTransform rt = _currentSbb.transform as RectTransform;

		float actualPos = rt.localPosition.x;
		float rectWidth = rt.rect.width / 2f;
		float rectRightEdge = actualPos + rectWidth;
		float contentPosX = Mathf.Abs(scrollRect.content.anchoredPosition.x);
		float viewPortWidth = (scrollRect.transform as RectTransform).rect.width;
		float contentViewportRightEdge = contentPosX + viewPortWidth;

		return rectRightEdge > contentViewportRightEdge;
	}

	void SelectItemInGraph (StatBarBehaviour sbb){
		_currentSbb = sbb;
		
		// With content 1000 and viewport 400 the range is 600, so 10 pixels become about 0.0167
		// per step.
		_maxCorrectionSpeed = maxCorrectionSpeedInPixelsPerSeconds / this.content100PercentWidth;
		this.enabled = (NeedLeftCorrection() || NeedRightCorrection());
	}

	float fromLeftRelativePosition {
		get {
			RectTransform rt = _currentSbb.transform as RectTransform;
			
			float actualPos = rt.localPosition.x;
			float rectWidth = rt.rect.width / 2f;
			float rectLeftEdge = actualPos - rectWidth;
			
			// Normalized position that puts the bar's left edge at the viewport's left: a left
			// edge at 120 over a range of 600 gives 0.2.
			return rectLeftEdge / this.content100PercentWidth;
		}
	}

	float fromRightRelativePosition {
		get {
			RectTransform rt = _currentSbb.transform as RectTransform;
			
			float actualPos = rt.localPosition.x;
			float rectWidth = rt.rect.width / 2f;
			float rectRightEdge = actualPos + rectWidth;
			
			float viewPortWidth = (scrollRect.transform as RectTransform).rect.width;
			
			// Normalized position that puts the bar's right edge at the viewport's right edge.
			return (rectRightEdge - viewPortWidth) / this.content100PercentWidth;
		}
	}


	void DeselectItemInGraph (StatBarBehaviour sbb){
		// Only the tracked bar clears the state; deselecting any other bar is ignored.
		if (sbb != _currentSbb) {
			return;
		}
		_currentSbb = null;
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
		if (NeedLeftCorrection()) {
			if (!scrollRect.IsDragging) {

				float currentPos = scrollRect.horizontalNormalizedPosition;

				float restPositionDelta = currentPos - fromLeftRelativePosition;
				if (restPositionDelta > 0) {
					// The step is capped: at 0.5 with a target of 0.2, the delta of 0.3 shrinks to
					// about 0.0167 per frame.
					scrollRect.horizontalNormalizedPosition -= Mathf.Min(restPositionDelta, _maxCorrectionSpeed);
				}
			}
		} else if (NeedRightCorrection()) {
			if (!scrollRect.IsDragging) {
				
				float currentPos = scrollRect.horizontalNormalizedPosition;

				float restPositionDelta = fromRightRelativePosition - currentPos;
				if (restPositionDelta > 0) {
					scrollRect.horizontalNormalizedPosition += Mathf.Min(restPositionDelta, _maxCorrectionSpeed);
				}
			}
		} else {
			this.enabled = false;
		}

	}
}

/*
 * Lets a RectTransform size itself from its layout contents, chosen separately for each axis: no
 * change, the layout minimum, or the layout preferred size. The "Constrained" modes then raise
 * sizeDelta on that axis to at least m_minDeltaSize. Enabling the component, changing its size or
 * changing a fit mode queues a layout rebuild. Unity's layout pass then calls SetLayoutHorizontal
 * before SetLayoutVertical. Sizes it drives are registered with the tracker, and disabling the
 * component releases them.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[AddComponentMenu("Layout/Extended Content Size Fitter", 142)]
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
	public class ExtendedContentSizeFitter : UIBehaviour, ILayoutSelfController, ILayoutController
	{
		public enum FitMode
		{
			Unconstrained = 0,
			MinSize = 1,
			PreferredSize = 2,
			MinSizeConstrained = 3,
			PreferredSizeConstrained = 4
		}

		[SerializeField]
		protected FitMode m_HorizontalFit;

		[SerializeField]
		protected FitMode m_VerticalFit;

		[SerializeField]
		protected Vector2 m_minDeltaSize;

		[System.NonSerialized]
		private RectTransform m_Rect;

		private DrivenRectTransformTracker m_Tracker;

		protected ExtendedContentSizeFitter()
		{
		}

		/// <summary>
		/// Assigns and returns true only when the value actually changed, so the fit-mode setters
		/// queue a rebuild only on a real change.
		/// </summary>
		public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
		{
			if (currentValue.Equals(newValue))
				return false;

			currentValue = newValue;
			return true;
		}

		public FitMode horizontalFit
		{
			get { return m_HorizontalFit; }
			set
			{
				if (SetStruct(ref m_HorizontalFit, value))
					SetDirty();
			}
		}

		public FitMode verticalFit
		{
			get { return m_VerticalFit; }
			set
			{
				if (SetStruct(ref m_VerticalFit, value))
					SetDirty();
			}
		}

		private RectTransform rectTransform
		{
			get
			{
				if (m_Rect == null)
					m_Rect = GetComponent<RectTransform>();
				return m_Rect;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetDirty();
		}

		protected override void OnDisable()
		{
			// Releases the driven size fields before the rebuild, so the parent layout
			// recalculates with this rect no longer driven.
			m_Tracker.Clear();
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
			base.OnDisable();
		}

		protected override void OnRectTransformDimensionsChange()
		{
			SetDirty();
		}

		/// <summary>
		/// Axis 0 is horizontal and 1 is vertical, matching the RectTransform.Axis cast below.
		/// </summary>
		private void HandleSelfFittingAlongAxis(int axis)
		{
			FitMode fitting = axis == 0 ? horizontalFit : verticalFit;
			if (fitting == FitMode.Unconstrained)
				return;

			// Calling rectTransform here also fills m_Rect, which the LayoutUtility calls below
			// read directly.
			m_Tracker.Add(this, rectTransform, axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY);

			if (fitting == FitMode.MinSize || fitting == FitMode.MinSizeConstrained)
				rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, LayoutUtility.GetMinSize(m_Rect, axis));
			else
				rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, LayoutUtility.GetPreferredSize(m_Rect, axis));

			// This clamps sizeDelta, not the rect's size; the two are equal only when the anchors
			// meet. Example: a preferred width of 80 with m_minDeltaSize.x of 120 leaves
			// sizeDelta.x at 120.
			if (fitting == FitMode.MinSizeConstrained || fitting == FitMode.PreferredSizeConstrained)
			{
				Vector2 sizeDelta = rectTransform.sizeDelta;
				if (axis == 0)
					sizeDelta.x = Mathf.Max(sizeDelta.x, m_minDeltaSize.x);
				else
					sizeDelta.y = Mathf.Max(sizeDelta.y, m_minDeltaSize.y);
				rectTransform.sizeDelta = sizeDelta;
			}
		}

		public virtual void SetLayoutHorizontal()
		{
			// Only the horizontal pass clears the tracker, because it runs first in each layout
			// pass; the vertical pass then adds to the same tracker.
			m_Tracker.Clear();
			HandleSelfFittingAlongAxis(0);
		}

		public virtual void SetLayoutVertical()
		{
			HandleSelfFittingAlongAxis(1);
		}

		protected void SetDirty()
		{
			// Inactive components skip the rebuild, and OnEnable marks them dirty again when they
			// come back.
			if (!IsActive())
				return;

			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
		}
	}
}

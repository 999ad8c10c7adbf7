// Stand-in for the Unity engine's layout interfaces, LayoutElement, LayoutUtility, LayoutRebuilder and GraphicRaycaster (sizes read from layout elements; no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public interface ILayoutSelfController : ILayoutController { }

	public interface ILayoutIgnorer
	{
		bool ignoreLayout { get; }
	}

	public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
	{
		[SerializeField] bool m_IgnoreLayout;
		[SerializeField] float m_MinWidth = -1f;
		[SerializeField] float m_MinHeight = -1f;
		[SerializeField] float m_PreferredWidth = -1f;
		[SerializeField] float m_PreferredHeight = -1f;
		[SerializeField] float m_FlexibleWidth = -1f;
		[SerializeField] float m_FlexibleHeight = -1f;

		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
		public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
		public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
		/// <summary>
		/// Fixed at 1 in this stub, whereas Unity's LayoutElement has a settable layout priority
		/// that defaults to 1.
		/// </summary>
		public virtual int layoutPriority { get { return 1; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	public static class LayoutUtility
	{
		public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
		public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }

		public static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0f); }
		public static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0f); }

		// Never below the min size; with no layout element giving one, the rect's own size.
		public static float GetPreferredWidth(RectTransform rect)
		{
			// Unity falls back to 0 here rather than to the rect's width.
			return rect == null ? 0f : Mathf.Max(GetMinWidth(rect), GetLayoutProperty(rect, e => e.preferredWidth, rect.rect.width));
		}

		public static float GetPreferredHeight(RectTransform rect)
		{
			return rect == null ? 0f : Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, rect.rect.height));
		}

		// The value of the enabled layout element with the highest priority (the largest one among equals);
		// negative values are unset.
		static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property, float defaultValue)
		{
			if (rect == null)
				return 0f;
			float best = defaultValue;
			int bestPriority = int.MinValue;
			foreach (Component c in rect.GetComponents<Component>()) {
				ILayoutElement e = c as ILayoutElement;
				Behaviour b = c as Behaviour;
				if (e == null || (b != null && !(b.enabled && b.gameObject.activeInHierarchy)))
					continue;
				float v = property(e);
				if (v < 0f)
					continue;
				if (e.layoutPriority > bestPriority) {
					bestPriority = e.layoutPriority;
					best = v;
				} else if (e.layoutPriority == bestPriority && v > best) {
					best = v;
				}
			}
			return best;
		}
	}

	// There is no layout pass to run or schedule.
	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}

	public class GraphicRaycaster : BaseRaycaster
	{
	}
}

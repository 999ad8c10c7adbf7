// Stand-in for the Unity engine's ScrollRect (scroll position kept as normalized values; drags move it; no inertia or layout).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField]
		RectTransform m_Content;
		[SerializeField]
		RectTransform m_Viewport;
		[SerializeField]
		bool m_Horizontal = true;
		[SerializeField]
		bool m_Vertical = true;
		[SerializeField]
		ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		// (0, 1) is the top left.
		Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
		bool m_Dragging;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get; set; }

		// A change fires onValueChanged.
		public Vector2 normalizedPosition {
			get { return m_NormalizedPosition; }
			set {
				if (m_NormalizedPosition == value)
					return;
				m_NormalizedPosition = value;
				m_OnValueChanged.Invoke(m_NormalizedPosition);
			}
		}
		public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); } }
		public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); } }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!IsActive())
				return;
			velocity = Vector2.zero;
			m_Dragging = true;
		}

		// Moves by the drag delta over the part of the content that does not fit in the view.
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || !IsActive() || m_Content == null)
				return;
			RectTransform view = m_Viewport != null ? m_Viewport : transform as RectTransform;
			Vector2 hidden = m_Content.rect.size - (view != null ? view.rect.size : Vector2.zero);
			Vector2 p = m_NormalizedPosition;
			if (m_Horizontal && hidden.x > 0f)
				p.x = Mathf.Clamp01(p.x - eventData.delta.x / hidden.x);
			if (m_Vertical && hidden.y > 0f)
				p.y = Mathf.Clamp01(p.y - eventData.delta.y / hidden.y);
			if (Time.deltaTime > 0f)
				velocity = eventData.delta / Time.deltaTime;
			normalizedPosition = p;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}
	}
}

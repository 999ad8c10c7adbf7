// Stand-in for the Unity engine's ScrollRect (scroll position kept as normalized values; drags move it; a content pulled past its range springs back; no inertia or layout).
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
		// Pulled vertically past its range: the content's position to spring back to.
		bool m_Pulled;
		Vector2 m_Rest;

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
			float dy = eventData.delta.y;
			if (m_Vertical && (m_Pulled || (dy < 0f && (hidden.y <= 0f || p.y >= 1f)) || (dy > 0f && (hidden.y <= 0f || p.y <= 0f))))
			{
				// Past the range the content follows the finger.
				if (!m_Pulled) { m_Rest = m_Content.anchoredPosition; m_Pulled = true; }
				m_Content.anchoredPosition += new Vector2(0f, dy);
				m_OnValueChanged.Invoke(m_NormalizedPosition);
			}
			else if (m_Vertical && hidden.y > 0f)
				p.y = Mathf.Clamp01(p.y - dy / hidden.y);
			if (Time.deltaTime > 0f)
				velocity = eventData.delta / Time.deltaTime;
			normalizedPosition = p;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}

		// Released, a pulled content springs back to its rest position (most of the way in a fifth of a second).
		protected virtual void LateUpdate()
		{
			if (!m_Pulled || m_Dragging || m_Content == null)
				return;
			Vector2 at = Vector2.Lerp(m_Content.anchoredPosition, m_Rest, Mathf.Clamp01(Time.unscaledDeltaTime * 10f));
			if ((at - m_Rest).magnitude < 1f) { at = m_Rest; m_Pulled = false; }
			m_Content.anchoredPosition = at;
			m_OnValueChanged.Invoke(m_NormalizedPosition);
		}
	}
}

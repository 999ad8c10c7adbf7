// Stand-in for the Unity engine's Graphic, MaskableGraphic, VertexHelper and UIVertex (state and mesh data kept; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;

		public static UIVertex simpleVert {
			get {
				UIVertex v = new UIVertex();
				v.color = new Color32(255, 255, 255, 255);
				return v;
			}
		}
	}

	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		public int currentVertCount { get { return m_Verts.Count; } }

		public void Clear()
		{
			m_Verts.Clear();
			m_Indices.Clear();
		}

		public void AddVert(UIVertex v) { m_Verts.Add(v); }

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			UIVertex v = UIVertex.simpleVert;
			v.position = position;
			v.color = color;
			v.uv0 = uv0;
			m_Verts.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_Indices.Add(idx0);
			m_Indices.Add(idx1);
			m_Indices.Add(idx2);
		}

	}

	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		protected Color m_Color = Color.white;
		[SerializeField]
		bool m_RaycastTarget = true;

		// Set by the Set*Dirty calls; there is no render pass to clear them.
		protected bool m_VertsDirty, m_MaterialDirty;

		public virtual Color color { get { return m_Color; } set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
		/// <summary>
		/// Null here, whereas Unity's Graphic gives its shared white texture.
		/// </summary>
		public virtual Texture mainTexture { get { return null; } }

		public virtual void SetAllDirty()
		{
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetVerticesDirty() { m_VertsDirty = true; }
		public virtual void SetMaterialDirty() { m_MaterialDirty = true; }

		/// <summary>
		/// Always the plain rect, or an empty one without a RectTransform, whereas Unity snaps it
		/// to pixels on a pixel-perfect screen-space canvas.
		/// </summary>
		public Rect GetPixelAdjustedRect() { return rectTransform != null ? rectTransform.rect : new Rect(); }

		// One quad covering the rect, in the graphic's colour.
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			Rect r = GetPixelAdjustedRect();
			Color32 c = color;
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		[Serializable]
		public class CullStateChangedEvent : UnityEvent<bool> { }

		// Nothing is masked or culled here, so it never fires.
		[SerializeField]
		CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

		public CullStateChangedEvent onCullStateChanged { get { return m_OnCullStateChanged; } set { m_OnCullStateChanged = value; } }
	}
}

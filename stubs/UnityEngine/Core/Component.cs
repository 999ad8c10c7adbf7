// Stand-in for the Unity engine's Component, Behaviour, Transform and RectTransform (plain: a real parent/child tree, stored positions and sizes).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool CompareTag(string tag) { return _go.CompareTag(tag); }
		internal override string GetName() { return _go != null ? _go.name : _name; }
		internal override void SetName(string value) { if (_go != null) _go.name = value; else _name = value; }

		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return _go.GetComponents(type); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return _go.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return _go.GetComponentInParent(type); }

		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _go.SendMessageUpwards(methodName, value, options); }

		internal void DestroyComponent()
		{
			if (this is MonoBehaviour mb)
			{
				if (mb._on) { mb._on = false; Messages.Send(mb, "OnDisable"); }
				if (mb._awoken) Messages.Send(mb, "OnDestroy");
				mb.Cleanup();
			}
			_go._components.Remove(this);
			_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; EnabledChanged(); } }
		public bool isActiveAndEnabled { get { return _enabled && _go != null && _go.activeInHierarchy; } }
		internal virtual void EnabledChanged() { }
	}

	/// Positions are stored values: a world position is the parent's world position plus the local one (no scale or rotation applied).
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform() { }

		public virtual Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 position
		{
			// A child here does not turn or scale with its parent. Under a parent rotated 90°
			// about z, a child at local (1,0,0) gets world position parent + (1,0,0), where Unity
			// gives parent + (0,1,0).
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public void Rotate(float xAngle, float yAngle, float zAngle) { _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		/// <summary>
		/// Likewise only the world position is subtracted, unlike Unity, whose
		/// InverseTransformPoint and worldToLocalMatrix also undo rotation and scale.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
		public Matrix4x4 worldToLocalMatrix { get { return Matrix4x4.Translate(-position); } }

		// ---- Tree
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent && !ReferenceEquals(p, null)) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: '" + name + "' cannot become a child of its own descendant"); return; }
			var go = gameObject;
			bool was = go.activeInHierarchy;
			Vector3 wp = position; Quaternion wr = rotation;
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
			go.ActiveChanged(was);
		}
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= _children.Count) throw new UnityException("Transform child out of bounds");
			return _children[index];
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t._children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		/// <summary>
		/// A root transform always reports index 0 here and ignores SetSiblingIndex. Unity numbers
		/// and reorders root objects among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent._children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			var l = _parent._children;
			l.Remove(this);
			l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public IEnumerator GetEnumerator() { for (int i = 0; i < _children.Count; i++) yield return _children[i]; }

		internal virtual void CopyFrom(Transform s) { _localPosition = s._localPosition; _localRotation = s._localRotation; _localScale = s._localScale; }
	}

	/// anchoredPosition, sizeDelta, anchors and pivot are stored; rect and localPosition follow from them and the parent's rect.
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		internal Vector2 _anchoredPosition, _sizeDelta = new Vector2(100, 100);
		internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f), _pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition { get { return _anchoredPosition; } set { _anchoredPosition = value; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
		public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
		public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }

		Vector2 ParentSize { get { return _parent is RectTransform p ? p.Size : Vector2.zero; } }
		internal Vector2 Size { get { var ps = ParentSize; return new Vector2(ps.x * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x, ps.y * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y); } }
		public Rect rect { get { var s = Size; return new Rect(-_pivot.x * s.x, -_pivot.y * s.y, s.x, s.y); } }

		/// The point of the parent's rect from which anchoredPosition is measured.
		Vector2 AnchorReference
		{
			get
			{
				if (!(_parent is RectTransform p)) return Vector2.zero;
				Vector2 ps = p.Size, pp = p._pivot;
				float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x, ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
				return new Vector2((ax - pp.x) * ps.x, (ay - pp.y) * ps.y);
			}
		}
		public override Vector3 localPosition
		{
			get { var r = AnchorReference; return new Vector3(r.x + _anchoredPosition.x, r.y + _anchoredPosition.y, _localPosition.z); }
			set { var r = AnchorReference; _anchoredPosition = new Vector2(value.x - r.x, value.y - r.y); _localPosition.z = value.z; }
		}

		public Vector2 offsetMin
		{
			get { return new Vector2(_anchoredPosition.x - _sizeDelta.x * _pivot.x, _anchoredPosition.y - _sizeDelta.y * _pivot.y); }
			set
			{
				Vector2 d = value - offsetMin;
				_sizeDelta -= d;
				_anchoredPosition += new Vector2(d.x * (1 - _pivot.x), d.y * (1 - _pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get { return new Vector2(_anchoredPosition.x + _sizeDelta.x * (1 - _pivot.x), _anchoredPosition.y + _sizeDelta.y * (1 - _pivot.y)); }
			set
			{
				Vector2 d = value - offsetMax;
				_sizeDelta += d;
				_anchoredPosition += new Vector2(d.x * _pivot.x, d.y * _pivot.y);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			var ps = ParentSize;
			if (axis == Axis.Horizontal) _sizeDelta.x = size - ps.x * (_anchorMax.x - _anchorMin.x);
			else _sizeDelta.y = size - ps.y * (_anchorMax.y - _anchorMin.y);
		}

		/// Bottom-left, top-left, top-right, bottom-right.
		public void GetLocalCorners(Vector3[] fourCornersArray) { Corners(fourCornersArray, Vector3.zero); }
		/// <summary>
		/// The corners are the local rect moved by the world position, with no rotation or scale.
		/// Unity maps them through the full local-to-world transform.
		/// </summary>
		public void GetWorldCorners(Vector3[] fourCornersArray) { Corners(fourCornersArray, position); }
		void Corners(Vector3[] c, Vector3 o)
		{
			var r = rect;
			c[0] = o + new Vector3(r.xMin, r.yMin); c[1] = o + new Vector3(r.xMin, r.yMax);
			c[2] = o + new Vector3(r.xMax, r.yMax); c[3] = o + new Vector3(r.xMax, r.yMin);
		}

		internal override void CopyFrom(Transform s)
		{
			base.CopyFrom(s);
			if (s is RectTransform r) { _anchoredPosition = r._anchoredPosition; _sizeDelta = r._sizeDelta; _anchorMin = r._anchorMin; _anchorMax = r._anchorMax; _pivot = r._pivot; }
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}

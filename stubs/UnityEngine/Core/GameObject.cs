// Stand-in for the Unity engine's GameObject (plain, no rendering): components, activation, tags, lookup, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		/// Live (scene) objects in creation order; prefab templates loaded by Resources are not in it.
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal readonly bool _isAsset;
		internal List<EventBinding> _bindings;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			_name = name;
			_isAsset = Resources.s_building > 0;
			bool rect = components != null && components.Contains(typeof(RectTransform));
			Attach(rect ? new RectTransform() : new Transform());
			if (!_isAsset) s_all.Add(this);
			if (components != null)
				foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal void Attach(Component c) { c._go = this; _components.Add(c); if (c is MonoBehaviour mb && !_isAsset) MonoBehaviour.s_all.Add(mb); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)_components[0]; } }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		/// <summary>
		/// Plain string comparison: an undefined tag just gives false here, while Unity also
		/// reports an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return _tag == tag; }
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		/// Active in its own hierarchy, ignoring whether it is a template (used by the children searches).
		internal bool ActiveInTree { get { return _activeSelf && !_destroyed && (transform._parent == null || transform._parent.gameObject.ActiveInTree); } }
		public bool activeInHierarchy { get { return !_isAsset && ActiveInTree; } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			ActiveChanged(was);
		}

		/// Sends Awake/OnEnable or OnDisable down the tree when activeInHierarchy changed.
		internal void ActiveChanged(bool was)
		{
			bool now = activeInHierarchy;
			if (!was && now) MonoBehaviour.Activate(this);
			else if (was && !now) MonoBehaviour.Deactivate(this);
		}

		// ---- Components
		static readonly HashSet<Type> s_adding = new HashSet<Type>();
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return EnsureRectTransform();
			if (typeof(Transform).IsAssignableFrom(type) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add a " + type.Name + " to '" + name + "'");
				return null;
			}
			// Types that require each other (a popup and its mode components) are each added once.
			s_adding.Add(type);
			foreach (RequireComponent rq in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { rq.m_Type0, rq.m_Type1, rq.m_Type2 })
					if (t != null && !s_adding.Contains(t) && GetComponent(t) == null) AddComponent(t);
			s_adding.Remove(type);
			for (var b = type; b != null; b = b.BaseType)
				if (b.FullName == "UnityEngine.EventSystems.UIBehaviour") { EnsureRectTransform(); break; }
			var c = (Component)Activator.CreateInstance(type, true);
			EngineSerializer.FillDefaults(c, 0);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
			return c;
		}

		/// UI objects keep a RectTransform as their transform: swaps a plain Transform for one, keeping its place and values.
		internal RectTransform EnsureRectTransform()
		{
			var old = transform;
			if (old is RectTransform rt) return rt;
			rt = new RectTransform { _go = this, _parent = old._parent, _children = old._children, _localRotation = old._localRotation, _localScale = old._localScale };
			rt.localPosition = old._localPosition;
			foreach (var ch in rt._children) ch._parent = rt;
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
			_components[0] = rt;
			old._destroyed = true;
			return rt;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in _components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return _components.Where(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }

		internal void CollectInChildren<T>(List<T> into, bool includeInactive)
		{
			if (!includeInactive && !ActiveInTree) return;
			into.AddRange(_components.OfType<T>());
			foreach (var ch in transform._children.ToArray()) ch.gameObject.CollectInChildren(into, includeInactive);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectInChildren(l, includeInactive); return l.ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); CollectInChildren(l, includeInactive); return l.Where(type.IsInstanceOfType).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t._parent) { var c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}

		// ---- Lookup among live objects
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool abs = name.StartsWith("/");
				var parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (var go in s_all.ToArray())
				{
					if (go.name != parts[0] || (abs && go.transform._parent != null)) continue;
					var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return s_all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; the
		/// search also scans live objects in creation order.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return s_all.FirstOrDefault(go => go._tag == tag && go.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return s_all.Where(go => go._tag == tag && go.activeInHierarchy).ToArray(); }

		// ---- Messages by name
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = transform; t != null; t = t._parent) any |= t.gameObject.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool any = false;
			foreach (var c in _components.OfType<MonoBehaviour>().ToArray())
				any |= Messages.Send1(c, methodName, value) || Messages.Send(c, methodName);
			return any;
		}

		// ---- Destruction (see Object.DestroyNow)
		internal void DestroyTree()
		{
			if (activeInHierarchy) MonoBehaviour.Deactivate(this);
			var p = transform._parent;
			DestroyDown();
			if (p != null) p._children.Remove(transform);
		}
		void DestroyDown()
		{
			foreach (var ch in transform._children.ToArray()) ch.gameObject.DestroyDown();
			foreach (var mb in _components.OfType<MonoBehaviour>().ToArray())
				if (mb._awoken && !mb._destroyed) Messages.Send(mb, "OnDestroy");
			foreach (var c in _components) { c._destroyed = true; (c as MonoBehaviour)?.Cleanup(); }
			_destroyed = true;
			s_all.Remove(this);
		}
	}
}

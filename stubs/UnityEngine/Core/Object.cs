// Stand-in for the Unity engine's Object base class and ScriptableObject (plain: names, ids, Instantiate, Destroy, engine null semantics).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int _id = Interlocked.Increment(ref s_nextId);
		internal string _name = "";
		internal bool _destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string value) { _name = value; }
		public int GetInstanceID() { return _id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return _id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		/// A destroyed object (or a component that lost its GameObject) compares equal to null, as in the engine.
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed || (o is Component c && ReferenceEquals(c._go, null)); }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o._id = Interlocked.Increment(ref s_nextId); return o; }

		// ---- Instantiate: clones a GameObject tree (or any other object), then wakes the live clones.
		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, Tuple.Create(position, rotation)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, false, Tuple.Create(position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		// ---- Destroy: takes effect at the end of the current frame (or after the delay).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead."); return; }
			FrameLoop.s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub, so an asset is destroyed
		/// either way; Unity refuses to destroy an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Transform t) t.gameObject.DestroyTree();
			else if (obj is Component c) c.DestroyComponent();
			else if (obj is ScriptableObject) { Messages.Send(obj, "OnDisable"); Messages.Send(obj, "OnDestroy"); }
			obj._destroyed = true;
		}

		/// Scenes are never unloaded here, so every object already survives.
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// This stub searches only components on GameObjects that are active in the hierarchy, so
		/// asking for GameObject or ScriptableObject finds nothing here, unlike Unity, which also
		/// returns those objects.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in GameObject.s_all.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go._components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (var go in GameObject.s_all.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go._components) if (type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineSerializer.FillDefaults(so, 0);
			so.Wake();
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		internal void Wake() { Messages.Send(this, "Awake"); Messages.Send(this, "OnEnable"); }
	}
}

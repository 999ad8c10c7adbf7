// Stand-in for the Unity engine's serialization as Instantiate and asset loading see it: serialized fields, default values, deep clones, inspector-wired events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineSerializer
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly HashSet<Type> s_core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };
		/// Marks a value that is not serialized: the clone keeps what its constructor set.
		static readonly object Keep = new object();

		/// Stand-ins of engine types keep all their state as serialized data.
		internal static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }
		static bool IsSerialized(FieldInfo f) { return f.IsPublic || f.IsDefined(typeof(SerializeField), false); }
		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		internal static bool IsUnityEvent(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.Events" && t.Name.StartsWith("UnityEvent")) return true;
			return false;
		}
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}
		internal static object New(Type t) { return Activator.CreateInstance(t, true); }

		/// The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized] (all fields for engine stand-ins).
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] r;
			if (s_fields.TryGetValue(type, out r)) return r;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && !s_core.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (IsSerialized(f) || IsEngine(t)))
						l.Add(f);
			return s_fields[type] = l.ToArray();
		}

		/// The game's own serialized GameObject/Component fields that a prefab leaves empty get a blank placeholder.
		internal static IEnumerable<FieldInfo> PlaceholderFields(Type type)
		{
			return Fields(type).Where(f => !IsEngine(f.DeclaringType) && IsSerialized(f) && !f.FieldType.IsAbstract
				&& (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)));
		}

		/// What the engine's deserializer leaves in fields it owns: "" strings, empty arrays and lists, new serializable class instances and events.
		internal static void FillDefaults(object o, int depth)
		{
			// This stub stops filling nested serializable classes below depth 6, while Unity's
			// serializer goes down to its depth limit of 10.
			if (depth > 6) return;
			foreach (var f in Fields(o.GetType()))
			{
				if (IsEngine(f.DeclaringType) || f.GetValue(o) != null) continue;
				Type t = f.FieldType; object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (IsList(t) || (IsUnityEvent(t) && !t.IsAbstract && !t.ContainsGenericParameters)) v = New(t);
				else if (IsSerializableClass(t)) { v = New(t); FillDefaults(v, depth + 1); }
				if (v != null) f.SetValue(o, v);
			}
		}

		/// Deep copy of a serialized value; references to objects inside the cloned tree point to their clones.
		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			var o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map != null && map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			// This stub copies nothing nested deeper than 7 levels and returns Keep for it, while
			// Unity copies serialized data down to depth 10.
			if (IsUnityEvent(t) || depth > 7) return Keep;
			var a = v as Array;
			if (a != null)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var x = Copy(a.GetValue(i), map, depth + 1); r.SetValue(x == Keep ? null : x, i); }
				return r;
			}
			if (IsList(t))
			{
				var r = (IList)New(t);
				foreach (var e in (IList)v) { var x = Copy(e, map, depth + 1); r.Add(x == Keep ? null : x); }
				return r;
			}
			if (IsSerializableClass(t)) { var r = New(t); CopyFields(v, r, map, depth + 1); return r; }
			return Keep;
		}
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in Fields(src.GetType()))
			{
				var x = Copy(f.GetValue(src), map, depth);
				if (x != Keep) f.SetValue(dst, x);
				else if (f.GetValue(dst) == null && IsUnityEvent(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(dst, New(f.FieldType));
			}
		}

		/// A field or property (any visibility) by name, with its type and a setter.
		internal static Type FindMember(object target, string name, out Action<object> set, out Func<object> get)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(name, Declared);
				if (f != null) { set = v => f.SetValue(target, v); get = () => f.GetValue(target); return f.FieldType; }
				var p = t.GetProperty(name, Declared);
				if (p != null) { set = v => p.SetValue(target, v); get = () => p.GetValue(target); return p.PropertyType; }
			}
			set = null; get = null;
			return null;
		}
	}

	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> placement)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return CloneAsset(original);

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = Build(src, null, map, pairs);
			foreach (var p in pairs) EngineSerializer.CopyFields(p.Key, p.Value, map, 0);
			foreach (var kv in map)
			{
				var sg = kv.Key as GameObject;
				if (sg == null || sg._bindings == null) continue;
				var cg = (GameObject)kv.Value;
				cg._bindings = sg._bindings.Select(b => b.Remap(map)).ToList();
				foreach (var b in cg._bindings) b.Apply();
			}
			root._name = src.name + "(Clone)";
			var rt = root.transform;
			if (parent != null)
			{
				rt._parent = parent;
				parent._children.Add(rt);
				if (worldStays) { rt.position = src.transform.position; rt.rotation = src.transform.rotation; }
			}
			if (placement != null) { rt.position = placement.Item1; rt.rotation = placement.Item2; }
			MonoBehaviour.Activate(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject Build(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
			go._activeSelf = s._activeSelf; go.tag = s.tag; go.layer = s.layer;
			go.transform.CopyFrom(s.transform);
			if (parent != null) { go.transform._parent = parent; parent._children.Add(go.transform); }
			map[s] = go; map[s.transform] = go.transform;
			foreach (var c in s._components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)cc)._enabled = b._enabled;
				go.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (var ch in s.transform._children) Build(ch.gameObject, go.transform, map, pairs);
			return go;
		}

		static Object CloneAsset(Object original)
		{
			if (original is ScriptableObject so)
			{
				var c = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				EngineSerializer.CopyFields(so, c, null, 0);
				c._name = so.name + "(Clone)";
				c.Wake();
				return c;
			}
			var copy = original.ShallowCopy();
			copy._name = original.name + "(Clone)";
			for (var t = original.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(copy) is Array a && a.GetType().GetElementType().IsValueType) f.SetValue(copy, a.Clone());
			return copy;
		}
	}

	/// A listener that the inspector wires (a persistent call): an event member of a component calling a public method of another component or a GameObject.
	internal sealed class EventBinding
	{
		Component _source;
		Object _target;
		string _member;
		MethodInfo _method;
		object _arg;
		bool _hasArg;

		class Relay
		{
			public EventBinding b;
			public void Fire(object[] eventArgs)
			{
				if (b._target == null) return;
				try { b._method.Invoke(b._target, b._method.GetParameters().Length == 0 ? null : b._hasArg ? new[] { b._arg } : eventArgs); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}

		/// The event object and its AddListener(UnityAction…) method.
		static object Event(Component source, string member, out MethodInfo add)
		{
			Action<object> set; Func<object> get;
			add = null;
			Type t = EngineSerializer.FindMember(source, member, out set, out get);
			if (t == null) return null;
			object ev = get();
			if (ev == null && EngineSerializer.IsUnityEvent(t) && !t.IsAbstract) set(ev = EngineSerializer.New(t));
			if (ev != null) add = ev.GetType().GetMethods().FirstOrDefault(m => m.Name == "AddListener" && m.GetParameters().Length == 1);
			return add == null ? null : ev;
		}

		/// Resolves the target method (1 parameter: the given argument; else the event's own arguments, or none) and converts the argument.
		internal static EventBinding Create(Component source, string member, Object target, string method, Func<Type, object> readArg)
		{
			MethodInfo add;
			if (Event(source, member, out add) == null) { Debug.LogError("Resources: no event '" + member + "' on " + source.GetType().Name); return null; }
			var evArgs = add.GetParameters()[0].ParameterType.GetMethod("Invoke").GetParameters();
			var cands = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method && !m.IsGenericMethodDefinition).ToList();
			// This stub takes any one-parameter method when an argument is given and converts the
			// JSON value to that parameter's type; Unity's inspector offers a fixed argument only
			// of type int, float, string, bool or an Object.
			MethodInfo mi = readArg != null ? cands.FirstOrDefault(m => m.GetParameters().Length == 1)
				: cands.FirstOrDefault(m => evArgs.Length > 0 && m.GetParameters().Length == evArgs.Length && m.GetParameters().Zip(evArgs, (p, a) => p.ParameterType.IsAssignableFrom(a.ParameterType)).All(ok => ok))
					?? cands.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (mi == null) { Debug.LogError("Resources: no public method " + target.GetType().Name + "." + method + " fitting event '" + member + "'"); return null; }
			var b = new EventBinding { _source = source, _member = member, _target = target, _method = mi, _hasArg = readArg != null };
			if (b._hasArg) b._arg = readArg(mi.GetParameters()[0].ParameterType);
			return b;
		}

		internal EventBinding Remap(Dictionary<Object, Object> map)
		{
			Object s, t, a = _arg as Object;
			var r = (EventBinding)MemberwiseClone();
			if (map.TryGetValue(_source, out s)) r._source = (Component)s;
			if (map.TryGetValue(_target, out t)) r._target = t;
			if (!ReferenceEquals(a, null) && map.TryGetValue(a, out a)) r._arg = a;
			return r;
		}

		internal void Apply()
		{
			MethodInfo add;
			object ev = Event(_source, _member, out add);
			if (ev == null) return;
			Type dt = add.GetParameters()[0].ParameterType;
			var ps = dt.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
			var fire = Expression.Call(Expression.Constant(new Relay { b = this }), typeof(Relay).GetMethod("Fire"), Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
			add.Invoke(ev, new object[] { Expression.Lambda(dt, fire, ps).Compile() });
		}
	}
}

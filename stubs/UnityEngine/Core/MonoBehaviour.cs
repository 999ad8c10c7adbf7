// Stand-in for the Unity engine's MonoBehaviour: engine messages found by reflection, coroutines, Invoke, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// Live behaviours in the order they were added (the order of Update calls).
		internal static readonly List<MonoBehaviour> s_all = new List<MonoBehaviour>();
		internal bool _awoken, _on, _startQueued, _started;

		public static void print(object message) { Debug.Log(message); }

		// ---- Life cycle
		/// Awake on first activation, then OnEnable (and a Start queued for the next frame) if enabled.
		internal void Wake()
		{
			if (_destroyed || !_go.activeInHierarchy) return;
			if (!_awoken) { _awoken = true; Messages.Send(this, "Awake"); }
			if (_enabled && !_on && !_destroyed && _go.activeInHierarchy)
			{
				_on = true;
				if (!_started && !_startQueued) { _startQueued = true; FrameLoop.s_starts.Add(this); }
				Messages.Send(this, "OnEnable");
			}
		}
		internal void Disable() { if (_on) { _on = false; Messages.Send(this, "OnDisable"); } }
		internal override void EnabledChanged()
		{
			if (_go == null || !_go.activeInHierarchy) return;
			if (_enabled) Wake(); else Disable();
		}
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray()) mb.Wake();
			foreach (var ch in go.transform._children.ToArray()) Activate(ch.gameObject);
		}
		/// go was active in hierarchy and is no more: OnDisable down the tree, coroutines stopped.
		internal static void Deactivate(GameObject go)
		{
			foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray()) { mb.Disable(); mb.StopAllCoroutines(); }
			foreach (var ch in go.transform._children.ToArray()) if (ch.gameObject._activeSelf) Deactivate(ch.gameObject);
		}
		internal void Cleanup()
		{
			StopAllCoroutines();
			s_all.Remove(this);
		}

		// ---- Coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (_go == null || !_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			FrameLoop.s_coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var co = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (co != null) co._methodName = methodName;
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in FrameLoop.s_coroutines.ToArray()) if (c._owner == this && c._routine == routine) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (var c in FrameLoop.s_coroutines.ToArray()) if (c._owner == this && c._methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in FrameLoop.s_coroutines.ToArray()) if (c._owner == this) c.Stop(); }

		// ---- Invoke (scaled time)
		public void Invoke(string methodName, float time) { FrameLoop.s_invokes.Add(new FrameLoop.Invocation { owner = this, method = methodName, due = Time.time + time }); }
	}

	/// Engine messages: methods found by name (any visibility) on the object's class or its bases.
	internal static class Messages
	{
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> s_cache = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argc)
		{
			var key = Tuple.Create(type, name, argc);
			MethodInfo m;
			if (s_cache.TryGetValue(key, out m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
			return s_cache[key] = m;
		}
		internal static bool Send(object target, string name) { return Call(target, Find(target.GetType(), name, 0), null); }
		internal static bool Send1(object target, string name, object arg) { return Call(target, Find(target.GetType(), name, 1), new[] { arg }); }
		static bool Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return false;
			try
			{
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float _seconds; public WaitForSeconds(float seconds) { _seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// Yielded from a coroutine: waits while keepWaiting is true (checked once per frame).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		/// <summary>
		/// Time.realtimeSinceStartup only advances by each frame's unscaled delta inside
		/// FrameLoop.RunFrame, so this wait ends after that much frame time rather than after
		/// wall-clock time as in Unity.
		/// </summary>
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
	}

	/// <summary>
	/// Only isDone is kept; Unity's AsyncOperation also has progress, priority,
	/// allowSceneActivation and the completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// A running coroutine: a stack of iterators (nested IEnumerators run inside it) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal string _methodName;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done, _endOfFrame;
		int _frame;
		float _until;
		Coroutine _waitFor;
		AsyncOperation _op;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _routine = routine; _stack.Push(routine); }

		internal void Stop() { _done = true; _stack.Clear(); }
		internal bool Ready { get { return !_done && Time.frameCount > _frame && Time.time >= _until && (_waitFor == null || _waitFor._done) && (_op == null || _op.isDone); } }

		/// Runs the iterators until one yields something to wait for, or the coroutine ends.
		internal void Step()
		{
			_endOfFrame = false; _waitFor = null; _op = null; _until = 0;
			while (!_done)
			{
				var top = _stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (_done) return;
				if (!moved) { _stack.Pop(); if (_stack.Count == 0) Stop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { _stack.Push(nested); continue; }
				_frame = Time.frameCount;
				if (y is WaitForSeconds w) _until = Time.time + w._seconds;
				else if (y is WaitForEndOfFrame) _endOfFrame = true;
				else if (y is Coroutine c) _waitFor = c;
				else if (y is AsyncOperation op) _op = op;
				return;
			}
		}
	}
}

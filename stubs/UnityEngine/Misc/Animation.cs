// Stand-in for the Unity engine's Animator, its controller state machine, StateMachineBehaviour, AnimationCurve and Gradient (a state's clip is its length, its events, the objects it turns on or off and its curves).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; set; }
	}

	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

	/// Condition of a transition on a parameter (a trigger or bool for If/IfNot).
	[Serializable]
	public class AnimatorCondition
	{
		public AnimatorConditionMode mode = AnimatorConditionMode.If;
		public string parameter;
		public float threshold;
	}

	/// Instant transition: taken when every condition holds and, if exitTime >= 0, once the state's normalized time reached it.
	[Serializable]
	public class AnimatorStateTransition
	{
		public string destinationState;
		public float exitTime = -1f;
		public List<AnimatorCondition> conditions = new List<AnimatorCondition>();
	}

	/// A clip event: at time (seconds into the state) functionName is sent to the animator's object, as SendMessage,
	/// with the parameter the method takes (int, float, string or the event itself; none if it takes none).
	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	/// A clip's curve on an object under the animator (path relative to the animator's object, "" itself): keys [time, value]
	/// (seconds into the state), linear between them; it sets the float field of component, or with no component the object's
	/// active state (on at 0.5 and above).
	[Serializable]
	public class AnimationCurveBinding
	{
		public string path = "";
		public string component;
		public string field;
		public float[][] keys = new float[0][];
	}

	[Serializable]
	public class AnimatorState
	{
		public string name;
		public string tag;
		public float length = 1f;
		public float speed = 1f;
		public bool loop;
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
		public List<AnimationEvent> events = new List<AnimationEvent>();
		/// The clip's active curves: on entering the state, each object (path relative to the animator's object, "" itself) is turned on or off.
		public Dictionary<string, bool> activate = new Dictionary<string, bool>();
		/// The clip's curves, set from the state's time each step.
		public List<AnimationCurveBinding> curves = new List<AnimationCurveBinding>();
	}

	[Serializable]
	public class AnimatorControllerLayer
	{
		public string name = "Base Layer";
		public string defaultState;
		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
	}

	/// The controller asset: layers of states and transitions (no clips).
	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorControllerLayer> layers = new List<AnimatorControllerLayer>();
	}

	public struct AnimatorStateInfo
	{
		internal int _full, _short, _tag;
		public int fullPathHash { get { return _full; } }
		public int nameHash { get { return _full; } }
		public int tagHash { get { return _tag; } }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; internal set; }
		public bool loop { get; internal set; }
	}

	/// Script attached to a controller state; receives its enter, update and exit.
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// Keeps its parameters and runs its controller's states (instant transitions); the frame loop calls Animator.UpdateAll once per frame, after Update.
	public class Animator : Behaviour
	{
		static readonly List<Animator> _all = new List<Animator>();
		readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> _ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		readonly HashSet<int> _triggers = new HashSet<int>();
		RuntimeAnimatorController _controller;
		[NonSerialized] Run[] _runs;
		[NonSerialized] bool _playback;

		class Run
		{
			public AnimatorControllerLayer layer;
			public AnimatorState state;
			public float time, firedUpTo;
			public readonly Dictionary<AnimatorState, List<StateMachineBehaviour>> behaviours = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
		}

		public Animator() { lock (_all) _all.Add(this); }

		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return _controller; }
			set { _controller = value; _runs = null; }
		}

		public int layerCount { get { return _controller == null ? 0 : _controller.layers.Count; } }

		/// Runs one step of every active and enabled animator; an exception thrown in a behaviour or an event is logged and the next goes on.
		public static void UpdateAll(float deltaTime)
		{
			Animator[] all;
			lock (_all) { _all.RemoveAll(a => a == null); all = _all.ToArray(); }
			foreach (Animator a in all)
				if (a != null && a.enabled && a.gameObject.activeInHierarchy)
					try { a.Update(deltaTime); } catch (Exception e) { Debug.LogException(e); }
		}

		// CRC-32 of the UTF-8 bytes.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { _triggers.Add(id); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { _triggers.Remove(id); }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { _bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return _bools.TryGetValue(id, out v) ? v : _triggers.Contains(id); }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { _ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return _ints.TryGetValue(id, out v) ? v : 0; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { _floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return _floats.TryGetValue(id, out v) ? v : 0f; }

		public void StartPlayback() { _playback = true; }
		public void StopPlayback() { _playback = false; }
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Start();
			if (_runs == null || layerIndex < 0 || layerIndex >= _runs.Length || _runs[layerIndex].state == null) return new AnimatorStateInfo();
			return Info(_runs[layerIndex]);
		}

		// Transitions are instant, so there is never a next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Start();
			if (_runs == null) return;
			for (int i = 0; i < _runs.Length; i++)
			{
				if (layer >= 0 && i != layer) continue;
				Run r = _runs[i];
				AnimatorState s = r.layer.states.Find(x => StringToHash(x.name) == stateNameHash || StringToHash(r.layer.name + "." + x.name) == stateNameHash);
				if (s == null) continue;
				if (s != r.state) Enter(i, r, s);
				// Playing from a given time skips the events before it.
				if (!float.IsNegativeInfinity(normalizedTime)) { r.time = normalizedTime; r.firedUpTo = normalizedTime * s.length - 1e-4f; }
				return;
			}
		}

		/// Advances the states by deltaTime (scaled by speed: 0 pauses, a negative speed runs back to the state's start), sets
		/// their curves' values and takes the transitions whose conditions hold.
		public void Update(float deltaTime)
		{
			Start();
			if (_runs == null || _playback) return;
			for (int i = 0; i < _runs.Length; i++)
			{
				Run r = _runs[i];
				if (r.state == null) continue;
				if (r.state.length > 0) r.time = Math.Max(0f, r.time + deltaTime * speed * r.state.speed / r.state.length);
				Sample(r);
				if (deltaTime > 0) Fire(r);
				if (_runs == null) return;
				foreach (StateMachineBehaviour b in Behaviours(r, r.state))
				{
					b.OnStateUpdate(this, Info(r), i);
					b.OnStateMove(this, Info(r), i);
				}
				AnimatorStateTransition t = r.layer.anyStateTransitions.Find(x => CanTake(r, x) && x.destinationState != r.state.name)
					?? r.state.transitions.Find(x => CanTake(r, x));
				if (t == null) continue;
				foreach (AnimatorCondition c in t.conditions)
					if (c.mode == AnimatorConditionMode.If) _triggers.Remove(StringToHash(c.parameter));
				AnimatorState to = r.layer.states.Find(x => x.name == t.destinationState);
				if (to != null) Enter(i, r, to);
			}
		}

		// Enters the default states the first time a controller is there.
		void Start()
		{
			if (_runs != null || _controller == null) return;
			_runs = new Run[_controller.layers.Count];
			for (int i = 0; i < _runs.Length; i++)
			{
				AnimatorControllerLayer l = _controller.layers[i];
				_runs[i] = new Run { layer = l };
				AnimatorState s = l.states.Find(x => x.name == l.defaultState) ?? (l.states.Count > 0 ? l.states[0] : null);
				if (s != null) Enter(i, _runs[i], s);
			}
		}

		void Enter(int index, Run r, AnimatorState s)
		{
			if (r.state != null)
				foreach (StateMachineBehaviour b in Behaviours(r, r.state)) b.OnStateExit(this, Info(r), index);
			r.state = s;
			r.time = 0f;
			r.firedUpTo = -1f;
			foreach (KeyValuePair<string, bool> a in s.activate)
			{
				Transform t = a.Key.Length == 0 ? transform : transform.Find(a.Key);
				if (t == null) Debug.LogWarning("Animator: no object '" + a.Key + "' under " + name);
				else t.gameObject.SetActive(a.Value);
			}
			foreach (StateMachineBehaviour b in Behaviours(r, s)) b.OnStateEnter(this, Info(r), index);
		}

		// Sets the values that the state's curves hold at its time.
		void Sample(Run r)
		{
			AnimatorState s = r.state;
			float now = r.time * s.length;
			if (s.loop && s.length > 0) now %= s.length;
			foreach (AnimationCurveBinding c in s.curves)
			{
				Transform t = string.IsNullOrEmpty(c.path) ? transform : transform.Find(c.path);
				float v = new AnimationCurve(Array.ConvertAll(c.keys, k => new Keyframe(k[0], k[1]))).Evaluate(now);
				Component comp = t == null || string.IsNullOrEmpty(c.component) ? null : t.GetComponent(AssetJson.FindType(c.component));
				Action<object> set; Func<object> get;
				if (t != null && string.IsNullOrEmpty(c.component)) t.gameObject.SetActive(v >= 0.5f);
				else if (comp != null && EngineSerializer.FindMember(comp, c.field, out set, out get) != null) set(v);
				else Debug.LogWarning("Animator: no " + c.component + "." + c.field + " at '" + c.path + "' under " + name);
			}
		}

		// Sends the state's events whose time passed since the last step.
		void Fire(Run r)
		{
			AnimatorState s = r.state;
			float now = r.time * s.length, from = r.firedUpTo;
			r.firedUpTo = now;
			foreach (AnimationEvent e in s.events.ToArray())
				if (e.time > from && e.time <= now && r.state == s) Send(e);
		}

		void Send(AnimationEvent e)
		{
			bool any = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				System.Reflection.MethodInfo m = Messages.Find(mb.GetType(), e.functionName, 1);
				if (m != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					any |= Messages.Send1(mb, e.functionName, p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? e.stringParameter : (object)e);
				}
				else any |= Messages.Send(mb, e.functionName);
			}
			if (!any) Debug.LogError("AnimationEvent '" + e.functionName + "' on " + name + " has no receiver!");
		}

		// Each animator gets its own copies of the state's behaviours.
		List<StateMachineBehaviour> Behaviours(Run r, AnimatorState s)
		{
			List<StateMachineBehaviour> list;
			if (!r.behaviours.TryGetValue(s, out list))
			{
				list = new List<StateMachineBehaviour>();
				foreach (StateMachineBehaviour b in s.behaviours) if (b != null) list.Add(Instantiate(b));
				r.behaviours[s] = list;
			}
			return list;
		}

		bool CanTake(Run r, AnimatorStateTransition t)
		{
			if (t.exitTime < 0 && t.conditions.Count == 0) return false;
			if (t.exitTime >= 0 && r.time < t.exitTime) return false;
			foreach (AnimatorCondition c in t.conditions)
			{
				int h = StringToHash(c.parameter);
				float v = _floats.ContainsKey(h) ? _floats[h] : GetInteger(h);
				bool ok;
				switch (c.mode)
				{
					case AnimatorConditionMode.If: ok = GetBool(h); break;
					case AnimatorConditionMode.IfNot: ok = !GetBool(h); break;
					case AnimatorConditionMode.Greater: ok = v > c.threshold; break;
					case AnimatorConditionMode.Less: ok = v < c.threshold; break;
					case AnimatorConditionMode.Equals: ok = v == c.threshold; break;
					default: ok = v != c.threshold; break;
				}
				if (!ok) return false;
			}
			return true;
		}

		AnimatorStateInfo Info(Run r)
		{
			AnimatorState s = r.state;
			return new AnimatorStateInfo
			{
				_full = StringToHash(r.layer.name + "." + s.name), _short = StringToHash(s.name), _tag = StringToHash(s.tag ?? ""),
				normalizedTime = r.time, length = s.length, speed = s.speed, loop = s.loop
			};
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
	}

	/// A curve through its keys, evaluated linearly between them and flat outside.
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] _keys;
		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys
		{
			get { return (Keyframe[])_keys.Clone(); }
			set { _keys = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return _keys.Length; } }
		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0f;
			if (time <= _keys[0].time) return _keys[0].value;
			for (int i = 1; i < _keys.Length; i++)
				if (time <= _keys[i].time)
				{
					Keyframe a = _keys[i - 1], b = _keys[i];
					float span = b.time - a.time;
					return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			return _keys[_keys.Length - 1].value;
		}
		/// Sets the key's tangents to the mean slope of its neighbours (weight unused: no weighted tangents).
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= _keys.Length) return;
			Keyframe p = _keys[Math.Max(index - 1, 0)], n = _keys[Math.Min(index + 1, _keys.Length - 1)];
			float dt = n.time - p.time, slope = dt > 0 ? (n.value - p.value) / dt : 0f;
			_keys[index].inTangent = slope;
			_keys[index].outTangent = slope;
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	/// Colour and alpha keys blended linearly.
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
		public Color Evaluate(float time)
		{
			Color c = Blend(colorKeys.Length, i => colorKeys[i].time, i => (Vector4)colorKeys[i].color, time);
			c.a = Blend(alphaKeys.Length, i => alphaKeys[i].time, i => new Vector4(alphaKeys[i].alpha, 0, 0, 0), time).x;
			return c;
		}
		static Vector4 Blend(int n, Func<int, float> t, Func<int, Vector4> v, float time)
		{
			if (n == 0) return Vector4.one;
			int lo = -1, hi = -1;
			for (int i = 0; i < n; i++)
			{
				if (t(i) <= time && (lo < 0 || t(i) >= t(lo))) lo = i;
				if (t(i) >= time && (hi < 0 || t(i) < t(hi))) hi = i;
			}
			if (lo < 0) return v(hi);
			if (hi < 0 || t(hi) == t(lo)) return v(lo);
			return Vector4.Lerp(v(lo), v(hi), (time - t(lo)) / (t(hi) - t(lo)));
		}
	}
}

// Stand-in for the Unity engine's player loop and Time: the example and the tests run frames through FrameLoop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	/// One frame: posted actions, time advance, pending Starts, FixedUpdate, Update, Invokes, coroutines,
	/// LateUpdate, end-of-frame coroutines, then the objects destroyed during the frame.
	public static class FrameLoop
	{
		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due; }

		internal static readonly List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
		static float s_fixedAccum;

		/// Set by Application.Quit.
		public static bool quitRequested;

		/// Queues work (from any thread) to run on the main thread at the start of the next frame.
		public static void Post(Action action) { s_posted.Enqueue(action); }

		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			Action a;
			while (s_posted.TryDequeue(out a))
				try { a(); } catch (Exception e) { Debug.LogException(e); }

			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.unscaledTime += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			RunStarts();
			s_fixedAccum += Time.deltaTime;
			if (Time.fixedDeltaTime > 0 && s_fixedAccum >= Time.fixedDeltaTime)
			{
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				for (; s_fixedAccum >= Time.fixedDeltaTime; s_fixedAccum -= Time.fixedDeltaTime) SendToAll("FixedUpdate");
				Time.deltaTime = dt;
			}
			SendToAll("Update");
			RunInvokes();
			foreach (var c in s_coroutines.ToArray()) if (!c._endOfFrame && c.Ready) c.Step();
			Animator.UpdateAll(Time.deltaTime);
			SendToAll("LateUpdate");
			foreach (var c in s_coroutines.ToArray()) if (c._endOfFrame && !c._done) c.Step();
			s_coroutines.RemoveAll(c => c._done);

			for (int i = 0; i < s_destroyQueue.Count;)
			{
				var d = s_destroyQueue[i];
				if (d.Value > Time.time) { i++; continue; }
				s_destroyQueue.RemoveAt(i);
				Object.DestroyNow(d.Key);
			}
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 1e-3);
			for (int i = 0; i < n; i++) RunFrame(dt);
		}

		/// Runs frames until done() is true (true) or maxSeconds of frame time passed (false); sleeps ~1 ms per frame so real I/O can complete.
		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f)
		{
			for (float t = 0; !done(); t += dt)
			{
				if (t >= maxSeconds) return false;
				RunFrame(dt);
				Thread.Sleep(1);
			}
			return true;
		}

		/// The app losing or getting back the focus (a system dialog over it).
		internal static void SendFocus(bool focus) { foreach (var mb in MonoBehaviour.s_all.ToArray()) if (!mb._destroyed && mb._go.activeInHierarchy) Messages.Send1(mb, "OnApplicationFocus", focus); }
		internal static void SendQuit() { foreach (var mb in MonoBehaviour.s_all.ToArray()) if (!mb._destroyed && mb._go.activeInHierarchy) Messages.Send(mb, "OnApplicationQuit"); }

		/// For tests: destroys every live object and clears the queues, Time, the quit flag, the Resources cache and the PlayerPrefs read.
		public static void Reset()
		{
			foreach (var go in GameObject.s_all.ToArray()) if (go.transform._parent == null) Object.DestroyNow(go);
			GameObject.s_all.Clear();
			MonoBehaviour.s_all.Clear();
			s_starts.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
			Action a;
			while (s_posted.TryDequeue(out a)) { }
			s_fixedAccum = 0;
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
			quitRequested = false;
			Application.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Resources.ClearCache();
			PlayerPrefs.Reload();
		}

		static void RunStarts()
		{
			while (s_starts.Count > 0)
			{
				var list = s_starts.ToArray();
				s_starts.Clear();
				foreach (var mb in list)
				{
					mb._startQueued = false;
					if (mb._destroyed || mb._started || !mb._on) continue;
					mb._started = true;
					Messages.Send(mb, "Start");
				}
			}
		}

		static void SendToAll(string message)
		{
			foreach (var mb in MonoBehaviour.s_all.ToArray())
				if (mb._started && mb._on && !mb._destroyed) Messages.Send(mb, message);
		}

		static void RunInvokes()
		{
			foreach (var i in s_invokes.Where(i => i.due <= Time.time).ToArray())
			{
				s_invokes.Remove(i);
				if (i.owner._destroyed) continue;
				var m = Messages.Find(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Messages.Send(i.owner, i.method);
			}
		}
	}
}

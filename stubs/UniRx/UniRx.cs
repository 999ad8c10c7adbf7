// Stand-in for UniRx: reactive properties and the few observables the game uses, timed on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public class ReactiveProperty<T> : IObservable<T>
	{
		private T _value;
		private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

		public ReactiveProperty() { }

		public ReactiveProperty(T initialValue) { _value = initialValue; HasValue = true; }

		public bool HasValue { get; private set; }

		/// <summary>Setting a value different from the current one notifies every subscriber.</summary>
		public T Value
		{
			get { return _value; }
			set
			{
				if (HasValue && EqualityComparer<T>.Default.Equals(_value, value)) return;
				_value = value;
				HasValue = true;
				foreach (IObserver<T> o in _observers.ToArray()) o.OnNext(value);
			}
		}

		/// <summary>The subscriber gets the current value at once, then each change.</summary>
		public IDisposable Subscribe(IObserver<T> observer)
		{
			_observers.Add(observer);
			if (HasValue) observer.OnNext(_value);
			return new Disposable(() => _observers.Remove(observer));
		}
	}

	public class LongReactiveProperty : ReactiveProperty<long>
	{
		public LongReactiveProperty(long initialValue) : base(initialValue) { }
	}

	public class CompositeDisposable : IDisposable
	{
		private readonly List<IDisposable> _items = new List<IDisposable>();
		private bool _disposed;

		public CompositeDisposable(params IDisposable[] items) { _items.AddRange(items); }

		public void Add(IDisposable item)
		{
			if (_disposed) item.Dispose();
			else _items.Add(item);
		}

		/// <summary>Disposes and removes every item; the set stays usable.</summary>
		public void Clear()
		{
			IDisposable[] items = _items.ToArray();
			_items.Clear();
			foreach (IDisposable d in items) d.Dispose();
		}

		public void Dispose()
		{
			_disposed = true;
			Clear();
		}
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}
	}

	internal class Disposable : IDisposable
	{
		private Action _action;

		public Disposable(Action action) { _action = action; }

		public void Dispose()
		{
			Action a = _action;
			_action = null;
			if (a != null) a();
		}
	}

	internal class AnonymousObservable<T> : IObservable<T>
	{
		private readonly Func<IObserver<T>, IDisposable> _subscribe;

		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { _subscribe = subscribe; }

		public IDisposable Subscribe(IObserver<T> observer) { return _subscribe(observer); }
	}

	internal class AnonymousObserver<T> : IObserver<T>
	{
		private readonly Action<T> _onNext;

		public AnonymousObserver(Action<T> onNext) { _onNext = onNext; }

		public void OnNext(T value) { _onNext(value); }

		public void OnError(Exception error) { throw error; }

		public void OnCompleted() { }
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext));
		}
	}

	public static class Observable
	{
		private static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
		{
			return new AnonymousObservable<T>(subscribe);
		}

		/// <summary>Emits 0, 1, 2, … once per period of game time.</summary>
		public static IObservable<long> Interval(TimeSpan period)
		{
			return Create<long>(o => { long i = 0; return MainThreadDispatcher.Schedule(period, true, () => o.OnNext(i++)); });
		}

		/// <summary>Emits 0 once after the due time, then completes.</summary>
		public static IObservable<long> Timer(TimeSpan dueTime)
		{
			return Create<long>(o => MainThreadDispatcher.Schedule(dueTime, false, () => { o.OnNext(0); o.OnCompleted(); }));
		}

		public static IObservable<bool> EveryApplicationPause()
		{
			return Create<bool>(o => MainThreadDispatcher.Listen(MainThreadDispatcher.pauseListeners, o.OnNext));
		}

		public static IObservable<bool> EveryApplicationFocus()
		{
			return Create<bool>(o => MainThreadDispatcher.Listen(MainThreadDispatcher.focusListeners, o.OnNext));
		}

		/// <summary>
		/// Completion and errors of the sources are not passed on. The merged stream never
		/// completes, and a source's error is thrown by the inner observer. UniRx's Merge forwards
		/// an error and completes once every source has completed.
		/// </summary>
		public static IObservable<T> Merge<T>(params IObservable<T>[] sources)
		{
			return Create<T>(o =>
			{
				CompositeDisposable all = new CompositeDisposable();
				foreach (IObservable<T> s in sources) all.Add(s.Subscribe(o.OnNext));
				return all;
			});
		}

		/// <summary>
		/// Select, DistinctUntilChanged and Delay subscribe with an observer that only handles
		/// values. A source's OnCompleted is dropped and its OnError is thrown where it is raised.
		/// UniRx's operators pass both downstream, and its Delay also delays the completion.
		/// </summary>
		public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
		{
			return Create<R>(o => source.Subscribe(v => o.OnNext(selector(v))));
		}

		public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
		{
			return Create<T>(o =>
			{
				bool has = false;
				T last = default(T);
				return source.Subscribe(v =>
				{
					if (has && EqualityComparer<T>.Default.Equals(last, v)) return;
					has = true;
					last = v;
					o.OnNext(v);
				});
			});
		}

		/// <summary>Hands on each value after the given game time.</summary>
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Create<T>(o =>
			{
				CompositeDisposable all = new CompositeDisposable();
				all.Add(source.Subscribe(v => all.Add(MainThreadDispatcher.Schedule(dueTime, false, () => o.OnNext(v)))));
				return all;
			});
		}
	}

	/// <summary>Hidden engine component that runs the timers and relays the application's pause and focus.</summary>
	internal class MainThreadDispatcher : MonoBehaviour
	{
		private class Timer
		{
			public float period, remaining;
			public bool repeat;
			public Action action;
		}

		private static MainThreadDispatcher _instance;
		private readonly List<Timer> _timers = new List<Timer>();
		internal static readonly List<Action<bool>> pauseListeners = new List<Action<bool>>();
		internal static readonly List<Action<bool>> focusListeners = new List<Action<bool>>();

		private static MainThreadDispatcher Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("MainThreadDispatcher");
					UnityEngine.Object.DontDestroyOnLoad(go);
					_instance = go.AddComponent<MainThreadDispatcher>();
				}
				return _instance;
			}
		}

		internal static IDisposable Schedule(TimeSpan due, bool repeat, Action action)
		{
			Timer t = new Timer { period = (float)due.TotalSeconds, remaining = (float)due.TotalSeconds, repeat = repeat, action = action };
			List<Timer> timers = Instance._timers;
			timers.Add(t);
			return new Disposable(() => timers.Remove(t));
		}

		internal static IDisposable Listen(List<Action<bool>> listeners, Action<bool> action)
		{
			MainThreadDispatcher ensure = Instance;
			listeners.Add(action);
			return new Disposable(() => listeners.Remove(action));
		}

		private void Update()
		{
			foreach (Timer t in _timers.ToArray())
			{
				if (!_timers.Contains(t)) continue;
				t.remaining -= Time.deltaTime;
				if (t.remaining > 0f) continue;
				if (t.repeat) t.remaining += Math.Max(t.period, 0.0001f);
				else _timers.Remove(t);
				t.action();
			}
		}

		private void OnApplicationPause(bool pause)
		{
			foreach (Action<bool> a in pauseListeners.ToArray()) a(pause);
		}

		private void OnApplicationFocus(bool focus)
		{
			foreach (Action<bool> a in focusListeners.ToArray()) a(focus);
		}
	}
}

// Stand-in for the Parse SDK (not rebuilt): objects live only in memory; there is no cloud, so a save completes with a fault "offline".
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseClient
	{
		public static void Initialize(string applicationId, string dotnetKey) { }
	}

	public class ParseObject
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public string ObjectId { get; private set; }

		public ParseObject(string className) { }

		public static ParseObject CreateWithoutData(string className, string objectId)
		{
			return new ParseObject(className) { ObjectId = objectId };
		}

		public object this[string key]
		{
			get { return _values[key]; }
			set { _values[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public void AddToList(string key, object value)
		{
			object list;
			if (!_values.TryGetValue(key, out list) || !(list is List<object>))
			{
				_values[key] = list = new List<object>();
			}
			((List<object>)list).Add(value);
		}

		public Task SaveAsync()
		{
			return Task.FromException(new InvalidOperationException("offline"));
		}
	}

	/// The Unity helpers' task extensions that SvcParse chains on a save.
	public static class ParseTaskExtensions
	{
		public static Task OnMainThread(this Task task)
		{
			return task;
		}

		/// Runs the action with the finished task: at once when it has already finished (as every task of this stand-in has).
		public static void Then(this Task task, Action<Task> action)
		{
			if (task.IsCompleted) action(task);
			else task.ContinueWith(action);
		}
	}
}

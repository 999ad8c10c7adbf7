/*
 * Keeps a stack of visited levels with their init parameters. Pop and Peek fall back to a shared
 * "Home" entry when the stack is empty, while GetLastLevelInfo returns null in that case.
 */
using System.Collections.Generic;
using UnityEngine;

namespace wordox.managers
{
	public class LevelHistoryManager
	{
		public class LevelInfo
		{
			public readonly string name;
			public readonly Dictionary<string, string> initParams;

			public LevelInfo(string name, Dictionary<string,string> initParams)
			{
				this.name = name;
				// A null dictionary becomes an empty one, so readers never need a null check on
				// initParams.
				this.initParams = initParams == null ? new Dictionary<string, string>() : initParams;
			}
		};
		private readonly Stack<LevelInfo> _history = new Stack<LevelInfo>();

		public static LevelInfo DEFAULT_LEVEL = new LevelInfo("Home", null);

		public void Push(string name, Dictionary<string, string> initParams)
		{
			_history.Push(new LevelInfo(name, initParams));
		}

		public void Push(LevelInfo levelInfo)
		{
			if (levelInfo != null)
			{
				_history.Push(levelInfo);
			}
		}

		public LevelInfo GetLastLevelInfo()
		{
			// Stack.ToArray lists items in pop order, so element 0 is the most recently pushed
			// entry, the same one Peek returns.
			return _history.Count > 0 ? _history.ToArray()[0] : null;
		}

		public void Clear()
		{
			_history.Clear();
		}

		public int Count
		{
			get { return _history.Count; }
		}

		public LevelInfo Pop()
		{
			return _history.Count > 0 ? _history.Pop() : DEFAULT_LEVEL;
		}

		public LevelInfo Peek()
		{
			return _history.Count > 0 ? _history.Peek() : DEFAULT_LEVEL;
		}
	}
}

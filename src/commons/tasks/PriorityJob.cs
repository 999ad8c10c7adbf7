using System.Collections.Generic;

namespace commons.tasks
{
	/// <summary>
	/// Sequential job whose tasks run by ascending priority; equal priorities keep their order of
	/// addition.
	/// </summary>
	public class PriorityJob : AbstractSequentialJob
	{
		private SortedDictionary<int, List<Task>> _tasksByPriority = new SortedDictionary<int, List<Task>>();

		public PriorityJob(string name = "PriorityJob")
		{
			_name = name;
		}

		public void addTask(int priority, Task task)
		{
			List<Task> tasks;
			if (!_tasksByPriority.TryGetValue(priority, out tasks))
			{
				tasks = new List<Task>();
				_tasksByPriority[priority] = tasks;
			}
			tasks.Add(task);
		}

		protected override void init()
		{
			foreach (List<Task> tasks in _tasksByPriority.Values)
				foreach (Task task in tasks)
					_taskQueue.Enqueue(task);
			_tasksByPriority.Clear();
			_count = _taskQueue.Count;
		}
	}
}

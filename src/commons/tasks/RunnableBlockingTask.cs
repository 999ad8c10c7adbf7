using System;
using commons.events;

namespace commons.tasks
{
	/// <summary>
	/// Runs an action that is handed a callback; the task finishes when the action calls it.
	/// </summary>
	public class RunnableBlockingTask : EventDispatcher, Task
	{
		private Action<Action> _runnable;

		public RunnableBlockingTask(Action<Action> runnable)
		{
			_runnable = runnable;
		}

		public void execute()
		{
			_runnable(() => dispatchEvent(new TaskEvent(TaskEvent.TASK_FINISHED, this)));
		}

		public string getName()
		{
			return "RunnableBlockingTask";
		}
	}
}

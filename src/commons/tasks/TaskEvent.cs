using commons.events;

namespace commons.tasks
{
	/// <summary>
	/// Sent by a task under "taskFinished" or "taskFailed".
	/// </summary>
	public class TaskEvent : NamedEvent
	{
		public const string TASK_FINISHED = "taskFinished";
		public const string TASK_FAILED = "taskFailed";

		public readonly Task task;

		public TaskEvent(string type, Task task) : base(type)
		{
			this.task = task;
		}
	}
}

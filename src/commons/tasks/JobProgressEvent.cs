using commons.events;

namespace commons.tasks
{
	/// <summary>
	/// Sent by a job after each task: done of total tasks are over.
	/// </summary>
	public class JobProgressEvent : NamedEvent
	{
		public const string JOB_PROGRESS = "jobProgress";

		public readonly int done;
		public readonly int total;

		public JobProgressEvent(int done, int total) : base(JOB_PROGRESS)
		{
			this.done = done;
			this.total = total;
		}
	}
}

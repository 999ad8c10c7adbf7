/*
 * Named event for job lifecycle names; AbstractSequentialJob dispatches the finished and failed
 * names.
 */
using commons.events;
namespace commons.tasks {
	public class JobEvent : NamedEvent
    {
        public const string JOB_FINISHED = "jobFinished";
        public const string JOB_FAILED = "jobFailed";
        public const string JOB_STARTED = "jobStarted";

        public JobEvent(string type) : base(type)
        {

        }
    }
}

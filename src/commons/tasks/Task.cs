/*
 * A named, executable unit that dispatches events; TerminableTask adds a way to terminate it.
 */
using commons.events;
using UnityEngine;

namespace commons.tasks
{
    public interface Task : IEventDispatcher
	{
		void execute();

		string getName();
	}
    public interface TerminableTask : Task
	{
		void terminate();
	}
} // End of namespace commons.tasks

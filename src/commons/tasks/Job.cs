using commons.events;
using commons.services;
using com.selrilio.core.services;

using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;
using Debug = UnityEngine.Debug;

namespace commons.tasks
{
    /// <summary>
    /// Progress is observed through this dispatcher's listeners, not by polling alone.
    /// </summary>
    public interface Job : IEventDispatcher
	{
		string name { get; }

		void start();
		/// <summary>
		/// Ends a running job early; wasStopped separates this from a normal termination.
		/// </summary>
		void stop();
		
		/** Amount of tasks to perform in the job.*/
		int count { get; }

        /** Count of last tasks to perform before the job end (must be lower than total job's tasks count).*/
		int remainingCount { get; }
		
        /** Is the job currently running? */
        bool isRunning { get; }

        /** Has the job been terminated? */
        bool isTerminated { get; }
        
        /** Was the job stopped? */
		bool wasStopped { get; }
	}	
} // End of namespace commons.tasks

/*
 * Maps object types to handlers and priorities registered by subclasses. Each incoming object
 * becomes a blocking task added to a PriorityJob at its type's priority plus a base offset. Lookup
 * uses the object's exact runtime type, so an object whose type was not itself registered adds no
 * task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace commons.tasks
{
	public abstract class GenericDispatcherWithPriority<TObj>
	{
        // filled by the subclass using `register` ...
        private Dictionary<Type, Action<TObj, Action>> _cmdMap;
        private Dictionary<Type, int> _priorityMap;

        // ...call in constructor
        protected abstract void registerTypes();

        public GenericDispatcherWithPriority()
        {
            _cmdMap = new Dictionary<Type, Action<TObj, Action>>();
            _priorityMap = new Dictionary<Type, int>();

            // registerTypes is called from the base constructor, so it runs before the subclass
            // constructor body.
            registerTypes();
        }

		public void handle (TObj evt, PriorityJob outJob, int basePriority)
		{
            Action<TObj, Action> handler;
            if (_cmdMap.TryGetValue(evt.GetType(), out handler))
            {
                // The callback that the task hands to this lambda is passed on as the handler's
                // second argument.
                Task t = new RunnableBlockingTask(onFinishedTask => {
                    handler(evt, onFinishedTask);
                });
                // For example, a type registered with priority 10 and a basePriority of 100 gives
                // a task priority of 110.
                int priority = _priorityMap[evt.GetType()] + basePriority;
                outJob.addTask(priority, t);
                Debug.LogFormat("handling object: " + evt.GetType() + "  (priority=" + priority + ")");
            }
		}

		public void handleAll (List<TObj> events, PriorityJob outJob, int basePriority)
		{
			// Here, do not clear outJob, as it can accumulate task lists
			if (events == null || events.Count == 0)
			{
				return;
			}
			
			foreach (TObj evt in events)
			{
			    handle (evt, outJob, basePriority);
			}
		}

        // for subclasses
        protected void register<T>(Action<TObj, Action> cmd, int priority)
        {
            // Registering the same type again replaces both its handler and its priority.
            _cmdMap[typeof(T)] = cmd;
            _priorityMap[typeof(T)] = priority;
        }
	}
}

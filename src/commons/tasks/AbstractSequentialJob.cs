/*
 * Runs a queue of tasks one at a time as a job and reports progress and completion through
 * dispatched events. start first calls the subclass's init; nothing in this class fills _taskQueue
 * or sets _name and _count, so init is where they get their values. When a task raises
 * taskFinished, a progress event is dispatched and the next task starts. An empty queue or a stop
 * request ends the job with JOB_FINISHED. A taskFailed event dispatches JOB_FAILED, and no later
 * task is started.
 */
using System;
using System.Collections.Generic;
using commons.events;
using UnityEngine;

namespace commons.tasks
{
    public abstract class AbstractSequentialJob : EventDispatcher, IEventDispatcher, Job
    {

        protected Queue<Task> _taskQueue = new Queue<Task>();
        protected bool _started;
        protected bool _finished;
        protected bool _stopped;

        protected string _name;
        protected int _count;

        protected AbstractSequentialJob()
        { }

        protected abstract void init();

        public void start()
        {
            if (_started)
            {
                throw new Exception("Job already started");
            }
            // init runs before _started is set, so if init throws, start can be called again.
            init();
            _started = true;
            _finished = false;
            _stopped = false;

            Debug.LogFormat("Job starting : {0}", _name);

            startNextTaskOrDispatchFinishedEvent();
        }

        public void stop()
        {
            // Stopping only sets a flag. The running task carries on, and when it finishes the
            // queue is cleared and JOB_FINISHED is dispatched.
            if (_started && !_finished)
            {
                _stopped = true;
            }
        }

        protected void startNextTaskOrDispatchFinishedEvent()
        {
            // A queue that is empty at start dispatches JOB_FINISHED at once, synchronously inside
            // start.
            if (_stopped || (_taskQueue.Count == 0))
            {
                _taskQueue.Clear();
                _finished = true;
                dispatchEvent(new JobEvent(JobEvent.JOB_FINISHED));
            }
            else
            {
                startNextTask();
            }
        }

        protected void startNextTask()
        {
            Task t = _taskQueue.Dequeue();
            Debug.LogFormat("Starting task : {0}", t.getName());

            // Listeners are attached before execute, so a task that completes synchronously inside
            // execute is still observed.
            t.addEventListener<TaskEvent>("taskFinished", onTaskFinished);
            t.addEventListener<TaskEvent>("taskFailed", onTaskFailed);
            t.execute();
        }

        protected void removeListeners(Task task)
        {
            task.removeEventListener<TaskEvent>("taskFinished", onTaskFinished);
            task.removeEventListener<TaskEvent>("taskFailed", onTaskFailed);
        }

        protected void onTaskFinished(object sender, TaskEvent e)
        {
            removeListeners((Task)sender);
            // Progress uses the count after dequeue: with _count 5 and 2 tasks still queued, the
            // event reports 3 of 5.
            dispatchEvent(new JobProgressEvent(_count - _taskQueue.Count, _count));

            startNextTaskOrDispatchFinishedEvent();
        }

        protected void onTaskFailed(object sender, TaskEvent e)
        {
            Task t = (Task)sender;
            removeListeners(t);

            Debug.LogErrorFormat("Execution of Task {0} failed", t.getName());

            // After a failure _finished stays false, so isTerminated reports false. isRunning
            // keeps returning true because _started is never cleared.
            dispatchEvent(new JobEvent(JobEvent.JOB_FAILED));
        }

        public string name { get { return _name; } }

        public int count { get { return _count; } }

        public int remainingCount { get { return _taskQueue.Count; } }

        public bool isRunning { get { return _started; } }

        public bool isTerminated { get { return _finished; } }

        public bool wasStopped { get { return _stopped; } }
    }
}

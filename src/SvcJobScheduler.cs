/*
 * Runs queued jobs with at most maxConcurrentJobs active at once, one by default. Each Update
 * moves jobs from the queue into the running list and starts them. A job's finished or failed
 * event removes it from that list, which frees a slot for the next Update, and raises
 * onJobFinishedEvent with a success flag.
 */
using System;
using System.Collections.Generic;
using commons.tasks;

public class SvcJobScheduler : Svc<SvcJobScheduler> {
	/// <summary>
	/// Starts with an empty delegate so it can be raised without a null check.
	/// </summary>
	public event Action<Job, bool> onJobFinishedEvent = delegate {
	}; // <job, success>

	private readonly Queue<Job> _jobQueue = new Queue<Job>();
	private readonly List<Job> _curJobs = new List<Job>();
	private int _maxConcurrentJobs = 1;

	private readonly object _lock = new object();


	public void Enqueue (Job job) {
		if (job != null) {
			_jobQueue.Enqueue(job);
		}
	}

	public int maxConcurrentJobs {
		get {
			return _maxConcurrentJobs;
		}
		set {
			_maxConcurrentJobs = value;
		}
	}


	public void stopAll () {
		lock (_lock) {
			foreach (var job in _curJobs) {
				if (job != null && job.isRunning && !job.isTerminated) {
					job.stop();
				}
			}
			_curJobs.Clear();
			_jobQueue.Clear();
		}
	}

	public override void Update () {
		// Quick check outside the lock; both counts are checked again inside it.
		if (_curJobs.Count < _maxConcurrentJobs && _jobQueue.Count > 0) {
			lock (_lock) {
				while (_curJobs.Count < _maxConcurrentJobs && _jobQueue.Count > 0) {
					Job job = _jobQueue.Dequeue();
					// Listeners and the running-list entry are added before start, so a job that
					// finishes during start is still removed.
					addListeners(job);
					_curJobs.Add(job);
					job.start();
				}
			}
		}
	}

	private void jobFinished (Job job) {
		removeListeners(job);
		lock (_lock) {
			_curJobs.Remove(job);
		}
	}

	private void onJobFinished (object sender, JobEvent e) {
		jobFinished(sender as Job);
		onJobFinishedEvent(sender as Job, true);
	}

	private void onJobFailed (object sender, JobEvent e) {
		jobFinished(sender as Job);
		onJobFinishedEvent(sender as Job, false);
	}

	private void addListeners (Job job) {
		job.addEventListener<JobEvent>("jobFinished", onJobFinished);
		job.addEventListener<JobEvent>("jobFailed", onJobFailed);
	}

	private void removeListeners (Job job) {
		job.removeEventListener<JobEvent>("jobFinished", onJobFinished);
		job.removeEventListener<JobEvent>("jobFailed", onJobFailed);
	}
}

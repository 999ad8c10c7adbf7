/*
 * Schedules work through awaitable delays, background threads, and actions queued for the main
 * thread, optionally after a delay.
 */
using System;
using UnityEngine;
using System.Threading.Tasks;

namespace UnityParseHelpers
{
	public interface ILoom
	{
		Task Delay(float seconds);
		Task Delay(TimeSpan time);

		void Clear ();

		System.Threading.Thread RunAsync (System.Action a);
		void QueueOnMainThread(Action action);
		void QueueOnMainThread(Action action, float time);
		int QueuedItemCount { get; }
	}
}

/*
 * Service that passes a per-frame delta time to registered Updatable objects while it is enabled.
 * It holds each object at most once and ignores null.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
namespace commons.services
{
	public class UpdatableService : Service
	{
		private List<Updatable> _updatables = new List<Updatable>();
		private bool _enabled = true;
		public UpdatableService ()
		{
		}
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		public void AddUpdatable(Updatable updatable)
		{
			if (updatable != null && !_updatables.Contains(updatable)) { _updatables.Add (updatable); }
		}

		public void RemoveUpdatable(Updatable updatable)
		{
			_updatables.Remove (updatable);
		}

		public bool ContainsUpdatable(Updatable updatable)
		{
			return _updatables.Contains (updatable);
		}

		public void Update(float dt)
		{
			if (!_enabled) {
				return;
			}
			int count = _updatables.Count;
			// The list is walked backwards, so an updatable that removes itself during Update
			// leaves the remaining indices unchanged. Items added during the pass go beyond i and
			// wait for the next call.
			for (int i = count - 1; i >= 0; i --) {
				_updatables [i].Update (dt);
			}
		}
	}
}

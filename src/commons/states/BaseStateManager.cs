/*
 * Holds the current state and the previous one. setState exits the old state, records it as
 * previous, raises onStateChanged with old and new, then enters the new state.
 */
namespace commons.states
{
	public class BaseStateManager<T> : StateManager<T> where T:State
	{
        /// <summary>
        /// The empty delegate lets the event be raised without a null check.
        /// </summary>
        public event StateChangedEvent<T> onStateChanged = delegate { };
		private T _currentState;
		private T _prevState;

		public BaseStateManager()
		{
		}

		public void setState (T state)
		{
			if (_currentState != null)
			{
				_currentState.exit ();
			}
			_prevState = _currentState;

			// Catch state Change : Dispatch events
			onStateChanged(this._prevState, state);

			_currentState = state;
			_currentState.enter ();
		}

		public T getState()
		{
			return _currentState;
		}

		public T getPreviousState()
		{
			return _prevState;
		}
		
		public virtual void update ()
		{
			// Requires setState to have been called first.
			_currentState.update ();
		}
	}
}

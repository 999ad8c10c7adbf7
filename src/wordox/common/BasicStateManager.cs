/*
 * Holds the current and previous state of a simple state machine: setState exits the old state,
 * enters the new one and then raises onStateChanged with both.
 */
using commons.states;
using UnityEngine;

namespace wordox.common
{
    public class BasicStateManager<T> : StateManager<T> where T : State
    {
        private T _state;
        private T _prevState;

        /// <summary>
        /// Starts with an empty handler, so invoking it needs no null check.
        /// </summary>
        public event StateChangedEvent<T> onStateChanged = delegate(T segment, T newSegment) {};

        public void setState(T newState)
        {
            _prevState = _state;
            Debug.LogFormat("start to change state : {0} -> {1}", _prevState, newState);
            // No exit happens on the first call, when there is no current state. newState must not
            // be null, since enter is called on it.
            if (_prevState != null)
            {
                _prevState.exit();
            }
            _state = newState;
            _state.enter();
            this.onStateChanged(_prevState, newState);
            Debug.LogFormat("state changed : {0} -> {1}", _prevState, newState);
        }

        public T getState()
        {
            return _state;
        }

        public T getPreviousState()
        {
            return _prevState;
        }
    }
}

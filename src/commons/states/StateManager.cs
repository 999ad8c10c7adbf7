/*
 * Holds a current state of type T, exposes the previous one, and offers onStateChanged so others
 * can follow changes.
 */
using UnityEngine;

namespace commons.states
{
    public delegate void StateChangedEvent<T>( T oldState, T newState ) where T : State;

    public interface StateManager<T> where T : State
	{
		event StateChangedEvent<T> onStateChanged;
		
		void setState( T state);
		
		T getState();

        T getPreviousState();
	}
}// End of namespace commons.states

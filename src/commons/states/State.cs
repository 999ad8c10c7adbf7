/*
 * A state with enter, exit and per-update hooks, plus a delegate for reporting state changes.
 */
using UnityEngine;

namespace commons.states
{
    public interface State
	{
		void enter();
		
		void exit();
		
		void update();
	}
	
	public delegate void StateChangedEvent(State oldState, State newState);
}// End of namespace commons.states

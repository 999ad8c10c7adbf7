using System;

namespace commons.states
{
    /// <summary>
    /// A factory class used to create a state that is constructed from delegates.
    /// </summary>
    public static class StateFactory
    {
        /// <summary>
        /// Creates a state from enter, exit, and update delegates. Any of the delegates may be null
        /// in which case nothing will happen when the delegate would have been called.
        /// </summary>
        /// <param name="enterDelegate">The delegate called when entering the state.</param>
        /// <param name="exitDelegate">The delegate called when exiting the state.</param>
        /// <param name="updateDelegate">The delegate called during each update when in the state.</param>
        /// <returns>A state will the given lifecyle functionality.</returns>
        public static State CreateState(Action enterDelegate, Action exitDelegate, Action updateDelegate)
        {
            return new StateWrapper(enterDelegate, exitDelegate, updateDelegate);
        }

        /// <summary>
        /// Null delegates are skipped, so a state may implement any subset of enter, exit and
        /// update.
        /// </summary>
        private class StateWrapper : State
        {
            private Action _enterDelegate;
            private Action _exitDelegate;
            private Action _updateDelegate;

            public StateWrapper(Action enterDelegate, Action exitDelegate, Action updateDelegate)
            {
                _enterDelegate = enterDelegate;
                _exitDelegate = exitDelegate;
                _updateDelegate = updateDelegate;
            }

            public virtual void enter()
            {
                if(_enterDelegate != null)
                {
                    _enterDelegate();
                }
            }

            public virtual void exit()
            {
                if (_exitDelegate != null)
                {
                    _exitDelegate();
                }
            }

            public virtual void update()
            {
                if (_updateDelegate != null)
                {
                    _updateDelegate();
                }
            }
        }
    }
}

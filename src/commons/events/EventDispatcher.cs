using System;
using com.selrilio.core.collections;
using System.Reflection;
using System.Collections.Generic;

namespace commons.events
{
    /// <summary>
    /// Dispatches events.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        /// <summary>
        /// One event name can map to several handlers of differing EventHandler&lt;T&gt; types,
        /// stored as objects.
        /// </summary>
        private Multimap<string, object> _handlers = new Multimap<string, object>();
		
		public EventDispatcher ()
		{
		}

        /// <summary>
        /// Registers the given handler to be called when an event of the given name is dispatched.
        /// </summary>
        public void addEventListener<T> (string name, EventHandler<T> handler) where T : NamedEvent
        {
            // Handlers are cast back to EventHandler<T> on dispatch, so an event must always be
            // dispatched with the same T as its listeners used.
            _handlers.add(name, handler);
        }

        public bool hasEventListener(string name)
        {
            return _handlers.containsKey(name);
        }

        /// <summary>
        /// Dispatches the specified evt.
        /// </summary>
        public void dispatchEvent<T> (T evt) where T : NamedEvent
        {
            this.sendEvent<T>(this, evt);
        }

        /// <summary>
        /// Use this method to forward an event to this class'listeners AS IF the event dispathcer is this instance as the forwarding
        /// can be transparent (i.e. the original sender is forwarded).
        /// 
        /// Using dispatchEvent while forwarding an event will result the event to come from this simple class.
        /// </summary>
        protected void forwardEvent<T>(Object sender, T evt) where T : NamedEvent
        {
            this.sendEvent<T>(sender, evt);
        }

        /// <summary>
        /// Sends the event.
        /// </summary>
        private void sendEvent<T>(Object sender, T evt) where T : NamedEvent
        {
            // Handlers are found only by the event's name, not its type.
            List<Object> list = _handlers.get (evt.getName ());
            foreach (Object key in list)
            {
                // This cast throws if a listener was added with another event type under the same
                // name.
                EventHandler<T> handler = (EventHandler<T>)key;
                handler(sender, evt);
            }
        }

        /// <summary>
        /// Removes all listeners.
        /// </summary>
        public void removeAllListeners()
        {
            _handlers.clear();
        }

        /// <summary>
        /// Removes the given Delegate's event listener.
        /// </summary>
        public void removeEventListener<T>(string name, EventHandler<T> handler) where T : NamedEvent
        {
            _handlers.remove(name, handler);
        }

        /// <summary>
        /// Rebinds each handler to the same-named method on the clone, so only handlers that are
        /// instance methods of the dispatcher's own class carry over.
        /// </summary>
        protected void cloneEventListeners(EventDispatcher clone)
        {
            ICollection<string> keySet = _handlers.getKeySet ();
            foreach (string key in keySet)
            {
                IList<Object> handlers = _handlers.get(key);
                foreach (Object oHandler in handlers)
                {
                    Delegate handler = (Delegate)oHandler;
                    Type delegateType = handler.GetType ();
                    string handlerMethodname = handler.Method.Name;
                    // If the clone's type lacks a method of that name, m is null and
                    // CreateDelegate throws.
                    MethodInfo m = clone.GetType().GetMethod(handlerMethodname, BindingFlags.Instance | BindingFlags.Public  | BindingFlags.NonPublic );
                    // The delegate type is kept, so the clone's method must have the same
                    // signature.
                    Delegate clonedMethodHandler = Delegate.CreateDelegate(delegateType,clone, m);
                    clone._handlers.add(key, clonedMethodHandler);
                }
            }
        }
    }

    /// <summary>
    /// Base class for events needing to handle a name that does not depend on the underlying class instance and
    /// where the class name pollutes the callee code.
    /// </summary>
    public abstract class NamedEvent : System.EventArgs
    {
        private string _name;

        public NamedEvent(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Return the name identifying this Event.
        /// </summary>
        public string getName()
        {
            return _name;
        }
    }
}

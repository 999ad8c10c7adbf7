/*
 * Registers and removes typed handlers for events identified by name; the type T must be a
 * NamedEvent.
 */
using System;
using UnityEngine;

namespace commons.events
{
    public interface IEventDispatcher
	{  
		void addEventListener<T>(String name, EventHandler<T> handler) where T : NamedEvent;
		
		void removeEventListener<T>(String name, EventHandler<T> handler) where T : NamedEvent;
	}
} // End of namespace commons.events

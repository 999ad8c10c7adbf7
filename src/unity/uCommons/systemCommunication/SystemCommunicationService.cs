/*
 * Service that sends SystemCommand objects and lets listeners register or unregister for incoming
 * messages of a given Type.
 */
using UnityEngine;

using System;
using com.selrilio.core.services;
using unity.uCommons.systemCommunication.dto;

namespace unity.uCommons.systemCommunication
{
	public interface SystemCommunicationService : Service
    {
		void sendMessage( SystemCommand systemCommand );

		void registerListener (Type messageType, IncomingSystemCommunicationListener listener);
		void unregisterListener (Type messageType, IncomingSystemCommunicationListener listener);
	}
}

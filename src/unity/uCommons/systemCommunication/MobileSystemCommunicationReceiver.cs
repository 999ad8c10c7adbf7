/*
 * Forwards each Base64 message string from the platform to the handler it was given. The handler
 * is set by DefaultSystemCommunicationService when it is constructed, and it must be set before
 * any message arrives.
 */
using com.selrilio.core.services;
using unity.uCommons.systemCommunication.dto;
using commons.utils;
using com.selrilio.clos;
using UnityEngine;

namespace unity.uCommons.systemCommunication
{
	public class MobileSystemCommunicationReceiver : SystemCommunicationMessageReceiver
	{
		private IncomingMessageHandler _messageHandler;
	
		public MobileSystemCommunicationReceiver()
		{
		}
		
		public void setIncomingMessageHandler (IncomingMessageHandler messageHandler)
		{
			_messageHandler = messageHandler;
		}

		public void onNewMessage (string encodedMessage)
		{
			_messageHandler.onIncomingSystemMessage(encodedMessage);
		}
	}
}

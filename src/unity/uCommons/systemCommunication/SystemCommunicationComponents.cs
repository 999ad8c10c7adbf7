/*
 * Parts for messaging with the system layer: a factory supplies a sender and a receiver, the
 * receiver accepts encoded messages and is given an IncomingMessageHandler for message content,
 * and listeners receive SystemResponse objects.
 */
using UnityEngine;


namespace unity.uCommons.systemCommunication
{
	public interface IncomingMessageHandler
	{
		void onIncomingSystemMessage( string content );
	}

	public interface IncomingSystemCommunicationListener
	{
		void onNewMessage( dto.SystemResponse message );
	}

	public interface SystemCommunicationComponentsFactory
	{
		SystemCommunicationMessageSender getSender ();
		SystemCommunicationMessageReceiver getReceiver ();
	}

	public interface SystemCommunicationMessageReceiver
    {
		void setIncomingMessageHandler (IncomingMessageHandler messageHandler);
		void onNewMessage (string encodedMessage);
	}

	public interface SystemCommunicationMessageSender
	{
		void sendMessage (string messageContent);
	}
}

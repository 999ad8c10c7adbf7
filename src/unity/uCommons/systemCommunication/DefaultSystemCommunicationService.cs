/*
 * Connects the game to the native platform layer through Base64 strings. Outgoing commands are
 * wrapped, serialized to bytes with the Clos serializer, Base64-encoded and handed to the sender.
 * Incoming strings come from the receiver, which this service registers itself with when
 * constructed. Each string is decoded into a response and passed to every listener registered for
 * the response's exact runtime type.
 */
using System;
using com.selrilio.core.services;
using unity.uCommons.systemCommunication.dto;
using commons.utils;
using com.selrilio.clos;
using System.IO;
using com.selrilio.core.collections;
using System.Collections.Generic;
using UnityEngine;

namespace unity.uCommons.systemCommunication
{
	public class DefaultSystemCommunicationService : Service, IncomingMessageHandler, SystemCommunicationService
	{
		private SystemCommunicationMessageSender _messageSender;
		
		public DefaultSystemCommunicationService(SystemCommunicationMessageSender sender, SystemCommunicationMessageReceiver receiver) {
			this._messageSender = sender;
			receiver.setIncomingMessageHandler (this);
		}
		
		public void sendMessage (dto.SystemCommand systemCommand)
		{
			Debug.LogFormat("sending message: {0}", systemCommand);
			string encodedCommand = serializeCommand(systemCommand);

			this._messageSender.sendMessage(encodedCommand);
		}
		
		/// <summary>
		/// Wraps the command in a UnityToSystemMessage, writes it through a BinaryWriter into a
		/// memory stream, and returns the stream's bytes as Base64.
		/// </summary>
		private static string serializeCommand(SystemCommand systemCommand) {
			UnityToSystemMessage message = new UnityToSystemMessage();
			message.command = systemCommand;

			com.selrilio.clos.CloSerializer unserializer = new ClosContext().getSerializer();
			var ms = new System.IO.MemoryStream();
			unserializer.serialize(message, new BinaryWriter(ms));
			
			string b64 = System.Convert.ToBase64String (ms.ToArray ());
			return b64;
        }
		
		/// <summary>
		/// Content: base64 string representing a system commmunication dto
		/// </summary>
		/// <param name="content">Content.</param>
		public void onIncomingSystemMessage (string content)
		{
			Debug.LogFormat("incoming message: "+content);

			SystemResponse response = extractResponse(content);
			
			Debug.LogFormat("- response ({0}) : {1}", response.GetType(), response.ToString());

			// The lookup uses GetType(), so a listener registered for a base type does not receive
			// messages of derived types.
			List<IncomingSystemCommunicationListener> listeners = _listenersByMessageType.get(response.GetType());
			foreach(IncomingSystemCommunicationListener l in listeners) {
				l.onNewMessage(response);
			}
		}

		/// <summary>
		/// Invalid Base64 makes FromBase64String throw outside the try block, so the exception
		/// reaches the caller.
		/// </summary>
		private static SystemResponse extractResponse(string content)
		{
			byte[] rawMessage = System.Convert.FromBase64String(content);
			SystemResponse response = null;
			// First tries the iOS message envelope. If deserializing throws for any reason, the
			// bytes are read again as the Android/system envelope, and an exception from that
			// second attempt propagates.
			try
			{ 
				SystemMessage message = rawMessage.deserialize<SystemMessage>();
				response = message.message;
			}
			catch
			{
				SystemToUnityMessage message = rawMessage.deserialize<SystemToUnityMessage>();
				response = message.message;
			}
			return response;
		}
		
		/// <summary>
		/// Maps each response type to its listeners and may hold several listeners per type.
		/// </summary>
		private Multimap<Type, IncomingSystemCommunicationListener> _listenersByMessageType = new Multimap<Type, IncomingSystemCommunicationListener>();
		public void registerListener (Type messageType, IncomingSystemCommunicationListener listener)
		{
			_listenersByMessageType.add(messageType, listener);
		}
		
		public void unregisterListener (Type messageType, IncomingSystemCommunicationListener listener)
		{
			_listenersByMessageType.remove(messageType, listener);
		}

		
	}
}

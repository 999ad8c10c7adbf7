/*
 * Sender that only writes each outgoing message to the Unity console with a fixed prefix, instead
 * of sending it.
 */
using UnityEngine;
namespace unity.uCommons.systemCommunication.unityEditor
{
	public class DummyCommunicationMessageSender : SystemCommunicationMessageSender
    {
		public void sendMessage(string messageContent)
		{
			Debug.Log("system message : " + messageContent);
		}
    }
}

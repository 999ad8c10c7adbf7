/*
 * Factory returning the console-logging sender and a receiver that ignores input. Each call builds
 * a new instance, so two calls never share a sender or receiver.
 */
using UnityEngine;
namespace unity.uCommons.systemCommunication.unityEditor
{
    public class DummySystemCommunicationComponentsFactory : SystemCommunicationComponentsFactory
    {
        public SystemCommunicationMessageSender getSender()
        {
            return new DummyCommunicationMessageSender();
        }

        public SystemCommunicationMessageReceiver getReceiver()
        {
            return new DummySystemCommunicationReceiver();
        }
    }
}

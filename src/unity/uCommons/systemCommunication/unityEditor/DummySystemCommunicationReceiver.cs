/*
 * Receiver that keeps neither the handler it is given nor any incoming message, so no handler is
 * ever invoked through it.
 */
using unity.uCommons.systemCommunication.unityEditor;
namespace unity.uCommons.systemCommunication.unityEditor
{
    public class DummySystemCommunicationReceiver : SystemCommunicationMessageReceiver
    {
        public void setIncomingMessageHandler(IncomingMessageHandler messageHandler)
        {
            // do nothing
        }
        public void onNewMessage(string encodedMessage)
        {
            // do nothing
        }
    }
}

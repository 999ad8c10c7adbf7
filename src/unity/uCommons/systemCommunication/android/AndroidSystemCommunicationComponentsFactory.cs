/*
 * Provides the Android sender and the shared mobile receiver. Both are created once per factory,
 * and the same instances are returned on every call, so DefaultSystemCommunicationService
 * registers with the receiver that the platform feeds.
 */
using com.selrilio.core.services;

namespace unity.uCommons.systemCommunication.android
{
	public class AndroidSystemCommunicationComponentsFactory : SystemCommunicationComponentsFactory
	{
		private AndroidCommunicationMessageSender _sender = new AndroidCommunicationMessageSender();
		private MobileSystemCommunicationReceiver _receiver = new MobileSystemCommunicationReceiver();

		public AndroidSystemCommunicationComponentsFactory()
		{
		}

		// SystemCommunicationComponentsFactory
		
		public SystemCommunicationMessageSender getSender ()
		{
			return _sender;
		}
		
		public SystemCommunicationMessageReceiver getReceiver ()
		{
			return _receiver;
		}
	}
}

/*
 * Sends an encoded command to the Android side by calling the static Java method onMessage on a
 * fixed activity class. A new AndroidJavaClass is created for each send.
 */
using UnityEngine;
using com.selrilio.core.services;

namespace unity.uCommons.systemCommunication.android
{
	public class AndroidCommunicationMessageSender : SystemCommunicationMessageSender
	{
		public AndroidCommunicationMessageSender()
		{
		}

		// SystemCommunicationMessageSender

		public void sendMessage (string command)
		{
			AndroidJavaClass comps = new AndroidJavaClass("com.selrilio.unityApp.prime31Proxy.CommunicationServiceActivity");
			comps.CallStatic("onMessage", command );
		}
	}
}

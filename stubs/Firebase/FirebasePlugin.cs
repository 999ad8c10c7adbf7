// Stand-in for the Firebase messaging plugin (not rebuilt): registration gives a token, unregistration its answer, on a later frame; messages arrive only through Receive (the device's part).
using System;
using System.Collections;
using UnityEngine;

namespace Firebase
{
	public class RemoteMessage
	{
		public class Notification
		{
			public string body;
		}

		public string messageId;
		public IDictionary data;
		public Notification notification;
	}

	public class FirebasePlugin
	{
		private static FirebasePlugin s_instance;
		public static FirebasePlugin Instance { get { return s_instance ?? (s_instance = new FirebasePlugin()); } }

		public event Action<string> TokenRefreshEvent;
		public event Action<string> FcmRegisteredEvent;
		public event Action<string> FcmRegisterErrorEvent;
		public event Action FcmUnregisteredEvent;
		public event Action<string> FcmUnregisterErrorEvent;
		public event Action<RemoteMessage> MessageReceivedEvent;

		private string _token;

		/// The device's registration token: made at the first registration, kept after.
		public void FcmRegister()
		{
			if (_token == null) _token = Guid.NewGuid().ToString("N");
			FrameLoop.Post(() => { if (FcmRegisteredEvent != null) FcmRegisteredEvent(_token); });
		}

		public void FcmUnregister()
		{
			FrameLoop.Post(() => { if (FcmUnregisteredEvent != null) FcmUnregisteredEvent(); });
		}

		/// The device's part: a message arriving (the example's `push` command).
		public void Receive(RemoteMessage message)
		{
			if (MessageReceivedEvent != null) MessageReceivedEvent(message);
		}
	}
}

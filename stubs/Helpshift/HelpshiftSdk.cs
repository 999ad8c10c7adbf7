// Stand-in for the Helpshift support SDK (not rebuilt): accepts the calls and logs them; no FAQ or chat opens, the notification count is 0.
using System.Collections.Generic;
using UnityEngine;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static HelpshiftSdk s_instance;

		public static HelpshiftSdk getInstance()
		{
			return s_instance ?? (s_instance = new HelpshiftSdk());
		}

		public void install(string apiKey, string domainName, string appId, Dictionary<string, object> config)
		{
			// Only the domain is logged, and nothing is set up, so the other calls act the same
			// whether install ran or not, unlike the SDK, which needs install first.
			Debug.Log("[Helpshift] install " + domainName);
		}

		public void registerForPush(string gcmKey) { }
		public void registerDeviceToken(string deviceToken) { }
		public void setUserIdentifier(string userIdentifier) { }
		public void handlePushNotification(string issueId) { }
		public void updateMetaData(Dictionary<string, object> metaData) { }

		public int getNotificationCount(bool isAsync)
		{
			return 0;
		}

		public void showFAQs(Dictionary<string, object> config)
		{
			Debug.Log("[Helpshift] showFAQs: support is not available");
		}

		public void showFAQSection(string sectionPublishId, Dictionary<string, object> config)
		{
			Debug.Log("[Helpshift] showFAQSection " + sectionPublishId + ": support is not available");
		}

		public void showSingleFAQ(string questionPublishId, Dictionary<string, object> config)
		{
			Debug.Log("[Helpshift] showSingleFAQ " + questionPublishId + ": support is not available");
		}

		public void showConversation(Dictionary<string, object> config)
		{
			Debug.Log("[Helpshift] showConversation: support is not available");
		}

		public void showConversationWithMeta(Dictionary<string, object> config)
		{
			Debug.Log("[Helpshift] showConversationWithMeta: support is not available");
		}
	}
}

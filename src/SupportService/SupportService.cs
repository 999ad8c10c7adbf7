using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Helpshift;
using System.Collections.Generic;
using SupportService;

namespace SupportService
{
	public class SupportService : MonoBehaviour
    {
		private const string PUSH_ORIGIN_KEY = "origin";
		private const string HELPSHIFT_ISSUE = "issue_id";
		private const string HELPSHIFT_ORIGIN = "helpshift";
        private const string HELPSHIFT_YES = "yes";
        private const string HELPSHIFT_NO = "no";
        private const string HELPSHIFT_GAME_OBJECT_KEY = "unityGameObject";

        private HelpshiftSdk _support;

        [Header("Config")]
        public AbstractConfigScriptableObject helpshiftConfig;

        [Header("Settings")]
		public MetadataBuilder metadatabuilder;

		[Header("Notifications Events")]
		public NotificationCountEvent OnDidReceiveInAppNotificationCount;
		public NotificationCountEvent OnDidReceiveNotificationCount;
		public NotificationEvent OnDidReceiveNotification;
		public RateEvent OnAlertToRate;

		public class NotificationEvent : UnityEvent<IDictionary> {};
		public class NotificationCountEvent : UnityEvent<string> {};
		public class RateEvent : UnityEvent<string> {};

		internal static string kTAG = "SupportService";

        private string GetHelpshiftBoolValueForKey(string key) {
            return helpshiftConfig.GetBoolean(key) ? HELPSHIFT_YES : HELPSHIFT_NO;
        }

		private void Start()
		{
			_support = HelpshiftSdk.getInstance();

            var installConfig = new Dictionary<string, object>();
			installConfig.Add(HELPSHIFT_GAME_OBJECT_KEY, helpshiftConfig.GetString(HELPSHIFT_GAME_OBJECT_KEY));
            installConfig.Add("enableInAppNotifications", GetHelpshiftBoolValueForKey("enableInAppNotifications"));
            installConfig.Add("enableDefaultFallbackLanguage", GetHelpshiftBoolValueForKey("enableDefaultFallbackLanguage"));
			
            if (helpshiftConfig.HasKey("gcm-key"))
			{
				_support.registerForPush(helpshiftConfig.GetString("gcm-key"));
			}

            if (helpshiftConfig.HasKey("notificationIcon"))
            {
                installConfig.Add("notificationIcon", helpshiftConfig.GetString("notificationIcon"));
            }
            if (helpshiftConfig.HasKey("notificationSound"))
            {
                installConfig.Add("notificationSound", helpshiftConfig.GetString("notificationSound"));
            }

			installConfig.Add("enableDialogUIForTablets", GetHelpshiftBoolValueForKey("enableDialogUIForTablets"));

            _support.install(
                helpshiftConfig.GetString("apiKey"),
                helpshiftConfig.GetString("domainName"),
                helpshiftConfig.GetString("androidAppId"),
                installConfig);
        }
		
		public void RegisterDeviceToken(string deviceToken)
		{
#if UNITY_IOS && !UNITY_EDITOR
			_support.registerDeviceToken(deviceToken);
#endif
		}

		private bool IsSupportNotification(IDictionary notificationUserInfo)
		{
            if (notificationUserInfo.Contains(PUSH_ORIGIN_KEY))
            {
                object orgin = notificationUserInfo[PUSH_ORIGIN_KEY];
                if (orgin != null && HELPSHIFT_ORIGIN.Equals(orgin.ToString()))
                {
                    if(Debug.logger.IsLogTypeAllowed(LogType.Log))
					{
						StringBuilder builder = new StringBuilder();
						foreach (var key in notificationUserInfo.Keys) {
	                        builder.AppendFormat("{0}:{1} & ", key.ToString(), notificationUserInfo[key]);
	                    }
	                    Debug.logger.Log(kTAG, string.Format("receive notification {0}", builder.ToString()));
					}
                    return true;
                }
            }
            return false;
		}

        public int GetSupportCount()
        {
            return _support.getNotificationCount(false);
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (!isPaused)
            {
                UpdateSupportCount();
            }
        }

        public void UpdateSupportCount()
        {
            _support.getNotificationCount(true);
        }

		public bool LaunchedByNotification(IDictionary notifData)
		{
			if (IsSupportNotification(notifData))
            {
											_support.handlePushNotification(notifData[HELPSHIFT_ISSUE].ToString());
                return true;
            }
			return false;
		}
        
		public bool CheckSupportNotification(IDictionary notifData)
		{
            if (IsSupportNotification(notifData))
            {
                _support.handlePushNotification(notifData[HELPSHIFT_ISSUE].ToString());
                OnDidReceiveNotification.Invoke(notifData);
				OnDidReceiveNotificationCount.Invoke(GetSupportCount().ToString());
                return true;
            }
			return false;
		}
		
		private Dictionary<string, object> ConfigureSupportEntry(MetadataBuilder builder)
		{
			_support.setUserIdentifier(builder.GetUserUniqueIdentifier());
            return new Dictionary<string, object> { {"hs-custom-metadata", builder.CreateMetaData()} };
		}

        #region Show Support Features

        public void ShowFAQ()
        {
            ShowFAQ(metadatabuilder);
        }

		public void ShowFAQ(MetadataBuilder builder)
		{
			_support.showFAQs(ConfigureSupportEntry(builder));
		}

        public void ShowFAQSection(string sectionId)
        {
            ShowFAQSection(metadatabuilder, sectionId);
        }

		public void ShowFAQSection(MetadataBuilder builder, string sectionId)
		{
			_support.showFAQSection(sectionId, ConfigureSupportEntry(builder));
		}

        public void ShowSingleFAQ(string publishId)
        {
            ShowSingleFAQ(metadatabuilder, publishId);
        }

        public void ShowSingleFAQ(MetadataBuilder builder, string publishId)
        {
            _support.showSingleFAQ(publishId, ConfigureSupportEntry(builder));
        }

        public void OpenConversation()
        {
            OpenConversation(metadatabuilder);
        }

        public void OpenConversation(MetadataBuilder builder)
        {
            _support.showConversationWithMeta(builder.CreateMetaData());
        }

        public void OpenConversationWithPrefilledText(string text)
        {
            OpenConversationWithPrefilledText(metadatabuilder, text);
        }

        public void OpenConversationWithPrefilledText(MetadataBuilder builder, string text)
        {
            var config = ConfigureSupportEntry(builder);
            config.Add("conversationPrefillText", text + "\n");
            _support.showConversationWithMeta(config);
        }
        
        public void OpenConversationWithPrefilledText(Text text)
        {
            OpenConversationWithPrefilledText(text.text);
        }

        public void OpenConversationWithPrefilledText(MetadataBuilder builder, Text text)
        {
            OpenConversationWithPrefilledText(builder, text.text);
        }

        public void OpenConversationWithPrefilledText(InputField input)
        {
            OpenConversationWithPrefilledText(input.text);
        }

        public void OpenConversationWithPrefilledText(MetadataBuilder builder, InputField input)
        {
            OpenConversationWithPrefilledText(builder, input.text);
        }

        #endregion
        
        #region Callback from native iOS SDK

		public void alertToRateAppAction(string result) {
            Debug.logger.Log(kTAG, string.Format("alertToRateAppAction {0}", result));
			OnAlertToRate.Invoke(result);
		}

		public void updateMetaData(string nothing) {
			// automatically called after init phase
  			Debug.logger.Log(kTAG, string.Format("updateMetaData"));
            _support.updateMetaData(metadatabuilder.CreateMetaData());
		}

		public void didReceiveInAppNotificationCount(string count) {
			// in app notification count received
  			Debug.logger.Log(kTAG, string.Format("didReceiveInAppNotificationCount {0}", count));
			OnDidReceiveInAppNotificationCount.Invoke(count);
		}

		public void didReceiveNotificationCount(string count) {
			//  notification count received
  			Debug.logger.Log(kTAG, string.Format("didReceiveNotificationCount {0}", count));
			OnDidReceiveNotificationCount.Invoke(count);
		}

		public void helpshiftSessionEnded(string message) {
			//  Session End
  			Debug.logger.Log(kTAG, string.Format("Session End {0}", message));
			UpdateSupportCount();
		}

		public void helpshiftSessionBegan(string message) {
			//  Session Began
  			Debug.logger.Log(kTAG, string.Format("Session Began"));
		}

        public void newConversationStarted(string message) {
			//  newConversationStarted
  			Debug.logger.Log(kTAG, string.Format("newConversationStarted"));
		}

        public void userRepliedToConversation(string newMessage) {
			//  userRepliedToConversation
  			Debug.logger.Log(kTAG, string.Format("userRepliedToConversation"));
		}

        #endregion

        string GetTag()
		{
			return string.Format("{0}", kTAG);
		}
    }
}

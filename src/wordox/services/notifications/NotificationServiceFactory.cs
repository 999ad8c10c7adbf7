/*
 * Returns a new AndroidNotificationService built on the given preference service whatever the
 * platform, since CreateForPlatform has no other branch.
 */
using com.selrilio.core.preferences;
using unity.uCommons.notifications;
using unity.uCommons.notifications.android;

namespace wordox.services.notifications
{
	public static class NotificationServiceFactory
	{
		public static INotificationService Create(UserPreferenceService userPreferenceService)
		{
			return CreateForPlatform(userPreferenceService);
		}

		private static INotificationService CreateForPlatform(UserPreferenceService userPreferenceService)
		{
			return new AndroidNotificationService(userPreferenceService);
		}
	}
}

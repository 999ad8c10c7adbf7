/*
 * Module tags for system errors: unknown, in-app purchase or notifications.
 */
namespace unity.uCommons.systemCommunication.dto.android { 
	public enum ErrorModule
	{
		UNKNOWN,
		IN_APP_PURCHASE,
		NOTIFICATIONS,
	}
}

/*
 * Handler signature for launch notification data passed as an IDictionary.
 */
using System.Collections;

namespace wordox.services.notifications
{
	public delegate void LaunchNotificationReceivedHandler (IDictionary data);
}

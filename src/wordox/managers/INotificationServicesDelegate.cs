/*
 * Lets a delegate handle the notification that launched the app, returning a bool.
 */
using wordox.model.push;

namespace wordox.managers 
{
	public interface INotificationServicesDelegate
	{
		bool HandleLaunchNotification ();
	}
}

/*
 * Type "6" notification that carries only the base fields.
 */
using unity.uCommons.notifications;

namespace wordox.model.push {
    public class CancelPushNotification : WordoxPushNotification {
        public CancelPushNotification(Notification notification) {
        }
    }
}

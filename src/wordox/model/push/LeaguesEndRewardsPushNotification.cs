/*
 * Subclass that reads no extra fields and keeps only the base ones.
 */
using unity.uCommons.notifications;

namespace wordox.model.push {
    public class LeaguesEndRewardsPushNotification : WordoxPushNotification {
        public LeaguesEndRewardsPushNotification(Notification notification) {
        }
    }
}

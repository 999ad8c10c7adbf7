/*
 * Type "9" notification that reads a count under "c", 0 when absent, and adds it to the base
 * ToString text as "c=<count>".
 */
using unity.uCommons.notifications;
using UnityEngine;

namespace wordox.model.push {
    public class GiftPushNotification : WordoxPushNotification {
        private const string TYPE_PENDING_GIFT_COUNT_KEY = "c";

        private int _pendingGiftCount;

        public GiftPushNotification(Notification notification) {
            _pendingGiftCount = notification.TryParseInfo(TYPE_PENDING_GIFT_COUNT_KEY, 0);
        }

        public int pendingGiftCount {
            get { return _pendingGiftCount; }
        }

        public override string ToString() {
            return string.Format("{0} c={1}", base.ToString(), _pendingGiftCount);
        }
    }
}

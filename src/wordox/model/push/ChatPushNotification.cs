/*
 * Type "11" notification holding a room id under "r" (null when absent), a sender id under "us"
 * and a message id under "m" (both 0 when absent), and adding all three to the base ToString text.
 */
using unity.uCommons.notifications;
using UnityEngine;

namespace wordox.model.push {
    public class ChatPushNotification : WordoxPushNotification {
        private const string TYPE_CHAT_ROOM_ID = "r";
        private const string TYPE_CHAT_SENDER_USER_ID = "us";
        private const string TYPE_CHAT_MESSAGE_ID = "m";

        private string _roomId;
        private long _senderUserId;
        private long _chatMessageId;

        public ChatPushNotification(Notification notification) {
            _roomId = notification.TryParseInfo(TYPE_CHAT_ROOM_ID, (string) null);
            _senderUserId = notification.TryParseInfo(TYPE_CHAT_SENDER_USER_ID, 0);
            _chatMessageId = notification.TryParseInfo(TYPE_CHAT_MESSAGE_ID, 0);
        }

        public string RoomId {
            get { return _roomId; }
        }

        public long SenderUserId {
            get { return _senderUserId; }
        }

        public long ChatMessageId {
            get { return _chatMessageId; }
        }

        /// <summary>
        /// Output follows the base text, for example " r=abc, us=42, m=7".
        /// </summary>
        public override string ToString() {
            return string.Format("{0} {1}={2}, {3}={4}, {5}={6}",
                base.ToString(),
                TYPE_CHAT_ROOM_ID, _roomId,
                TYPE_CHAT_SENDER_USER_ID, _senderUserId,
                TYPE_CHAT_MESSAGE_ID, _chatMessageId
            );
        }
    }
}

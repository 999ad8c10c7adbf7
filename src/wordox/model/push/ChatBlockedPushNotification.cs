/*
 * Type "12" notification that reads a room id under "r", null when absent, and a list of long ids
 * under "b", and adds both to the base ToString text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using unity.uCommons.notifications;
using UnityEngine;

namespace wordox.model.push {
    public class ChatBlockedPushNotification : WordoxPushNotification {
        private const string TYPE_CHAT_ROOM_ID = "r";
        private const string TYPE_CHAT_BLOCKERS_LIST = "b";

        private string _roomId;
        private List<long> _lstBlockerId;

        public ChatBlockedPushNotification(Notification notification) {
            _roomId = notification.TryParseInfo(TYPE_CHAT_ROOM_ID, (string) null);
            _lstBlockerId = notification.TryParseInfoList(TYPE_CHAT_BLOCKERS_LIST);
        }

        public string RoomId {
            get { return _roomId; }
        }

        public List<long> LstBlockerId {
            get { return _lstBlockerId; }
        }

        /// <summary>
        /// Ids are joined with commas, so a list of 5 and 9 prints as "r=&lt;room&gt;, b=5,9" after
        /// the base text.
        /// </summary>
        public override string ToString() {
            return string.Format("{0} {1}={2}, {3}={4}",
                base.ToString(),
                TYPE_CHAT_ROOM_ID, _roomId,
                TYPE_CHAT_BLOCKERS_LIST, string.Join(",", _lstBlockerId.Select(it => Convert.ToString(it)).ToArray())
            );
        }
    }
}

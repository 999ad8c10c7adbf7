/*
 * Notification model that reads a long under "ts" (default 0) and a flag under "ap" (default
 * false) and exposes both read-only; CreateBy on the base class builds it for type id "7".
 */
using unity.uCommons.notifications;

namespace wordox.model.push {
    public class AutoSkipPushNotification : WordoxPushNotification {
        private const string TYPE_PLAY_TS_KEY = "ts";
        private const string TYPE_ACTIVE_PLAYER_KEY = "ap";

        private long _playMoveUnixUtcTimestamp;
        private bool _isActivePlayer;

        public AutoSkipPushNotification(Notification notification) {
            _playMoveUnixUtcTimestamp = notification.TryParseInfo(TYPE_PLAY_TS_KEY, 0L);
            _isActivePlayer = notification.TryParseInfo(TYPE_ACTIVE_PLAYER_KEY, false);
        }

        public long playMoveUnixUtcTimestamp {
            get { return _playMoveUnixUtcTimestamp; }
        }

        public bool isActivePlayer {
            get { return _isActivePlayer; }
        }
    }
}

/*
 * Type "1" notification that reads an int bet under "gb", with -1 when the key is absent, and adds
 * it to the base ToString text.
 */
using unity.uCommons.notifications;

namespace wordox.model.push {
    public class InvitePushNotification : WordoxPushNotification {
        private const string TYPE_GAME_BET = "gb";

        private int _gamebet;

        public InvitePushNotification(Notification notification) {
            _gamebet = notification.TryParseInfo(TYPE_GAME_BET, -1);
        }

        public int GameBet {
            get { return _gamebet; }
        }

        public override string ToString() {
            return string.Format("{0} {1}={2}", base.ToString(), TYPE_GAME_BET, _gamebet);
        }
    }
}

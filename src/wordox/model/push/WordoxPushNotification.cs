/*
 * Turns a raw Notification into a typed model. CreateBy reads the type id under "t" and picks the
 * matching subclass, whose constructor reads its own keys. It then fills the shared fields from
 * the remaining keys. Subclasses add fields and may extend ToString, which prints the class name
 * and the shared fields. The constructor is protected, so instances come from CreateBy or from the
 * public subclass constructors, and each one records the local time it was built.
 */
using System;
using commons.utils.extensions;
using unity.uCommons.notifications;
using UnityEngine;

namespace wordox.model.push {
    public class WordoxPushNotification {
        private const string TYPE_ID_KEY = "t";
        private const string GAME_ID_KEY = "g";
        private const string GAME_VERSION_KEY = "gv";
        private const string NOTIF_VERSION_KEY = "v";
        private const string USER_ID_KEY = "u";

        /// <summary>
        /// Type ids as they appear under "t"; TYPE_UNKNOWN is the fallback passed when reading that
        /// key.
        /// </summary>
        public const string TYPE_UNKNOWN = "UNKNOWN";
        public const string TYPE_PLAY = "0";
        public const string TYPE_INVITE = "1";
        public const string TYPE_REJECT = "2";
        public const string TYPE_LOST = "3";
        public const string TYPE_WON = "4";
        public const string TYPE_NUDGE = "5";
        public const string TYPE_CANCEL = "6";
        public const string TYPE_AUTOSKIP = "7";
        public const string TYPE_DAILY_BONUS = "8";
        public const string TYPE_GIFT = "9";
        public const string TYPE_REMIND = "10";
        public const string TYPE_CHAT = "11";
        public const string TYPE_CHAT_BLOCKED = "12";

        protected long _gameId;
        protected string _message;
        /// <summary>
        /// Local clock time taken when the object is constructed, not a time carried by the
        /// notification.
        /// </summary>
        private readonly DateTime _timestamp;
        private long _version;
        private long _userId;
        private string _typeId;
        private int _gameVersion;

        protected WordoxPushNotification() {
            _timestamp = DateTime.Now;
        }

        public static WordoxPushNotification CreateBy(Notification notification) {
            // A null notification yields null without any log.
            if (notification == null) {
                return null;
            }

            WordoxPushNotification pushNotification = null;
            try {
                var typeId = notification.TryParseInfo(TYPE_ID_KEY, TYPE_UNKNOWN);
                switch (typeId) {
                    case TYPE_PLAY:
                        pushNotification = new PlayPushNotification(notification);
                        break;
                    case TYPE_INVITE:
                        pushNotification = new InvitePushNotification(notification);
                        break;
                    case TYPE_REJECT:
                        pushNotification = new RejectPushNotification(notification);
                        break;
                    case TYPE_LOST:
                        pushNotification = new LostPushNotification(notification);
                        break;
                    case TYPE_WON:
                        pushNotification = new WonPushNotification(notification);
                        break;
                    case TYPE_NUDGE:
                        pushNotification = new NudgePushNotification(notification);
                        break;
                    case TYPE_CANCEL:
                        pushNotification = new CancelPushNotification(notification);
                        break;
                    case TYPE_AUTOSKIP:
                        pushNotification = new AutoSkipPushNotification(notification);
                        break;
                    case TYPE_DAILY_BONUS:
                        pushNotification = new DailyBonusPushNotification(notification);
                        break;
                    case TYPE_GIFT:
                        pushNotification = new GiftPushNotification(notification);
                        break;
                    case TYPE_REMIND:
                        pushNotification = new RemindPushNotification(notification);
                        break;
                    case TYPE_CHAT:
                        pushNotification = new ChatPushNotification(notification);
                        break;
                    case TYPE_CHAT_BLOCKED:
                        pushNotification = new ChatBlockedPushNotification(notification);
                        break;
                    default:
                        // Any other id, for example "13", gets a plain base object whose TypeId
                        // stays "13". IsUnknownType is therefore false for it, and true only when
                        // "t" gave UNKNOWN.
                        pushNotification = new WordoxPushNotification();
                        break;
                }

                // Shared fields are set after the subclass constructor has run, so those
                // constructors cannot read them. The fallbacks are -1 for user and game id and 0
                // for both versions.
                pushNotification._typeId = typeId;
                pushNotification._version = notification.TryParseInfo(NOTIF_VERSION_KEY, 0L);
                pushNotification._userId = notification.TryParseInfo(USER_ID_KEY, -1);
                pushNotification._gameId = notification.TryParseInfo(GAME_ID_KEY, -1);
                pushNotification._gameVersion = notification.TryParseInfo(GAME_VERSION_KEY, 0);
                pushNotification._message = notification.Message;
            } catch (Exception e) {
                Debug.LogErrorFormat("Cannot create notification object. Reason: {0}", e.AsString());
            }

            return pushNotification;
        }

        public string TypeId {
            get { return _typeId; }
        }

        public long UserId {
            get { return _userId; }
        }

        public long Version {
            get { return _version; }
        }

        public long GameId {
            get { return _gameId; }
        }

        public int GameVersion {
            get { return _gameVersion; }
        }

        public DateTime Timestamp {
            get { return _timestamp; }
        }

        public string Message {
            get { return _message; }
        }

        /// <summary>
        /// Also true for a null type id, as on an instance built directly through a subclass
        /// constructor instead of CreateBy.
        /// </summary>
        public bool IsUnknownType() {
            return _typeId == null || TYPE_UNKNOWN.Equals(_typeId);
        }

        /// <summary>
        /// Produces, for example, "[WonPushNotification] t=4 u=12 v=3 g=77 gv=2 alert='...'";
        /// subclasses append their own fields after it.
        /// </summary>
        public override string ToString() {
            return string.Format("[{0}] t={1} u={2} v={3} g={4} gv={5} alert='{6}'",
                GetType().Name, _typeId, _userId, _version, _gameId, _gameVersion, _message);
        }
    }
}

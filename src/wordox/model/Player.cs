/*
 * Holds the local player's identity and profile: ids, name, picture links, Facebook token and
 * login flag, raising events when these change. Setting the token triggers a read of the Facebook
 * user id from the Facebook service. The constructor wires this handler first, so the token it
 * assigns already fills in that id. Guest players, who lack an id or a token, can have their name
 * and picture link saved to user preferences.
 */
using System;


using wordox.utils;
using commons.utils;
using wordox.model.dto;

using com.selrilio.core.preferences;
using com.selrilio.core.services;

namespace wordox.model
{
    public class Player
    {
        public readonly string publicId;
        /// <summary>
        /// The -1 initializers are always overwritten by the constructor.
        /// </summary>
        public readonly long playerId = -1;
        public readonly long userId = -1;

        public event Action onFbAccessTokenChanged = () => {};
        public event Action onPictureUrlChanged = () => {};
        public event Action onNameChanged = () => {};
        public event Action<bool?> onLoginFlagChanged = (bool? a) => { };

        private string _fbAccessToken;
        private string _facebookId;
        private string _pictureUrl;
        private string _pictureLargeUrl;
        private string _name;
        private bool? _loginFlag;

        /// <summary>
        /// Assigning the event inside the class replaces the empty default handler with GetFbInfos,
        /// and this must happen before fbAccessToken is set below so the Facebook id gets read.
        /// </summary>
        public Player(string name, long playerId, string publicId, long userId, string fbToken = null, bool? login_flag = null, bool isPlayerNew = false)
        {
            onFbAccessTokenChanged = GetFbInfos;

            this.playerId = playerId;
            this.publicId = publicId;
            this.userId = userId;
            this.name = name;
            this.IsPlayerNew = isPlayerNew;
            
            fbAccessToken = fbToken;
            loginFlag = login_flag;

        }

        private void GetFbInfos()
        {
            _facebookId = Svc<SvcFacebook>.Instance.userId;
        }

        /// <summary>
        /// A player id of 0 makes an empty player invalid under isValid.
        /// </summary>
        public static Player CreateEmpty()
        {
            return new Player(string.Empty, 0, string.Empty, 0, null, false, false);
        }

        public static Player CreateByFacebookAccessToken(string fbToken)
        {
            Player result = CreateEmpty();
            result.fbAccessToken = fbToken;
            return result;
        }

        public static Boolean isValid(Player pl)
        {
            return pl != null && pl.isValid();
        }

        public Boolean isValid()
        {
            // Valid only with a positive player id and a non-negative user id.
            return this.playerId > 0 && this.userId >= 0;
        }

        public Boolean hasFBToken()
        {
            return !string.IsNullOrEmpty(_fbAccessToken);
        }

        public Boolean hasIdAndFBToken()
        {
            return !string.IsNullOrEmpty(_fbAccessToken) && this.playerId > 0;
        }

        public Boolean IsPlayerNew { get; set; }

        public string fbAccessToken
        {
            get { return _fbAccessToken; }
            // Raises the change event on every assignment, null included, so the Facebook id is
            // read again each time.
            set 
            { 
                _fbAccessToken = value;
                onFbAccessTokenChanged();
            }
        }

        public string FbId
        {
            get { return _facebookId; }
        }

        public bool? loginFlag
        {
            get { return _loginFlag; }
            // Raises onLoginFlagChanged on every assignment, even with an unchanged value.
            set
            {
                _loginFlag = value;
                onLoginFlagChanged(_loginFlag);
            }
        }

        public string pictureUrl
        {
            get { return _pictureUrl; }
        }

        public string pictureLargeUrl
        {
            get { return _pictureLargeUrl; }
        }

        public void SetPictureUrl(string url, string urlLarge)
        {
            _pictureUrl = url;
            _pictureLargeUrl = urlLarge;

            onPictureUrlChanged();
        }

        /// <summary>
        /// Runs only for players lacking a positive id or a token; null name or picture is saved as
        /// an empty string.
        /// </summary>
        public void SaveLocalPlayerImgName()
        {
            if (!hasIdAndFBToken())
            {
                UserPreferenceService preference = ServiceRepository.GetService<UserPreferenceService>(true);
                preference.SaveValue("PlayerPhotosGuest", string.IsNullOrEmpty(_pictureUrl) ? string.Empty : _pictureUrl);
                preference.SaveValue("PlayerNameGuest", string.IsNullOrEmpty(name) ? string.Empty : name);
            }
        }

        
        public string name
        {
            get { return _name; }
            set
            {
                // The event fires only when the ordinal-insensitive comparison finds the value
                // changed.
                if (string.Compare(_name, value) != 0)
                {
                    _name = value;
                    onNameChanged();
                }
            }
        }

        public override string ToString()
        {
            // Placeholders are out of argument order: {7} places loginFlag fourth in the text,
            // before the name.
            return string.Format("[Player] id={0} pubId={1} userId={2} loginFlag={7} name='{3}' fbToken={4} fbid={5} pict={6}",
                playerId, publicId, userId, name, fbAccessToken, FbId, pictureUrl, loginFlag);
        }
    }
}

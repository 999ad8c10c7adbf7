/*
 * Manages the player's session with the game backend, either as a guest or through Facebook, and
 * reports results through its public events. One WorkingState value gates the work. Public entry
 * points claim it through setState only from READY, and the completion paths put it back to READY,
 * so a request made while another is pending is refused. Facebook results arrive through the two
 * Facebook service events subscribed in the constructor and continue into check or connect.
 * Backend replies arrive through the callbacks given to the network service. The player lives in
 * AppContext.localPlayer, and the stored guest and Facebook ids live in UserData.instance. Dispose
 * removes the Facebook subscriptions.
 */
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using commons.utils.extensions;
using network;
using wordox.managers;
using wordox.model;
using wordox.model.dto;
using wordox.utils;
using UnityEngine;
using System;

namespace wordox.services {
    public sealed class AuthService : System.IDisposable, Service {
        /// <summary>
        /// Sent with onLoginFailed: the server value comes from a failed backend connect,
        /// FACEBOOK_ERROR from a failed Facebook login.
        /// </summary>
        public enum LoginErrorType {
            WORDOX_SERVER_ERROR,
            FACEBOOK_ERROR
        }

        /// <summary>
        /// The operation in flight; only READY lets setState accept a new one.
        /// </summary>
        private enum WorkingState {
            READY,

            CHECK_PENDING,
            FB_LOGIN_PENDING,
            FB_CHECK_PENDING,
            CONNECT_FB_TOKEN_PENDING,

            LOGIN_PENDING,
            CREATE_USER_PENDING,
            LOGOUT_PENDING
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it here needs no null check, and
        /// outside code cannot remove that handler.
        /// </summary>
        public event Action<Player> onLoginSuccess = a => { };
        public event Action<LoginErrorType, ErrorResponseDto> onLoginFailed = (a, b) => { };
        public event Action onLogoutSuccess = () => { };
        public event Action<string> onLogoutFailed = a => { };
        public event Action onFBDidLogout = () => { };

        static string IS_FIRST_CONNECT_KEY = "isFirstConnectInstall";
        /// <summary>
        /// Reads the stored value on each access. No stored value gives true, "1" gives true and
        /// anything else gives false. The setter stores "1" or "0".
        /// </summary>
        public static bool IS_FIRST_CONNECT {
            get {
                var _IS_FIRST_CONNECT = true;
                var userPreferenceService = ServiceRepository.GetService<UserPreferenceService>(true);
                var value = userPreferenceService.LoadValue(IS_FIRST_CONNECT_KEY);
                if (value != null) {
                    _IS_FIRST_CONNECT = value.Equals("1");
                }
                return _IS_FIRST_CONNECT;
            }
            private set {
                var userPreferenceService = ServiceRepository.GetService<UserPreferenceService>(true);
                userPreferenceService.SaveValue(IS_FIRST_CONNECT_KEY, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Starts as READY, the first enum member.
        /// </summary>
        private WorkingState _state;
        /// <summary>
        /// Captured once at construction; isUserLogged reads AppContext.instance directly instead.
        /// </summary>
        private AppContext _ctx = AppContext.instance;

        public AuthService() {

            // subscribe to facebook events
            var fbSvc = Svc<SvcFacebook>.Instance;
            // These handlers stay attached until Dispose removes them.
            fbSvc.loginStatusChangedEvent += onFBLoginStatusChanged;
            fbSvc.loginFailedEvent += onFBLoginFailed;

            Debug.LogFormat("Initialized");
        }

        public bool isUserLogged {
            get {
                // The comparison with true is false both for false and for an unset, null flag.
                return Player.isValid(AppContext.instance.localPlayer) &&
                AppContext.instance.localPlayer.loginFlag == true;
            }
        }

        public void checkLoginStatus() {
            Debug.LogFormat("checkLoginStatus(): local player={0}", _ctx.localPlayer);

            // Refused, with an error log, while another operation is pending.
            if (!setState(WorkingState.CHECK_PENDING)) {
                return;
            }

            check();
        }

        /**
    * Force reset working status
    */

        public void reset() {
            // Used by loginToFacebook(true) and after a throwing Facebook login call to free the
            // gate.
            _state = WorkingState.READY;
            Debug.LogFormat("force reset state");
        }

        public void login() {
            if (!setState(WorkingState.LOGIN_PENDING)) { return; }

            if (_ctx.localPlayer == null || !_ctx.localPlayer.isValid()) {
                // local player not valid create player by guest id
                connect(false);
                // The first-connect flag is cleared once an attempt has started, before its result
                // is known.
                if (IS_FIRST_CONNECT) {
                    IS_FIRST_CONNECT = false;
                }
            } else {
                // use existing user
                connect(_ctx.localPlayer.hasIdAndFBToken());
            }
        }

        public void loginToFacebook(bool forceReset = false) {
            // forceReset frees a pending state first, so setState below cannot refuse this call.
            if (forceReset) {
                reset();
            }

            if (!setState(WorkingState.FB_LOGIN_PENDING)) { return; }

            try {
                // The result arrives later through onFBLoginStatusChanged or onFBLoginFailed,
                // which finish the work while the state is FB_LOGIN_PENDING.
                Svc<SvcFacebook>.Instance.Login();
            } catch (Exception exp) {
                Debug.LogErrorFormat("loginToFacebook: {0}", exp.AsString());
                // Without this, a throwing Login call would leave the state at FB_LOGIN_PENDING.
                reset();
            }

            if (IS_FIRST_CONNECT) {
                IS_FIRST_CONNECT = false;
            }
        }

        public void logout() {
            if (!setState(WorkingState.LOGOUT_PENDING)) { return; }

            Debug.LogFormat("logout...");
            // Expects a local player. Its id is saved as the Facebook or guest id, depending on
            // whether it has both id and token, and connect reads those saved ids later.
            if (_ctx.localPlayer.hasIdAndFBToken()) {
                UserData.instance.facebookPlayerId = _ctx.localPlayer.playerId;
            } else {
                UserData.instance.guestPlayerId = _ctx.localPlayer.playerId;
            }

            // Completion continues in onDisconnectPlayerSuccess or onDisconnectPlayerFailed, and
            // both return the state to READY.
            Svc<SvcNetworkServices>.Instance.DisconnectPlayer(
                _ctx.localPlayer.hasIdAndFBToken(),
                onSuccess: onDisconnectPlayerSuccess,
                onError: onDisconnectPlayerFailed
            );
        }

        public void logoutWithClear() {
            // Skips both the gate and the backend: the player is swapped for an empty one and both
            // logout events fire at once.
            Debug.LogFormat("force clear user infos and logout");
            _ctx.localPlayer = Player.CreateEmpty();
            _state = WorkingState.READY;
            onLogoutSuccess();
            WordoxEvents.DisconnectedEvent();
        }

        /**
         * Signout success callback on the user object on the wordox backend
    */

        private void onDisconnectPlayerSuccess(LogoutInfoResponseDto responseDto) {
            Debug.LogFormat("onDisconnectPlayerSuccess with guestPlayerId: {0}", responseDto == null ? "null" : responseDto.guestPlayerId.ToString());

            // The Facebook session is ended whichever way the player had logged in.
            Svc<SvcFacebook>.Instance.Logout();

            if (_ctx.localPlayer != null) {
                _ctx.localPlayer.loginFlag = false;
            }

            // Only a positive guest id from the backend replaces the stored one.
            if (responseDto != null && responseDto.guestPlayerId > 0) {
                UserData.instance.guestPlayerId = responseDto.guestPlayerId;
            }

            _state = WorkingState.READY;
            onLogoutSuccess();
            WordoxEvents.DisconnectedEvent();
        }

        /**
    * Signout failed on the user object on the wordox backend
    */

        private void onDisconnectPlayerFailed(ErrorResponseDto responseDto) {
            Debug.LogFormat("onDisconnectPlayerFailed");
            // The state is freed but the local player is left as it was; onLogoutFailed gets an
            // empty string.
            _state = WorkingState.READY;
            onLogoutFailed(string.Empty);
        }

        public void Dispose() {
            // Must mirror the constructor's subscriptions; until this runs, the Facebook service
            // keeps a reference to this object.
            var fbSvc = Svc<SvcFacebook>.Instance;
            fbSvc.loginStatusChangedEvent -= onFBLoginStatusChanged;
            fbSvc.loginFailedEvent -= onFBLoginFailed;
        }

        /**
    * Main method to decide what to do
    */

        private void check() {
            Debug.LogFormat("check : user={0}", _ctx.localPlayer);
            // Also entered from the Facebook callbacks, so the state is set directly here rather
            // than through setState.
            _state = WorkingState.CHECK_PENDING;

            // An unset, null loginFlag passes this test and becomes true below; only an explicit
            // false or an invalid player ends here.
            if (!Player.isValid(_ctx.localPlayer) || _ctx.localPlayer.loginFlag == false) {
                Debug.LogFormat("User invalid or not logged in");
                if (_ctx.localPlayer != null) {
                    _ctx.localPlayer.fbAccessToken = null;
                    _ctx.localPlayer.loginFlag = false;
                }
                _state = WorkingState.READY;
                onLogoutSuccess();
                return;
            }
            if (!_ctx.localPlayer.loginFlag.HasValue) {
                _ctx.localPlayer.loginFlag = true;
            }

            if (!string.IsNullOrEmpty(_ctx.localPlayer.fbAccessToken)) { // valid user and FB token
                // if fb access token is valid connect automatically otherwise ask for login

                var fbSvc = Svc<SvcFacebook>.Instance;
                Debug.LogFormat("check fb session valid: token present: {0}", true);
                Debug.LogFormat("check fb session valid: isLoggedIn: {0}", fbSvc.isLoggedIn);
                Debug.LogFormat("check fb session valid: playerToken==FBServiceToken: {0}", _ctx.localPlayer.fbAccessToken.Equals(fbSvc.accessToken));
                // Reconnects only when Facebook is logged in and holds the same token as the
                // player.
                if (fbSvc.isLoggedIn && _ctx.localPlayer.fbAccessToken.Equals(fbSvc.accessToken)) {
                    Debug.LogFormat("found valid facebook session -> connect by token");
                    connectThroughFacebook(fbSvc.accessToken);
                } else {
                    Debug.LogFormat("facebook session has changed -> force logout  plugin:");
                    // Unlike the invalid-player branch, the player keeps its token and loginFlag
                    // here.
                    _state = WorkingState.READY;
                    onLogoutSuccess();
                }
            } else if (_ctx.localPlayer.isValid()) {
                // no facebook, connect using local Id
                connect(false);
                Debug.LogFormat("User found (no FB) -> connect without token");
            } else {
                _state = WorkingState.READY;
                Debug.LogFormat("No valid user found (and no FB) -> force logout");
                onLogoutSuccess(); // api did not logout player, but local player is reset - same as if not there at all
            }
        }

        /**
    * Main state of machine
    */

        private bool setState(WorkingState st) {
            // A refused call logs the current state and changes nothing.
            if (_state != WorkingState.READY) {
                Debug.LogErrorFormat("not ready - state=" + _state);
                return false;
            }
            _state = st;
            return true;
        }

        /**
            * Connect to wordox backend
            */

        private void connectThroughFacebook(string accessToken = null) {
            Debug.LogFormat("- accessToken={0} state={1}", accessToken != null ? "<set>" : "<null>", _state);

            // Set directly because this continues an operation that already holds the gate.
            _state = WorkingState.CONNECT_FB_TOKEN_PENDING;
            if (accessToken == null) {
                Debug.LogErrorFormat("- accessToken is null!");
            } else {
                // if ctx user is null create a new one
                if (_ctx.localPlayer == null) {
                    _ctx.localPlayer = Player.CreateByFacebookAccessToken(accessToken);
                } else {
                    _ctx.localPlayer.fbAccessToken = accessToken;
                }
            }
            connect(true);
        }

        private void connect(bool viaFb) {
            // Only one connect request is kept: an unfinished earlier one is passed to Kill before
            // the new one is sent.
            if (_pendingConnectRequest != null) {
                Debug.LogFormat("kill pending connect request: {0}", _pendingConnectRequest);
                Svc<SvcNetwork>.Instance.Kill(_pendingConnectRequest);
            }

            if (viaFb) {
                string externalTokenCrypted = string.Empty;
                string tokenAESKeyCrypted = string.Empty;
                if (_ctx.localPlayer.fbAccessToken != null) {
                    // The generate call runs before the two getters that supply the strings sent.
                    // Without a token, both strings stay empty.
                    FacebookTokenCrypto.generateCryptedTokenAndAESKey(_ctx.localPlayer.fbAccessToken);
                    externalTokenCrypted = FacebookTokenCrypto.getTokenCrypted();
                    tokenAESKeyCrypted = FacebookTokenCrypto.getAESKeyCrypted();
                }
                // Outside the Login level and the none view, the current local player id is sent;
                // otherwise the saved facebookPlayerId is sent.
                var currentPlayerId = _isFacebookAssociation() ? _ctx.localPlayerId : UserData.instance.facebookPlayerId;

                _pendingConnectRequest = Svc<SvcNetworkServices>.Instance.ConnectPlayer(
                    currentPlayerId,
                    externalTokenCrypted,
                    tokenAESKeyCrypted,
                    onSuccess: onFacebookConnectSuccess,
                    onError: onConnectFailed
                );

                Debug.LogFormat("connect via Facebook... localePlayerId: '{0}', accessToken set='{1}' {2}", currentPlayerId, _ctx.localPlayer.fbAccessToken != null, _isFacebookAssociation());
            } else {
                if (_ctx.localPlayer != null) {
                    _ctx.localPlayer.fbAccessToken = null;
                }
                // Sends the saved guestPlayerId with no token; onCreatePlayerSuccess then saves
                // the returned id as the guest id.
                _pendingConnectRequest = Svc<SvcNetworkServices>.Instance.ConnectPlayer(
                    UserData.instance.guestPlayerId,
                    null, null,
                    onSuccess: onCreatePlayerSuccess,
                    onError: onConnectFailed
                );

                Debug.LogFormat("connect via without Facebook... localePlayerId: '{0}'", UserData.instance.guestPlayerId);
            }
        }

        private void onFBLoginStatusChanged(bool loggedIn) {
            if (loggedIn) {
                var fbSvc = Svc<SvcFacebook>.Instance;

                // Only logins started by this service continue; for any other login the token is
                // refreshed and the state left as it is.
                if (!(_state == WorkingState.FB_CHECK_PENDING || _state == WorkingState.FB_LOGIN_PENDING)) {
                    // game was relaunched and profile was loaded
                    if (_ctx.localPlayer != null) {
                        _ctx.localPlayer.fbAccessToken = fbSvc.accessToken;
                    }
                    Debug.LogFormat("FB (logged in) : unrequested login -> skip, update token");
                    return;
                }

                if (_ctx.localPlayer == null) {
                    _ctx.localPlayer = Player.CreateByFacebookAccessToken(fbSvc.accessToken);
                } else {
                    _ctx.localPlayer.fbAccessToken = fbSvc.accessToken;
                }

                Debug.LogFormat("FB: Logged In -> AccessToken received");

                // A check goes back through check, which compares this token with the Facebook
                // service's; a login goes straight to the backend.
                if (_state == WorkingState.FB_CHECK_PENDING) {
                    check();
                } else {
                    connectThroughFacebook(fbSvc.accessToken);
                }
            } else {
                Debug.LogFormat("FB: Logged Out -> removing token");
                if (_ctx.localPlayer != null && _ctx.localPlayer.hasFBToken()) {
                    _ctx.localPlayer.fbAccessToken = null;
                }
                // A Facebook logout frees the gate and raises onFBDidLogout whatever the current
                // state is.
                _state = WorkingState.READY;
                onFBDidLogout();
            }
        }

        private void onFBLoginFailed(string error) {
            if (_state == WorkingState.FB_CHECK_PENDING) {
                // if we are checking then no fb session found, continue with the connect
                Debug.LogWarningFormat("FB: not logged in. {0}", error);
                check();
            } else if (_state == WorkingState.FB_LOGIN_PENDING) {
                // if we are logging in login did not work
                Debug.LogWarningFormat("FB: login failed. {0}", error);
                _state = WorkingState.READY;
                // The Facebook error text fills both the message and the code sent to listeners.
                var errorResponseDto = new ErrorResponseDto();
                errorResponseDto.message = error;
                errorResponseDto.code = error;
                onLoginFailed(LoginErrorType.FACEBOOK_ERROR, errorResponseDto);
            } else {
                // Failures outside a Facebook check or login are only logged and leave the state
                // untouched.
                Debug.LogWarningFormat("FB (login failed) : unrequested login -> skip");
            }
        }

        /**
    * WORDOX BACKEND
    */
        private IRequest _pendingConnectRequest;

        private void onFacebookConnectSuccess(FacebookConnectResponseDto dto) {
            Debug.LogFormat("Connect Success (by facebook)");
            // Both success callbacks share onConnectSuccess and differ only in the flag that names
            // the path used.
            onConnectSuccess(dto, true);
        }

        private void onCreatePlayerSuccess(FacebookConnectResponseDto dto) {
            Debug.LogFormat("Connect Success (without facebook)");
            onConnectSuccess(dto, false);
        }

        /**
    * Connect success
    */

        private void onConnectSuccess(FacebookConnectResponseDto dto, bool isUsingFacebook) {
            Debug.LogFormat("[ts={0}] - player: id: {1}, publicID:{2}, isNew: {3}.", dto.timestamp, dto.id, dto.publicId, dto.isNewPlayer);

            // The request has finished, so the next connect has nothing to kill.
            _pendingConnectRequest = null;
            if (isUsingFacebook) {
                UserData.instance.facebookPlayerId = dto.id;
                if (_isFacebookAssociation()) {
                    // After a Facebook connect outside the Login level, the saved guest id becomes
                    // 0, so a later guest connect sends 0.
                    UserData.instance.guestPlayerId = 0;
                }
                // The token comes from the Facebook service at this moment, not from the value
                // that was sent.
                _ctx.localPlayer = new Player(dto.username, dto.id, dto.publicId, dto.userId, Svc<SvcFacebook>.Instance.accessToken, true, dto.isNewPlayer);
            } else {
                UserData.instance.guestPlayerId = dto.id;
                _ctx.localPlayer = new Player(dto.username, dto.id, dto.publicId, dto.userId, null, true, dto.isNewPlayer);
            }

            if (!string.IsNullOrEmpty(dto.picture)) {
                _ctx.localPlayer.SetPictureUrl(dto.picture, dto.largePicture);
            }

            // The state is freed before listeners run, so a handler can start a new operation.
            _state = WorkingState.READY;
            onLoginSuccess(_ctx.localPlayer);
        }

        /**
     * On API connect failed
    */

        private void onConnectFailed(ErrorResponseDto errResponse) {
            Debug.LogWarningFormat("connect failed: {0} - (FB logout forced)", errResponse != null ? errResponse.ToLogString() : "<null>");

            // Marking the player logged out makes the next check take the not-logged-in branch.
            if (_ctx.localPlayer != null) {
                _ctx.localPlayer.loginFlag = false;
                _ctx.localPlayer.fbAccessToken = null;
            }
            _state = WorkingState.READY;
            Svc<SvcFacebook>.Instance.Logout();
            // errResponse is passed on as received and may be null.
            onLoginFailed(LoginErrorType.WORDOX_SERVER_ERROR, errResponse);
        }

        private bool _isFacebookAssociation() {
            // For example, a current level named "Login" gives false, and any name other than
            // "Login" or VIEW_NAME_NONE gives true.
            return !(WordoxAppRoot.root.getCurrentLevelName().Equals("Login") || WordoxAppRoot.root.getCurrentLevelName().Equals(ViewLoaderManager.VIEW_NAME_NONE));
        }
    }
}

/*
 * Wraps the Facebook Unity SDK for the game: initialization, login and logout, permission checks
 * with a re-ask popup, Graph API queries for invitable friends, and app request dialogs. Login
 * state and the access token are read live from FB, while results reach callers through per-call
 * delegates or through the public events. Calls that need a session go through EnsureLogin, which
 * logs in via AuthService and waits for that service's success or failure event. Network calls
 * show a keyed SvcSpinner spinner and hide it with the same key when the SDK answers. Start must
 * run before Init's visibility callback fires, since that callback toggles the EventSystem found
 * in Start.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using UnityEngine.Events;
using com.selrilio.core.services;
using wordox.services;

public class SvcFacebook : Svc<SvcFacebook>
{
    /// <summary>
    /// Receives ERROR, GRANTED or DECLINED; the re-ask flow passes the result of the user's final
    /// choice.
    /// </summary>
    public delegate void FacebookPermissionDelegate(FacebookPermissionState permissionGranted);
    public delegate void FacebookInvitableFriendsDelegate(List<InvitableFriend> friends, string error);

    /// <summary>
    /// Gift send, gift request and friend party all map to "user_friends", so they share one grant.
    /// Open graph and photos both map to "publish_actions".
    /// </summary>
    private const string PERMISSION_GIFT_SEND = "user_friends";
    private const string PERMISSION_GIFT_REQUEST = "user_friends";
    private const string PERMISSION_PARTY_WITH_FB_FRIENDS = "user_friends";
    private const string PERMISSION_OPEN_GRAPH = "publish_actions";
    private const string PERMISSION_PHOTOS = "publish_actions";
    /// <summary>
    /// Graph responses wrap their list under this key, and a picture object nests its fields under
    /// the same key.
    /// </summary>
    private const string DATA_IDENTIFIER = "data";

    /// <summary>
    /// Fixed popup id, used both to open and to close the error popup, so only one such popup is
    /// addressed at a time.
    /// </summary>
    private const string errorPopupKey = "FBError";

    /// <summary>
    /// Its member name is formatted into the custom data of game invitation requests.
    /// </summary>
    private enum GameRequestType
    {
        GAME_INVITATION
    }

    public enum FacebookPermissionState
    {
        ERROR = 0,
        GRANTED = 1,
        DECLINED = 2
    }

    /// <summary>
    /// Found in Start; ActivateGame and DeactivateGame toggle it to enable or block input while
    /// Facebook UI is shown.
    /// </summary>
    private EventSystem _eventSystem;
    /// <summary>
    /// Set only in OnLoginSucceed from the current access token; Logout leaves the last value in
    /// place.
    /// </summary>
    private string _userId;

    public struct InvitableFriend
    {
        public string id;
        public string name;
        public string pictureUrl;
        /// <summary>
        /// Animator.StringToHash of the full name, filled in ParseInvitableFriendIn.
        /// </summary>
        public int hash;
    }

    /// <summary>
    /// Raised with true after login or a granted re-ask, and with false by Logout.
    /// </summary>
    public event Action<bool> loginStatusChangedEvent;
    public event Action<string> loginFailedEvent;

    /// <summary>
    /// Raised by ShowAppRequestDialog with the recipient ids and their count, or with the error or
    /// "Cancelled".
    /// </summary>
    public event Action<IEnumerable<string>, int> gameDialogCompletedEvent;
    public event Action<string> gameDialogFailedEvent;

    public bool isLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    public bool isInitialized
    {
        get
        {
            return FB.IsInitialized;
        }
    }

    public string accessToken
    {
        get
        {
            // No current token (for example before login) yields null rather than an exception.
            if (AccessToken.CurrentAccessToken == null)
            {
                return null;
            }
            return AccessToken.CurrentAccessToken.TokenString;
        }
    }

    public string userId
    {
        get
        {
            return _userId;
        }
    }

    public override void Update()
    {
    }

    public override void Start()
    {
        _eventSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
    }

    public override void OnApplicationPause(bool isPaused)
    {
        if (!isInitialized)
        {
            return;
        }

        // Only a resume reports app activation, and only once the SDK has been initialized.
        if (!isPaused)
        {
            // App got unpaused
            FB.ActivateApp();
        }
    }

    protected override string GetLogColor()
    {
        return "#DFE3EEFF";
    }

    private void ActivateGame()
    {
        _eventSystem.enabled = true;
    }

    private void DeactivateGame()
    {
        _eventSystem.enabled = false;
    }

    public void Init()
    {
        // The lambda is the SDK's visibility callback: true means the game is shown again, so
        // input is restored, and false disables it.
        FB.Init(Svc<SvcConfigManager>.Instance.FacebookAppId, true, true, true, false, true, null, "en_US", (bool b) =>
        {
            if (b)
            {
                ActivateGame();
            }
            else
            {
                DeactivateGame();
            }
        }, null);
    }

    public void Login()
    {
        // An existing session skips the dialog and goes straight to the success path.
        if (isLoggedIn)
        {
            OnLoginSucceed();
        }
        else
        {

            Svc<SvcSpinner>.Instance.showSpinner("FbLogin", false);
            // Login asks only for the friends read permission. A cancel is reported as the error
            // text "Canceled".
            FB.LogInWithReadPermissions(new List<string> { PERMISSION_PARTY_WITH_FB_FRIENDS }, result =>
            {
                if (result.Cancelled)
                {
                    OnLoginFailed("Canceled");
                }
                else if (!string.IsNullOrEmpty(result.Error))
                {
                    OnLoginFailed(result.Error);
                }
                else
                {
                    OnLoginSucceed();
                }
            });
        }
    }

    public void Logout()
    {
        FB.LogOut();
        if (loginStatusChangedEvent != null)
        {
            loginStatusChangedEvent(false);
        }
    }

    private void OnLoginSucceed()
    {
        Svc<SvcSpinner>.Instance.hideSpinner("FbLogin", false, true);
        // The user id is copied from the token present at this moment.
        _userId = AccessToken.CurrentAccessToken.UserId;
        if (loginStatusChangedEvent != null)
        {
            loginStatusChangedEvent(true);
        }
    }

    private void OnLoginFailed(string error)
    {
        Svc<SvcSpinner>.Instance.hideSpinner("FbLogin", false);
        LogWarning("Login fail {0}", error);
        if (loginFailedEvent != null)
        {
            loginFailedEvent(error);
        }

    }

    /// <summary>
    /// Runs loggedInDelegate at once when a session exists. Otherwise it logs in through
    /// AuthService.loginToFacebook. Both handlers are declared as null first so each lambda can
    /// unsubscribe itself and its partner. Whichever fires first removes both, so one login attempt
    /// triggers exactly one callback. On failure logFailDelegate gets an empty string.
    /// </summary>
    private void EnsureLogin(Action loggedInDelegate, Action<string> logFailDelegate)
    {
        if (isLoggedIn)
        {
            loggedInDelegate();
        }
        else
        {
            AuthService auth = ServiceRepository.TryGetService<AuthService>();
            Action<wordox.model.Player> onLoginSuccess = null;
            Action<AuthService.LoginErrorType, wordox.model.dto.ErrorResponseDto> onLoginFailed = null;

            onLoginSuccess = player =>
                {
                    auth.onLoginSuccess -= onLoginSuccess;
                    auth.onLoginFailed -= onLoginFailed;
                    loggedInDelegate();
                };

            onLoginFailed = (error, dto) =>
                {
                    auth.onLoginSuccess -= onLoginSuccess;
                    auth.onLoginFailed -= onLoginFailed;
                    logFailDelegate("");
                };
            auth.onLoginSuccess += onLoginSuccess;
            auth.onLoginFailed += onLoginFailed;

            auth.loginToFacebook(true);
        }
    }

    /// <summary>
    /// A login failure is reported to the delegate as ERROR without checking anything.
    /// </summary>
    public void CheckPermission(string permission, FacebookPermissionDelegate permissionDelegate)
    {
        EnsureLogin(() =>
        {
            _CheckPermission(permission, permissionDelegate);
        },
        error =>
        {
            if (permissionDelegate != null)
            {
                permissionDelegate(FacebookPermissionState.ERROR);
            }
        }
    );
    }

    /// <summary>
    /// Sends to a single recipient without going through EnsureLogin. On success onSuccess receives
    /// "requestId_recipient" for the first recipient only. For example, RequestID "111" and To
    /// ["222"] give "111_222". A result with no recipients is logged and reported through onError.
    /// </summary>
    public void SendGameInvitationRequest(string friendAppId, Action<string> onSuccess, Action onCancel = null, Action onError = null)
    {
        var friends = new List<string>();
        friends.Add(friendAppId);
        Debug.LogFormat("Facebook send gamerequest to {0}", friendAppId);
        FB.AppRequest(wordox.game.util.LocaleUtils.Get("Txt.Facebook.Game.Invitation.Request.Message"), 
            friends, 
            null, 
            null, 
            // Max Recipients
            1, 
            // Custom Data
            string.Format("{0}", GameRequestType.GAME_INVITATION),
            wordox.game.util.LocaleUtils.Get("Txt.Facebook.Game.Invitation.Request.Title"), 
            result =>
        {
            if (result.Cancelled)
            {
                if (onCancel != null)
                {
                    onCancel();
                }
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                if (onError != null)
                {
                    onError();
                }
                Debug.LogErrorFormat("Facebook Error: {0}", result.Error);
            }
            else
            {
                if(result.To != null)
                {
                    foreach (var item in result.To)
                    {
                        onSuccess(string.Format("{0}_{1}", result.RequestID, item));
                        return;//We dont wait the other user so return after the first user
                    }
                }
                
                Debug.LogError("Facebook Error: result.To is empty");
                if (onError != null)
                {
                    onError();
                }
            }

        });
    }

    /// <summary>
    /// Checks the permissions cached on the current token first; the loop ORs every entry, so any
    /// match grants. If there is no match, it queries /me/permissions and reads the list under
    /// "data". The first entry naming this permission decides: "granted" gives GRANTED, "declined"
    /// gives DECLINED, and any other status gives ERROR. If no entry names the permission, or the
    /// list is missing, the result is ERROR.
    /// </summary>
    private void _CheckPermission(string permission, FacebookPermissionDelegate permissionDelegate)
    {
        var perms = AccessToken.CurrentAccessToken.Permissions;
        bool alreadyGranted = false;

        foreach (string perm in perms)
        {
            alreadyGranted |= perm.Equals(permission);
        }

        if (alreadyGranted)
        {
            permissionDelegate(FacebookPermissionState.GRANTED);
        }
        else
        {
            Svc<SvcSpinner>.Instance.showSpinner("FBPermission");
            FB.API("/me/permissions", HttpMethod.GET, result =>
            {
                Svc<SvcSpinner>.Instance.hideSpinner("FBPermission");
                if (result.Cancelled)
                {
                    if (permissionDelegate != null)
                    {
                        permissionDelegate(FacebookPermissionState.ERROR);
                    }

                }
                else if (!string.IsNullOrEmpty(result.Error))
                {
                    this.LogWarning("Check Permission {0} fail\n\treason : {1}", permission, result.Error);

                    // The delegate is called only after the user closes the error popup.
                    ErrorPopup(result.Error, () =>
                    {
                        if (permissionDelegate != null)
                        {
                            permissionDelegate(FacebookPermissionState.ERROR);
                        }
                    });

                }
                else
                {
                    var permissions = result.ResultDictionary[DATA_IDENTIFIER] as ICollection<object>;
                    if (permissions != null)
                    {
                        foreach (object entry in permissions)
                        {
                            IDictionary<string, object> permEntry = entry as IDictionary<string, object>;

                            if (permEntry != null)
                            {
                                if (permEntry.ContainsKey("permission") &&
                                   permEntry.ContainsKey("status") &&
                                    permEntry["permission"].Equals(permission))
                                {
                                    object status = permEntry["status"];
                                    if (status.Equals("granted"))
                                    {
                                        permissionDelegate(FacebookPermissionState.GRANTED);
                                    }
                                    else if (status.Equals("declined"))
                                    {
                                        permissionDelegate(FacebookPermissionState.DECLINED);
                                    }
                                    else
                                    {
                                        permissionDelegate(FacebookPermissionState.ERROR);
                                    }

                                    return;
                                }
                            }
                        }
                    }

                    permissionDelegate(FacebookPermissionState.ERROR);
                }
            }, null);
        }
    }

    /// <summary>
    /// Wraps CheckPermission. GRANTED passes straight through. Otherwise a confirmation popup keyed
    /// "FbPermission" plus the permission name offers to ask again. Confirming runs a publish or
    /// read login for just that permission: a cancel gives DECLINED, an error gives ERROR, and
    /// success gives GRANTED and raises loginStatusChangedEvent(true). Dismissing the popup returns
    /// the original DECLINED or ERROR result.
    /// </summary>
    private void CheckAndReaskPermissionPermission(string permissionName, bool isPublishPermission, FacebookPermissionDelegate callback,
        string titlePopupKey, string descPopupKey)
    {
        CheckPermission(permissionName, granted =>
        {
            if (granted == FacebookPermissionState.GRANTED)
            {
                callback(granted);
            }
            else
            {
                Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("FbPermission" + permissionName, wordox.game.util.LocaleUtils.Get(titlePopupKey), wordox.game.util.LocaleUtils.Get(descPopupKey),
                    () =>
                    {
                        Svc<SvcPopup>.Instance.ClosePopup("FbPermission" + permissionName);
                        if (isPublishPermission)
                        {
                            FB.LogInWithPublishPermissions(new List<string> { permissionName }, result =>
                            {
                                if (result.Cancelled)
                                {
                                    callback(FacebookPermissionState.DECLINED);
                                }
                                else if (!string.IsNullOrEmpty(result.Error))
                                {
                                    callback(FacebookPermissionState.ERROR);
                                }
                                else
                                {
                                    callback(FacebookPermissionState.GRANTED);
                                    if (loginStatusChangedEvent != null)
                                    {
                                        loginStatusChangedEvent(true);
                                    }
                                }
                            });
                        }
                        else
                        {
                            FB.LogInWithReadPermissions(new List<string> { permissionName }, result =>
                            {
                                if (result.Cancelled)
                                {
                                    callback(FacebookPermissionState.DECLINED);
                                }
                                else if (!string.IsNullOrEmpty(result.Error))
                                {
                                    callback(FacebookPermissionState.ERROR);
                                }
                                else
                                {
                                    callback(FacebookPermissionState.GRANTED);
                                    if (loginStatusChangedEvent != null)
                                    {
                                        loginStatusChangedEvent(true);
                                    }
                                }
                            });
                        }
                    },
                    null,
                    () =>
                    {
                        Svc<SvcPopup>.Instance.ClosePopup("FbPermission" + permissionName, false);
                        callback(granted);
                    }
                    );
            }
        });
    }

    public void CheckGiftPermission(bool isSend, FacebookPermissionDelegate callback)
    {
        // Both choices resolve to the same permission string, so isSend does not change what is
        // requested.
        var permissionName = isSend ? PERMISSION_GIFT_SEND : PERMISSION_GIFT_REQUEST;
        CheckAndReaskPermissionPermission(permissionName, false, callback, "Txt.Popup.Title.FbPermission.Gift", "Txt.Popup.Message.FbPermission.Gift");
    }

    public void CheckPartyWithFacebookFriendPermission(FacebookPermissionDelegate callback)
    {
        CheckAndReaskPermissionPermission(PERMISSION_PARTY_WITH_FB_FRIENDS, false, callback, "Txt.Popup.Title.FbPermission.PartyWithFbFriend", "Txt.Popup.Message.FbPermission.PartyWithFbFriend");
    }

    public void CheckOpenGraphPermission(FacebookPermissionDelegate callback)
    {
        CheckAndReaskPermissionPermission(PERMISSION_OPEN_GRAPH, true, callback, "Txt.Popup.Title.FbPermission.OpenGraph", "Txt.Popup.Message.FbPermission.OpenGraph");
    }

    public void CheckShareScreenshotPermission(FacebookPermissionDelegate callback)
    {
        CheckAndReaskPermissionPermission(PERMISSION_PHOTOS, true, callback, "Txt.Popup.Title.FbPermission.ShareScreenshots", "Txt.Popup.Message.FbPermission.ShareScreenshots");
    }

    /// <summary>
    /// The spinner key includes the path, so requests on different paths use separate spinners. The
    /// spinner is hidden before completionHandler runs, and parameters go to FB.API unchanged.
    /// </summary>
    private void _GraphRequest(string path, FacebookDelegate<IGraphResult> completionHandler, IDictionary<string, string> parameters, HttpMethod method, bool showSpinner = true)
    {
        if (showSpinner)
        {
            Svc<SvcSpinner>.Instance.showSpinner("FbApi" + path);
        }
        FB.API(path, method, result =>
        {
            if (showSpinner)
            {
                Svc<SvcSpinner>.Instance.hideSpinner("FbApi" + path);
            }
            completionHandler(result);
        }, parameters);
    }

    /// <summary>
    /// Adds a friend only if id, name, picture and picture.data.url are all present. Entries
    /// lacking id, name or picture log a warning, and entries without a picture url are dropped
    /// without one. In short mode with both name parts, "Ana" and "Smith" become "Ana S.";
    /// otherwise the full name is used.
    /// </summary>
    private void ParseInvitableFriendIn(Dictionary<string, object> entry, bool isShortName, List<InvitableFriend> invitableFriend)
    {
        InvitableFriend item = new InvitableFriend();

        if (entry != null && entry.ContainsKey("id") && entry.ContainsKey("name") && entry.ContainsKey("picture"))
        {
            item.id = entry["id"].ToString();

            string fullName = entry["name"].ToString();
            string name = string.Empty;
            string lastName = string.Empty;

            if (!isShortName || !entry.ContainsKey("first_name") || !entry.ContainsKey("last_name"))
            {
                name = entry["name"].ToString();
            }
            else
            {
                name = entry["first_name"].ToString();
                lastName = entry["last_name"].ToString();
                if (isShortName && !string.IsNullOrEmpty(lastName))
                {
                    lastName = string.Format("{0}.", lastName[0]);
                }
            }

            // Arguments are name, lastName, then the separator. The separator is a space only when
            // lastName is non-empty, so a single name gets no trailing space.
            item.name = string.Format("{0}{2}{1}", name, lastName, string.IsNullOrEmpty(lastName) ? string.Empty : " ");
            // The hash is taken from the full "name" field even when the display name is
            // shortened.
            item.hash = Animator.StringToHash(fullName);

            Dictionary<string, object> picture = entry["picture"] as Dictionary<string, object>;
            if (picture != null && picture.ContainsKey(DATA_IDENTIFIER))
            {
                Dictionary<string, object> data = picture[DATA_IDENTIFIER] as Dictionary<string, object>;
                if (data != null && data.ContainsKey("url"))
                {
                    item.pictureUrl = data["url"].ToString();

                    //push
                    invitableFriend.Add(item);
                }
            }
        }
        else
        {
            LogWarning("Invitable friend invalid format");
        }

    }

    public void GetInvitableFriends(FacebookInvitableFriendsDelegate callback, int pictureWidth, int pictureHeight, bool isShortName, bool showSpinner = true)
    {
        // With width 50, height 50 and short names, the query is
        // "/me/invitable_friends?fields=picture.width(50).height(50),first_name,last_name,name,id&limit="
        // followed by the configured limit.
        string query = string.Format("/me/invitable_friends?fields=picture.width({0}).height({1}),{2},id&limit={3}",
            pictureWidth, pictureHeight,
            isShortName ? "first_name,last_name,name" : "name",
            Svc<SvcConfigManager>.Instance.FacebookInvitableLimit);

        _GraphRequest(query, result =>
        {


            // A cancel gives the callback (null, "Cancelled"). An error gives (null, error), but
            // only after the user closes the error popup.
            if (result.Cancelled)
            {
                callback(null, "Cancelled");
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                ErrorPopup(result.Error, () =>
                {
                    callback(null, result.Error);
                });

            }
            else
            {
                var resultDic = result.ResultDictionary;

                if (resultDic == null || !resultDic.ContainsKey(DATA_IDENTIFIER))
                {
                    this.LogError("GetInvitableFriends, cannot read result {0}", result);
                    return;
                }

                // A "data" value that is not a list yields an empty list with no error.
                var data = resultDic[DATA_IDENTIFIER] as List<object>;
                if (data == null)
                {
                    callback(new List<InvitableFriend>(), null);
                    return;
                }

                int entryCount = data.Count;
                var invitableFriend = new List<InvitableFriend>(entryCount + 1);

                for (int i = 0; i < entryCount; i++)
                {
                    Dictionary<string, object> entry = data[i] as Dictionary<string, object>;
                    ParseInvitableFriendIn(entry, isShortName, invitableFriend);
                }

                callback(invitableFriend, null);
            }
        }, null, HttpMethod.GET, showSpinner: showSpinner);
    }

    /// <summary>
    /// Logs in first if needed, then opens the SDK request dialog with only message, recipients and
    /// title set. Outcomes go to the public events rather than a callback, and a successful result
    /// is dropped when gameDialogCompletedEvent has no subscribers. A login failure is only logged.
    /// </summary>
    public void ShowAppRequestDialog(string title, string message, List<string> ids = null)
    {
        EnsureLogin(() =>
        {
            FB.AppRequest(
             message,
             ids,
             null,//filters,
             null,//Optional excludeIds
             null,//maxRecipients,
             null,//customData,
             title,
             result =>
             {
                 if (result.Cancelled)
                 {
                     if (gameDialogFailedEvent != null)
                     {
                         gameDialogFailedEvent("Cancelled");
                     }
                 }
                 else if (!string.IsNullOrEmpty(result.Error))
                 {
                     if (gameDialogFailedEvent != null)
                     {
                         gameDialogFailedEvent(result.Error);
                     }
                 }
                 else if (gameDialogCompletedEvent != null)
                 {

                     // The count comes from enumerating result.To; a null list counts as zero.
                     int invitationCount = 0;
                     if (result.To != null)
                     {
                         foreach (string to in result.To)
                         {
                             invitationCount++;
                         }
                     }

                     UnityEngine.Debug.LogFormat("Facebook requestId : |{0}|", result.RequestID);

                     gameDialogCompletedEvent(result.To, invitationCount);
                 }
             }
         );
        }, error =>
        {
            this.LogWarning("ShowAppRequestDialog, cannot login");

        });
    }


    /// <summary>
    /// Shows the generic localized network error under the fixed errorPopupKey. Confirming closes
    /// that popup and then runs OnValidPopup, if one was given.
    /// </summary>
    private void ErrorPopup(object errorObject, UnityAction OnValidPopup)
    {

        Svc<SvcPopup>.Instance.ShowErrorMesagePopup(errorPopupKey, string.Empty, wordox.game.util.LocaleUtils.Get("Error_NET_Unspecified"), () =>
        {


            Svc<SvcPopup>.Instance.ClosePopup(errorPopupKey);

            if (OnValidPopup != null)
            {
                OnValidPopup();
            }

        });

    }

}

/*
 * Links a Facebook login to the local player's game account. CheckAssociate shows a spinner and
 * starts a Facebook login. On success, the server is asked whether this Facebook user already has
 * an account, and the answer picks one of two popups. If an account exists, the player may log out
 * of the game or close. Otherwise the player confirms, which logs in through AuthService with
 * Facebook and then shows the former and new names. Cancels, errors and closes log out of Facebook
 * and force-reload the level kept in _switchLevel, which each CheckAssociate call sets.
 */
using UnityEngine;
using wordox.globals;
using network;
using wordox.model.dto;
using wordox.model;
using wordox.services;
using com.selrilio.core.services;

public class SvcFacebookAssociate : Svc<SvcFacebookAssociate>
{
    //spinner
    const string SPINNER_NAME = "FbAssociateLogin";

    //popup
    const string POPUP_FACEBOOK_CONNECTION_FAIL = "PopupFacebookErrorConnection";
    const string POPUP_ENABLE_FACEBOOK_ASSOCIATE = "PopupFacebookAssociateEnable";
    const string POPUP_DISABLE_FACEBOOK_ASSOCIATE = "PopupFacebookAssociateDisable";
    const string POPUP_FACEBOOK_ASSOCIATE_CONFIRM = "PopupFacebookAssociateAskConfirmation";

    //temporary var
    private string _switchLevel = "Settings";

    /// <summary>
    /// When Facebook is already logged in, only the level is recorded and no login or server check
    /// happens. Otherwise the login callback sends cancel and error to the failure popup and
    /// success to the server check.
    /// </summary>
    public void CheckAssociate(string p_switchLevel = null)
    {
        // A null argument falls back to "Settings", so a call without an argument never reuses the
        // level from an earlier call.
        _switchLevel = (p_switchLevel != null) ? p_switchLevel : "Settings";
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            LogWarning("CheckAssociate: already logged in");
            return;
        }
        // This spinner is hidden under the same name by _OnCheckAssociateSuccess or
        // _OnCheckAssociateFail.
        Svc<SvcSpinner>.Instance.showSpinner(SPINNER_NAME, false, false);
        Facebook.Unity.FB.LogInWithReadPermissions(null, result =>
        {
            // Cancel is tested before the error text, so a cancelled login is reported as
            // "Canceled" whatever the error field holds.
            if (result.Cancelled)
            {
                _OnLoginFBFailed("Canceled");
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                _OnLoginFBFailed(result.Error);
            }
            else
            {
                _OnLoginFBSucceed();
            }
        });

    }

    //private method
    private void _OnLoginFBSucceed()
    {
        // Sends the local player id and the Facebook user id from the current access token. The
        // answer arrives in _OnCheckAssociateSuccess or _OnCheckAssociateFail.
        Svc<SvcNetworkServices>.Instance.AlreadyAssociateToFB(AppContext.instance.localPlayerId, Facebook.Unity.AccessToken.CurrentAccessToken.UserId,  _OnCheckAssociateSuccess, _OnCheckAssociateFail);
    }

    private void _OnLoginFBFailed(string error)
    {
        LogWarning("Login fail {0}", error);
        // A Facebook login failure reuses the server-check failure handler with a null dto, so
        // both cases hide the spinner and show the same error popup.
        _OnCheckAssociateFail(null);
    }

    private void _OnCheckAssociateSuccess(FacebookAccountCheckerResponseDto dto)
    {
        Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_NAME, false, false);
        // An existing account for this Facebook user blocks association. The popup's first button
        // logs the player out of the game, and the second closes and logs out of Facebook only.
        if (dto.hasAccount)
        {
            Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(POPUP_DISABLE_FACEBOOK_ASSOCIATE, Localization.instance.Get("Txt.Popup.Title.Confirmation"), Localization.instance.Get("Txt.Settings.Popup.ValidateAssociateFail"),
                () =>
            {
                _LogoutPlayer();
                Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_DISABLE_FACEBOOK_ASSOCIATE);
            }, Localization.instance.Get("Txt.Settings.Popup.ValidateAssociateFail.Btn.Logout"), () =>
            {
                Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_DISABLE_FACEBOOK_ASSOCIATE);
                _facebookLogout();
            },
            Localization.instance.Get("Txt.Settings.Popup.ValidateAssociateFail.Btn.Close"));
        }
        else
        {
            _AskConfirmationForAssociate();
        }
    }

    /// <summary>
    /// Logs out of Facebook and reloads the level. It saves the local player's image name before
    /// the AuthService logout.
    /// </summary>
    private void _LogoutPlayer()
    {
        _facebookLogout();
        AppContext.instance.localPlayer.SaveLocalPlayerImgName();
        var authService = ServiceRepository.TryGetService<wordox.services.AuthService>();
        authService.logout();
    }

    /// <summary>
    /// The first callback confirms and the last one cancels. Cancelling closes the popup and logs
    /// out of Facebook.
    /// </summary>
    private void _AskConfirmationForAssociate()
    {
        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(POPUP_FACEBOOK_ASSOCIATE_CONFIRM, Localization.instance.Get("Txt.Settings.AssociateFB.Popup.Confirmation.Title"), Localization.instance.Get("Txt.Settings.AssociateFB.Popup.Confirmation.Body"),
        ()  =>
        {
            var authService = ServiceRepository.TryGetService<wordox.services.AuthService>();
            Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_FACEBOOK_ASSOCIATE_CONFIRM);
            // Both handlers are declared before either is assigned, so each lambda can reference
            // both and unsubscribe them on the first result. A later login elsewhere then does not
            // rerun this flow.
            System.Action<Player> logOk = null;
            System.Action<AuthService.LoginErrorType, ErrorResponseDto> logFailed = null;

            // Read before the Facebook login replaces the player, so the success popup can show
            // both the former name and the name after login.
            string oldName = AppContext.instance.localPlayer.name;

            logOk = (Player p) =>
            {
                authService.onLoginSuccess -= logOk;
                authService.onLoginFailed -= logFailed;

                // Hides the "WaitForLog" spinner shown just before loginToFacebook.
                Svc<SvcSpinner>.Instance.hideSpinner("WaitForLog", false, true);

                _ConfirmAssociation(oldName);
            };

            logFailed = (AuthService.LoginErrorType errorType, ErrorResponseDto dto) =>
            {
                authService.onLoginSuccess -= logOk;
                authService.onLoginFailed -= logFailed;

                Svc<SvcSpinner>.Instance.hideSpinner("WaitForLog", false, true);
                // A failed Facebook login through AuthService ends with an AuthService logout
                // rather than an error popup.
                authService.logout();
            };

            // Subscribing and showing the spinner before loginToFacebook keeps a result that
            // arrives synchronously from being missed or leaving the spinner up.
            authService.onLoginSuccess += logOk;
            authService.onLoginFailed += logFailed;
            Svc<SvcSpinner>.Instance.showSpinner("WaitForLog", false, true);
            authService.loginToFacebook();
        },null,
        ()  =>
        {
            Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_FACEBOOK_ASSOCIATE_CONFIRM);
            _facebookLogout();
        });
    }

    private void _ConfirmAssociation(string oldname)
    {
        // The localized text is formatted with the new name as {0} and the former name as {1}. Its
        // button force-reloads _switchLevel before closing the popup.
        Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup(POPUP_ENABLE_FACEBOOK_ASSOCIATE, Localization.instance.Get("Txt.Popup.Title.Confirmation"), string.Format(Localization.Localize("Txt.Settings.Popup.ValidateAssociateSuccess"), AppContext.instance.localPlayer.name, oldname)
            , () =>
            {
                WordoxAppRoot.root.switchToLevel(_switchLevel, ViewConstants.ForceReload);
                Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_ENABLE_FACEBOOK_ASSOCIATE);
            });
    }

    /// <summary>
    /// Shared end of every failure path: hides the login spinner and shows one generic error popup;
    /// the dto is not read. Closing the popup logs out of Facebook.
    /// </summary>
    private void _OnCheckAssociateFail(ErrorResponseDto dto)
    {
        Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_NAME, false, false);
        Svc<SvcPopup>.Instance.ShowErrorMesagePopup(POPUP_FACEBOOK_CONNECTION_FAIL, Localization.instance.Get("Txt.Setting.AssociateFB.Error.Popup.Title"), Localization.instance.Get("Txt.Setting.AssociateFB.Error.Popup.Body"), () =>
        {
            Svc<SvcPopup>.Instance.ClosePopupImmediatly(POPUP_FACEBOOK_CONNECTION_FAIL);
            _facebookLogout();
        });
    }

    /// <summary>
    /// Force-reloads _switchLevel after the Facebook logout so the screen is rebuilt without the
    /// Facebook session.
    /// </summary>
    private void _facebookLogout()
    {
        Facebook.Unity.FB.LogOut();
        WordoxAppRoot.root.switchToLevel(_switchLevel, ViewConstants.ForceReload);
    }
}

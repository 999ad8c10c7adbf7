/*
 * Obtains an Android runtime permission through static calls to a Java helper class, showing a
 * confirmation popup first when the permission is missing. The callback stored by
 * CheckAndroidGivenPermission gets true at once if the permission is already granted, and false if
 * the popup is declined. If the popup is accepted, it gets the permission state read when the app
 * next regains focus after the system dialog.
 */
using com.selrilio.core.utils;
using UnityEngine;
using UnityEngine.Events;
using wordox.game.util;

/// <summary>
/// In service for managing Permission purpose.
/// Especially usefull on Android.
/// </summary>
public class SvcPermission : Svc<SvcPermission>
{
    public const string WriteExternalStoragePermission = "android.permission.WRITE_EXTERNAL_STORAGE";

    private const string nameAndroidJavaPermissionChecker = "com.evtara.permissions.PermissionsManager";
    private const string nameHasPermission = "hasPermission";
    private const string nameRational = "shouldShowRequestPermissionRationale";
    private const string nameRequestPermission = "requestPermission";

    private const string _POPUP_KEY = "PermissionAskPopup";

    private bool permissionsAsked = false;
    private string _strPermissionAsked; // Permission sent to system

    /// <summary>
    /// Cleared after each call, so each callback runs at most once. A second check made before the
    /// first one finishes replaces the first callback.
    /// </summary>
    private UnityAction<bool> continueFlow;

    protected override string GetLogColor()
    {
        return "#a4c639";
    }

    public void CheckAndroidGivenPermission(string givenPermission, UnityAction<bool> flow = null)
    {
        continueFlow = flow;
        CheckPermission(givenPermission);
    }

    /// <summary>
    /// Runs only for a system request that is still pending. The flag is reset before the
    /// permission is read again, and _strPermissionAsked is cleared afterwards.
    /// </summary>
    public override void OnApplicationFocus(bool focus)
    {
        if(permissionsAsked && focus)
        {
            permissionsAsked = false;
            ContinueFlowAfterPermission(HasPermissions(_strPermissionAsked));
            // Reset permission to manage
            _strPermissionAsked = null;
        }
    }

    private bool Rational(string permission)
    {
        using(AndroidJavaClass childClass = new AndroidJavaClass(nameAndroidJavaPermissionChecker))
        {
            return childClass.CallStatic<bool>(nameRational, permission);
        }
    }

    /// <summary>
    /// Also records the permission as the pending one, which OnApplicationFocus relies on.
    /// </summary>
    private bool HasPermissions(string permission)
    {
        // Storing permission
        _strPermissionAsked = permission;

        using(AndroidJavaClass childClass = new AndroidJavaClass(nameAndroidJavaPermissionChecker))
        {
            return childClass.CallStatic<bool>(nameHasPermission, permission);
        }
    }

    private void RequestPermission(string permission)
    {
        using(AndroidJavaClass childClass = new AndroidJavaClass(nameAndroidJavaPermissionChecker))
        {
            childClass.CallStatic(nameRequestPermission, permission);
        }
    }
    
    /// <summary>
    /// Both popup buttons close the popup by its key before the flow continues.
    /// </summary>
    private void CheckPermission(string givenPermission)
    {
        if(!HasPermissions(givenPermission))
        {
            Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(
                _POPUP_KEY,
                LocaleUtils.Get("Txt.Popup.Title.Confirmation"),
                LocaleUtils.Get(LabelKeyConstants.GetMessagePermission(givenPermission)),
                () =>
                {
                    Svc<SvcPopup>.Instance.ClosePopupImmediatlyIfExist(_POPUP_KEY);
                    AnswerAskPermissionAndroidHandler(true, givenPermission);
                },
                null,
                () =>
                {
                    Svc<SvcPopup>.Instance.ClosePopupImmediatlyIfExist(_POPUP_KEY);
                    AnswerAskPermissionAndroidHandler(false, givenPermission);
                },
                null,
                null,
                false);
        }
        else
        {
            ContinueFlowAfterPermission(true);
        }
    }

    private void AnswerAskPermissionAndroidHandler(bool answer, string givenPermission)
    {
        if(answer)
        {
            permissionsAsked = true;
            RequestPermission(givenPermission);
        }
        else
        {
            ContinueFlowAfterPermission(false);
        }
    }

    private void ContinueFlowAfterPermission(bool hasPermission)
    {
        if(continueFlow != null)
            continueFlow(hasPermission);
        continueFlow = null;
    }
}

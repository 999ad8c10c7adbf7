/*
 * Fills the ask-for-gift popup with friends and sends the ask as app request dialogs in batches.
 * Enabling the component makes the base class call RequestFriendsList. That method waits for the
 * invitable-friends service and copies those entries into _lstIFriends. It then asks the network
 * service for giftable friends, appends those not yet sent to, sorts the list by name and hands it
 * to PopupGiftController. After the base Valid collects the selected ids, RequestToFriendsAndClose
 * shows one dialog per batch, calling itself again after each accepted dialog until the ids run
 * out, then closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;

using network;

/// <summary>
/// Popup gift ask controller.
/// </summary>
public class PopupGiftAskController : PopupGiftServiceController
{
    /// <summary>
    /// the key to use for the translation of the popup title
    /// </summary>
    private const string TITLE_KEY = "Txt.Popup.Title.AskFriendsGift";

    /// <summary>
    /// order by name
    /// </summary>
    private static System.Comparison<IFriend> sortListIFriends = (IFriend x, IFriend y) => {
        // Plain string comparison of names, so each friend's name must be non-null when the list
        // is sorted.
        return x.name.CompareTo(y.name);
    };

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        // Only a popup opened automatically records its show time.
        if(isAuto)
        {
            Svc<SvcAskFriendsHelp>.Instance.SaveLastShow();
        }
        // set title
        this.gameObject.GetComponent<PopupGiftController>().title = LocaleUtils.Get(TITLE_KEY);
    }

    #region to implement
    public override void Cancel()
    {
        if (this.enabled)
        {
            Svc<SvcPopup>.Instance.CloseAskGiftPopup();
        }
    }

    protected override void RequestFriendsList()
    {
        Svc<SvcInvitableFriends>.Instance.GetDataNowOrLater(OnGotInvitableFriendList, () =>
            {
                // Unity's overloaded equality makes a destroyed component compare equal to null,
                // so late callbacks stop here.
                if (this == null)
                {
                    SmileyLogs.DebugLog("the invitable friends callback failed because the object is null");
                    return;
                }
                SmileyLogs.DebugLog("the Svc<SvcInvitableFriends> was not previously loaded, so invite to play friends were empty");
                Svc<SvcPopup>.Instance.CloseAskGiftPopup();
                // Passing null still clears the list and goes on to the network request, so only
                // giftable friends are shown.
                OnGotInvitableFriendList(null);
            }
        );
    }
        
    /// <summary>
    /// on got the list of invitble friends
    /// </summary>
    /// <param name="friends">Friends.</param>
    protected void OnGotInvitableFriendList(List<SvcFacebook.InvitableFriend> friends)
    {
        // if the object has been destroyed
        if (this == null)
        {
            SmileyLogs.DebugLog("the svc invitable friends was loaded after of the popup gift ask object");
            return;
        }

        // The list is cleared before refilling, so a repeated load does not stack entries.
        _lstIFriends.Clear();

        if(friends != null)
        {
            foreach(var inv in friends)
            {
                _lstIFriends.Add(new Friend(inv));
            }
        }

        // trigger service request
        Svc<SvcNetworkServices>.Instance.GetFriendsListToGift(AppContext.instance.localPlayerId, OnGotFriendList, OnResponseError);
    }
        
    protected void OnGotFriendList(GiftFriendsListResponseDto response)
    {
        // if the object has been destroyed
        if (this == null)
        {
            SmileyLogs.DebugLog("the object destroyed");
            return;
        }

        // add to the list
        if(response != null && response.friends != null)
        {
            foreach(var fri in response.friends)
            {
                // Friends already sent a gift are left out.
                if (!fri.alreadySent)
                    _lstIFriends.Add(new Friend(fri));
            }
        }

        // sort list
        _lstIFriends.Sort(sortListIFriends);
        // Pushes the sorted list to PopupGiftController.
        FriendListChanged();
    }

    /// <summary>
    /// calls the last step of the gift request
    /// </summary>
    protected override void RequestToFriendsAndClose()
    {
        // Example with 70 ids and batches of 30: the dialogs get ranges 0–29, 30–59 and 60–69
        // (Min(30, 10)). Then _posSendFrom reaches 90, which is at least 70, so the state resets
        // and the popup closes.
        if(_lstFbIdsToSend != null && _lstFbIdsToSend.Count > 0 && _posSendFrom < _lstFbIdsToSend.Count)
        {
            Debug.LogFormat("sending facebook request to {0} friends", _lstFbIdsToSend.Count % _qtySendGiftBy);

            // fb with dialog
            var svcFbk = Svc<SvcFacebook>.Instance;
            // Handlers are added per dialog and removed in both outcomes, so each dialog result is
            // handled once.
            svcFbk.gameDialogFailedEvent += OnDialogFailed;
            svcFbk.gameDialogCompletedEvent += OnDialogCompletedWithAccept;
            svcFbk.ShowAppRequestDialog(LocaleUtils.Get("Txt.Facebook.Dialog.Invite.Title", AppContext.instance.localPlayer.name),
                LocaleUtils.Get("Txt.Facebook.Dialog.Invite.Message", AppContext.instance.localPlayer.name),
                _lstFbIdsToSend.GetRange(_posSendFrom, Mathf.Min(_qtySendGiftBy, _lstFbIdsToSend.Count - _posSendFrom))
            );
            return;
        }

        // resetting internal the state (reset states)
        _posSendFrom = 0;
        // Clearing the ids means a later call closes at once unless Valid builds a new list.
        _lstFbIdsToSend = null;
        Svc<SvcPopup>.Instance.CloseAskGiftPopup();
    }
        
    protected void UnsubscribeDialogEvents()
    {
        // unsubscribe from dialog events
        var svcFbk = Svc<SvcFacebook>.Instance;
        svcFbk.gameDialogFailedEvent -= OnDialogFailed;
        svcFbk.gameDialogCompletedEvent -= OnDialogCompletedWithAccept;
    }

    /// <summary>
    /// A failed dialog drops the remaining ids without closing the popup or resetting _posSendFrom.
    /// The next Valid resets both through ApplyOnFriendsList.
    /// </summary>
    protected void OnDialogFailed(string error)
    {
        UnsubscribeDialogEvents();
        Debug.LogError(string.Format("OnDialogFailed: {0}", error));
        _lstFbIdsToSend = null;
    }

    protected void OnDialogCompletedWithAccept(IEnumerable<string> result, int count)
    {
        UnsubscribeDialogEvents();
        // Reports the count returned by the dialog, not the batch size.
        WordoxEvents.GiftsAskSent(count);

        // set this as a success
        _posSendFrom += _qtySendGiftBy;
        // next step
        RequestToFriendsAndClose();
    }
        
    protected override void OnResponseError(ErrorResponseDto errRespDto)
    {
        // if the object has been destroyed
        if (this == null)
        {
            SmileyLogs.DebugLog("the object destroyed");
            return;
        }

        // The base shows the error popup, and the ask popup is closed afterwards.
        base.OnResponseError(errRespDto);
        Svc<SvcPopup>.Instance.CloseAskGiftPopup();
    }
    #endregion
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;

using network;

/// <summary>
/// Popup gift send controller.
/// </summary>
public class PopupGiftSendController : PopupGiftServiceController
{
    /// <summary>
    /// the key to use for the translation of the popup title
    /// </summary>
    private const string TITLE_KEY = "Txt.Popup.Title.HelpFriendsGift";

    /// <summary>
    /// order by name
    /// </summary>
    private static System.Comparison<IFriend> sortListIFriends = (IFriend x, IFriend y) => {
        return x.name.CompareTo(y.name);
    };

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if(isAuto)
        {
            Svc<SvcHelpFriends>.Instance.SaveLastShow();
        }
        // set title
        this.gameObject.GetComponent<PopupGiftController>().title = LocaleUtils.Get(TITLE_KEY);
    }
        
    #region to implement
    public override void Cancel()
    {
        if (this.enabled)
        {
            Svc<SvcPopup>.Instance.CloseSendGiftPopup();
        }
    }

    protected override void RequestFriendsList()
    {
        // Unlike the ask popup, only the game's own friends are listed; invitable friends are not
        // fetched.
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

        // Cleared here because this is the only loader for this popup.
        _lstIFriends.Clear();

        // add to the list
        if(response != null && response.friends != null)
        {
            foreach(var fri in response.friends)
            {
                if (!fri.alreadySent)
                    _lstIFriends.Add(new Friend(fri));
            }
        }

        // sort list
        _lstIFriends.Sort(sortListIFriends);
        FriendListChanged();
    }
        
    /// <summary>
    /// Raises the offer gifts success event.
    /// </summary>
    /// <param name="response">Response.</param>
    protected void OnOfferGiftsSuccess(OfferGiftResponseDto response)
    {
        Debug.Log("OnOfferGiftsSuccess!");
    }

    /// <summary>
    /// calls the last step of the gift request
    /// </summary>
    protected override void RequestToFriendsAndClose()
    {
        // Once all batches are done (or nothing was picked) the whole id list goes to the server
        // in one call; it may be null when Valid was never called.
        if(_lstFbIdsToSend == null || _lstFbIdsToSend.Count <= 0 || _posSendFrom >= _lstFbIdsToSend.Count)
        {
            // service offer gift request and check responses with a special handling
            Svc<SvcNetworkServices>.Instance.OfferGifts(AppContext.instance.localPlayerId, _lstFbIdsToSend, OnOfferGiftsSuccess, OnResponseError);

            // resetting internal the state (reset states)
            _posSendFrom = 0;
            // Closes right away without waiting for the OfferGifts response.
            Svc<SvcPopup>.Instance.CloseSendGiftPopup();
            return;
        }

        Debug.Log(string.Format("sending facebook request to {0} friends", _lstFbIdsToSend.Count % _qtySendGiftBy));

        // fb with dialog
        var svcFbk = Svc<SvcFacebook>.Instance;
        svcFbk.gameDialogFailedEvent += OnDialogFailed;
        svcFbk.gameDialogCompletedEvent += OnDialogCompleted;
        // Each batch opens its own request dialog; the next one is opened only from
        // OnDialogCompleted.
        svcFbk.ShowAppRequestDialog(string.Empty, 
            LocaleUtils.Get("textFacebookSendGiftRequest", AppContext.instance.localPlayer.name),
            _lstFbIdsToSend.GetRange(_posSendFrom, Mathf.Min(_qtySendGiftBy, _lstFbIdsToSend.Count - _posSendFrom))
        );
    }

    protected void OnDialogFailed(string error)
    {
        UnsubscribeDialogEvents();
        Debug.LogError(string.Format("OnDialogFailed: {0}", error));
        // Clears rather than nulls the list, so the ids chosen are lost and a later Valid rebuilds
        // them.
        _lstFbIdsToSend.Clear();
    }
        
    protected void OnDialogCompleted(IEnumerable<string> result, int count)
    {
        UnsubscribeDialogEvents();
        WordoxEvents.GiftsSent(count);
        
        // set this as a success
        _posSendFrom += _qtySendGiftBy;
        // next step
        RequestToFriendsAndClose();
    }
    
    protected void UnsubscribeDialogEvents()
    {
        // unsubscribe from dialog events
        var svcFbk = Svc<SvcFacebook>.Instance;
        svcFbk.gameDialogFailedEvent -= OnDialogFailed;
        svcFbk.gameDialogCompletedEvent -= OnDialogCompleted;
    }
        
    protected override void OnResponseError(ErrorResponseDto errRespDto)
    {
        // if the object has been destroyed
        if (this == null)
        {
            SmileyLogs.DebugLog("the object destroyed");
            return;
        }

        base.OnResponseError(errRespDto);
        Svc<SvcPopup>.Instance.CloseSendGiftPopup();
    }
    #endregion
}

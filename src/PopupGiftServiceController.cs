using System.Collections.Generic;
using UnityEngine;

using wordox.game.util;
using wordox.model;
using wordox.model.dto;

/// <summary>
/// base of the gift popups: loads the friends list and sends the requests through facebook.
/// </summary>
[RequireComponent(typeof(PopupGiftController))]
public abstract class PopupGiftServiceController : MonoBehaviour 
{
    /// <summary>
    /// the qty of elements requested together from service
    /// </summary>
    [SerializeField]
    protected int _qtySendGiftBy = 30;

    /// <summary>
    /// Set by whoever opens the popup; true means it was shown automatically rather than by the
    /// player.
    /// </summary>
    public bool isAuto;
    public string noContentTextKey;

    /// <summary>
    /// Readonly: subclasses clear and refill the same instance, which is handed to
    /// PopupGiftController.
    /// </summary>
    protected readonly List<IFriend> _lstIFriends = new List<IFriend>();

    protected List<string> _lstFbIdsToSend;

    /// <summary>
    /// the position of the giving
    /// </summary>
    protected int _posSendFrom;

    public abstract void Cancel();

    protected virtual void OnEnable()
    {
        // The list is reloaded every time the popup becomes enabled.
        RequestFriendsList();
    }

    /// <summary>
    /// Valid this instance.
    /// </summary>
    public virtual void Valid()
    {
        // A disabled controller ignores the button so a closing popup cannot start another send.
        if (this.enabled)
        {
            var ctrl = this.gameObject.GetComponent<PopupGiftController>();
            ApplyOnFriendsList(ctrl.Selected());
            RequestToFriendsAndClose();
        }
    }

    protected void FriendListChanged()
    {
        this.gameObject.GetComponent<PopupGiftController>().ListInitialized(_lstIFriends);
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    protected virtual void OnDisable()
    {
        // Empties the list shown by the popup so stale friends do not flash on the next open.
        _lstIFriends.Clear();
        FriendListChanged();
    }


    /// <summary>
    /// reset requests and save the controller
    /// </summary>
    /// <param name="friendList">Friend list.</param>
    protected void ApplyOnFriendsList(List<IFriend> friendList)
    {
        _lstFbIdsToSend = new List<string>(friendList.Count);
        
        foreach (var r in friendList)
        {
            // Friends without a Facebook id cannot receive a request and are skipped, so fewer ids
            // than selections can result.
            if (!string.IsNullOrEmpty(r.fbId))
            {
                _lstFbIdsToSend.Add(r.fbId);
            }
        }
        // Starts batching from the first id.
        _posSendFrom = 0;
    }

    #region to implement
    protected abstract void RequestFriendsList();

    /// <summary>
    /// calls the last step of the gift request
    /// </summary>
    protected abstract void RequestToFriendsAndClose();

    /// <summary>
    /// Raises the response error event.
    /// </summary>
    /// <param name="errRespDto">Error response.</param>
    protected virtual void OnResponseError(ErrorResponseDto errRespDto)
    {
        // if the object has been destroyed
        if (this == null)
        {
            SmileyLogs.DebugLog("the object destroyed");
            return;
        }

        WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.GetError(errRespDto, 200, string.Empty));
    }
    #endregion
}

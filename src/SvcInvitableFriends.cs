/*
 * Keeps a cached list of Facebook friends who can be invited, and loads it through the player-data
 * base class (LoadData, _activeRequest, IsAvailable, ExpirationTime). Callers use
 * GetDataNowOrLater, which answers from the cache or waits for the next update or failure event.
 * ForceRefreshWithPermission cancels any request in flight and checks the friend permission before
 * loading. CreateRequest builds and sends the nested InvitableFriendsRequest. That request checks
 * for a Facebook token, then the user_friends permission, then the party permission, then fetches
 * friends, and reports through OnData or OnError. Each fetch holds a RequestHandle, so Cancel can
 * mark it and late Facebook callbacks are then dropped.
 */
using System;
using UnityEngine;
using network;
using com.selrilio.core.utils;
using wordox.model.dto;
using UnityEngine.Events;
using wordox.model;
using System.Collections.Generic;

public class SvcInvitableFriends : SvcPlayerDataBase<SvcInvitableFriends>
{
    /// <summary>
    /// Cached result. It is null after ClearData and is set only in OnData when OnSuccessConfig
    /// passes. It can be an empty list when the player has no token or has refused user_friends.
    /// </summary>
    List<SvcFacebook.InvitableFriend> _invitableFriends;

    #region Public Interface

    /// <summary>
    /// When data is available, onDataReady runs synchronously with the cache. Otherwise both
    /// handlers are registered, and each one removes both, so only the first event to come reaches
    /// the caller, and only once. LoadData starts only when no request is active, so callers that
    /// arrive during a load share that request.
    /// </summary>
    public void GetDataNowOrLater(UnityAction<List<SvcFacebook.InvitableFriend>> onDataReady, UnityAction onFailed)
    {
        if (IsAvailable)
        {
            onDataReady(_invitableFriends);
            return;
        }

        // Both are declared as null first so that each anonymous delegate can refer to itself and
        // to the other one when unregistering.
        UnityAction received = null;
        UnityAction failed = null;

        failed = delegate
        {
            onPlayerDataUpdated.RemoveListener(received);
            onPlayerDataFailed.RemoveListener(failed);
            onFailed();
        };
        received = delegate
        {
            onPlayerDataUpdated.RemoveListener(received);
            onPlayerDataFailed.RemoveListener(failed);
            onDataReady(_invitableFriends);
        };

        onPlayerDataUpdated.AddListener(received);
        onPlayerDataFailed.AddListener(failed);

        if (_activeRequest == null)
            LoadData();
    }

    /// <summary>
    /// Unlike GetDataNowOrLater, this ignores the cache. It always cancels the current request, so
    /// callbacks from that request are dropped. It loads again only after
    /// CheckPartyWithFacebookFriendPermission reports GRANTED.
    /// </summary>
    public void ForceRefreshWithPermission(UnityAction<List<SvcFacebook.InvitableFriend>> onDataReady, UnityAction onFailed)
    {
        if (_activeRequest != null)
        {
            _activeRequest.Cancel();
            _activeRequest = null;
        }

        UnityAction received = null;
        UnityAction failed = null;
        failed = delegate
        {
            onPlayerDataUpdated.RemoveListener(received);
            onPlayerDataFailed.RemoveListener(failed);
            onFailed();
        };
        received = delegate
        {
            onPlayerDataUpdated.RemoveListener(received);
            onPlayerDataFailed.RemoveListener(failed);
            onDataReady(_invitableFriends);
        };

        onPlayerDataUpdated.AddListener(received);
        onPlayerDataFailed.AddListener(failed);

        // On refusal the failure handler runs directly and unregisters both handlers, so neither
        // fires on a later update or failure event.
        Svc<SvcFacebook>.Instance.CheckPartyWithFacebookFriendPermission(delegate (SvcFacebook.FacebookPermissionState p)
        {
            if (p == SvcFacebook.FacebookPermissionState.GRANTED)
                LoadData();
            else
                failed();
        });
    }

    #endregion

    #region Data SDK Implementation

    /// <summary>
    /// All spinner flags are false.
    /// </summary>
    protected override IRequest CreateRequest()
    {
        InvitableFriendsRequest req = new InvitableFriendsRequest(
            false,          // showSpinner
            false,          // hideSpinnerImmediatly
            false,          // showSpinnerImmediatly
            OnData,
            OnError);

        // With no Facebook token, or if user_friends is not granted, Send calls OnData with an
        // empty list, so a result can arrive before CreateRequest returns.
        req.Send(false, false, false);

        return req;
    }
    /// <summary>
    /// Refresh delay, in seconds, read from the config service each time it is accessed.
    /// </summary>
    protected override double ExpirationTime { get { return Svc<SvcConfigManager>.Instance.InvitableFriendsRefreshDelayInSeconds; } }

    /// <summary>
    /// Drops the cached list before the base class resets its own state.
    /// </summary>
    protected override void ClearData()
    {
        _invitableFriends = null;
        base.ClearData();
    }

    /// <summary>
    /// When OnSuccessConfig returns false, the data is thrown away and no update event fires.
    /// </summary>
    void OnData(List<SvcFacebook.InvitableFriend> data)
    {
        if (OnSuccessConfig())
        {
            _invitableFriends = data;
            _onDataUpdated.Invoke();
        }
    }

    /// <summary>
    /// An error that arrives while no request is active is ignored. Otherwise the data is marked
    /// unavailable and clean, and _activeRequest is cleared before the failure event fires. A
    /// listener can therefore start a new LoadData from inside that event. A retry is then
    /// scheduled.
    /// </summary>
    void OnError(string error)
    {
        if (_activeRequest == null)
            return;

        _available = _dirty = false;
        _activeRequest = null;
        _onInventoryFailed.Invoke();

        LogWarning("SvcInvitableFriends - update failed - {0}", error);
        RetryLater();
    }

    #endregion

    #region Nested

    /// <summary>
    /// A request that runs in three asynchronous stages: user_friends permission, then party
    /// permission, then the friend fetch. All success goes to _onSuccess and all errors to
    /// _onServiceError.
    /// </summary>
    class InvitableFriendsRequest : IRequest
    {
        #region Public C# Interface

        public InvitableFriendsRequest(
            bool showSpinner,
            bool hideSpinnerImmediatly,
            bool showSpinnerImmediatly,
            OnSuccess onSuccess,
            OnServiceError onError)
        {
            _showSpinner = showSpinner;
            _hideSpinnerImmediatly = hideSpinnerImmediatly;
            _showSpinnerImmediatly = showSpinnerImmediatly;
            _onSuccess = onSuccess;
            _onServiceError = onError;
        }

        /// <summary>
        /// A missing token or missing user_friends permission is reported as success with an empty
        /// list, not as an error.
        /// </summary>
        public void Send(
            bool showSpinner = false,
            bool hideSpinnerImmediatly = false,
            bool showSpinnerImmediatly = false)
        {
            if (AppContext.instance.localPlayer.hasFBToken())
            {
                Svc<SvcFacebook>.Instance.CheckPermission("user_friends", delegate (SvcFacebook.FacebookPermissionState p)
                {
                    if (p == SvcFacebook.FacebookPermissionState.GRANTED)
                    {
                        // A new handle for each send, captured by the closure. Cancel changes its
                        // state, which the later callbacks check.
                        RequestHandle requestHandle = new RequestHandle(RequestState.PENDING);
                        Svc<SvcFacebook>.Instance.CheckPartyWithFacebookFriendPermission(permissionState => OnFacebookPermissionStateResponse(permissionState, requestHandle, showSpinner, hideSpinnerImmediatly, showSpinnerImmediatly));
                        _requestHandle = requestHandle;
                    }
                    else
                    {
                        _requestHandle = null;
                        _onSuccess(new List<SvcFacebook.InvitableFriend>());
                    }
                });
            }
            else
            {
                _requestHandle = null;
                _onSuccess(new List<SvcFacebook.InvitableFriend>());
            }
        }

        /// <summary>
        /// Only a pending handle is marked cancelled. With no handle, or a handle in any other
        /// state, this does nothing.
        /// </summary>
        public void Cancel()
        {
            if (_requestHandle != null && _requestHandle.requestState == RequestState.PENDING)
            {
                _requestHandle.requestState = RequestState.CANCELLED;
                _requestHandle = null;
            }
        }

        /// <summary>
        /// Sends again with the spinner flags given to the constructor, not the ones passed to the
        /// last Send.
        /// </summary>
        public void Retry()
        {
            Cancel();
            Send(_showSpinner, _hideSpinnerImmediatly, _showSpinnerImmediatly);
        }

        #endregion

        #region Utils

        enum RequestState
        {
            READY,
            PENDING,
            CANCELLED
        }

        class RequestHandle
        {
            public RequestState requestState;

            public RequestHandle(RequestState state)
            {
                requestState = state;
            }
        }

        readonly bool _showSpinner;
        readonly bool _hideSpinnerImmediatly;
        readonly bool _showSpinnerImmediatly;
        readonly OnSuccess _onSuccess;
        readonly OnServiceError _onServiceError;

        RequestHandle _requestHandle;
        long _startTime;
        long _endTime;

        /// <summary>
        /// A cancelled handle stops the chain. On a denial, _requestHandle is cleared only if it is
        /// still this handle, so the handle of a newer send is kept.
        /// </summary>
        private void OnFacebookPermissionStateResponse(SvcFacebook.FacebookPermissionState permissionState, RequestHandle requestHandle, bool showSpinner, bool hideSpinnerImmediatly, bool showSpinnerImmediatly)
        {
            if (this == null || requestHandle.requestState == RequestState.CANCELLED)
                return;
            if (permissionState == SvcFacebook.FacebookPermissionState.GRANTED)
            {
                Svc<SvcFacebook>.Instance.GetInvitableFriends(
                    (List<SvcFacebook.InvitableFriend> invitableFriends, string error) =>
                    OnFacebookInvitableFriendsResponse(invitableFriends, error, requestHandle),
                    160,
                    160,
                    true,
                    showSpinner);
            }
            else
            {
                if(_requestHandle == requestHandle)
                    _requestHandle = null;
                _onServiceError("SvcInvitableFriends.InvitableFriendsRequest.OnFacebookPermissionStateResponse - permission denied");
            }
        }

        /// <summary>
        /// An error string that is not empty is reported as an error. Otherwise a null list is
        /// replaced by an empty one, so _onSuccess never receives null.
        /// </summary>
        private void OnFacebookInvitableFriendsResponse(List<SvcFacebook.InvitableFriend> invitableFriends, string error, RequestHandle requestHandle)
        {
            if (this == null || requestHandle.requestState == RequestState.CANCELLED)
                return;
            if (!string.IsNullOrEmpty(error))
            {
                if (_requestHandle == requestHandle)
                    _requestHandle = null;
                _onServiceError(error);
            }
            else
            {
                if (_requestHandle == requestHandle)
                    _requestHandle = null;
                _onSuccess(invitableFriends != null ? invitableFriends : new List<SvcFacebook.InvitableFriend>());
            }
        }

        #region IRequest Interface

        /// <summary>
        /// These IRequest members have no meaning for a Facebook request and throw
        /// NotSupportedException when read.
        /// </summary>
        public string service { get { throw new System.NotSupportedException(); } }
        public string urlRequest { get { throw new System.NotSupportedException(); } }
        public string urlPostRequest { get { throw new System.NotSupportedException(); } }
        /// <summary>
        /// Milliseconds. The value is 0 before a start is recorded. Before an end is recorded, it
        /// is the time elapsed from the start to now, for example start 1000 and now 1500 give 500.
        /// After that it is end minus start.
        /// </summary>
        public int duration
        {
            get
            {
                if (_startTime == 0)
                    return 0;

                if (_endTime == 0)
                    return (int)(DateTimeUtils.UnixTimeMillisFromUtcNow() - _startTime);

                return (int)(_endTime - _startTime);
            }
        }

        #endregion
        #endregion
    }

    delegate void OnNetworkError(IRequest req, int errResponse, string message);
    delegate void OnServiceError(string errResponse);
    delegate void OnSuccess(List<SvcFacebook.InvitableFriend> response);

    #endregion
}

using BestHTTP;
using com.selrilio.clos;
using System;
using System.Collections.Generic;
using wordox.model.dto;

namespace network
{
    /// <summary>
    /// Sends requests to the game server and keeps each one in a pending list until its client
    /// callback runs. Version, maintenance, abort and no-network errors are handled here before
    /// clients see them.
    /// </summary>
    public class SvcNetwork : Svc<SvcNetwork>
    {
        #region Attributes

        private readonly List<IRequest> _pendingRequests = new List<IRequest>();

        #endregion

        #region Implementation of Svc

        public override void Start()
        {
            ARequest.Prepare();
        }
        
        protected override string GetFormat(string format, params object[] arg0)
        {
            // The message becomes part of the format string, so its own placeholders are filled
            // from arg0 in the second pass; {1} is the frame count.
            format = string.Format("<color=orange>SvcNetwork at frame {1}</color> : {0}", format, UnityEngine.Time.frameCount);
            return string.Format(format, arg0);
        }
        #endregion

        #region Methods

        private Request<T, E> _Send<T, E>(string service, Dictionary<string, object> parameters, OnSuccess<T> successDelegate, OnServiceError<E> errorDelegate) where T : ClosObfuscationHelper where E : ErrorResponseDto, new()
        {
            // Create a new generic Request from its serialized path, its client successDelegate and its client errorDelegate
            Request<T, E> r = null;
            // r is declared before the lambdas so they capture it; they only run after Send, by
            // which time it is assigned.
            r = new Request<T, E>(service, parameters,
                (T success) => // While Request successDelegate will be delegated on client successDelegate
                    {
                        WordoxEvents.LogRequest(service, r.duration, "success");
                        _pendingRequests.Remove(r); // The request is removed from the pending list
                        successDelegate(success); // The client successDelegate is finally called with the deserialized responsed value
                    },
                (E error) => // While Request errorDelegate will be delegated on client errorDelegate
                    {
                        WordoxEvents.LogRequest(service, r.duration, "serviceError" + error.code);
                        _pendingRequests.Remove(r); // The request is removed from the pending list
                        errorDelegate(error); // The client errorDelegate is finally called with the deserialized error value
                    },
                (IRequest req, int statusCode, string error) => // Error delegate
                    {
                        WordoxEvents.LogRequest(service, r.duration, "error" + statusCode);
                        LogError("<color=red>network error</color> for {0} {3}, code {1}, message {2}", service, statusCode, error, r.GetHashCode());
                        // Errors handled by NetworkError never reach the client callback. A
                        // request left pending (status 0) is resent by FlushAndRetry.
                        if (!NetworkError(r, statusCode, error))
                        {
                            _pendingRequests.Remove(r); // The request is removed from the pending list
                            var errorDto = new E();// if error is not handle by network error handler (returned false)
                            errorDto.code = statusCode.ToString();
                            errorDto.message = error;
                            errorDelegate(errorDto); // a fake error is return to client error delegate corresponding to the network error.
                        }
                    });
            // Added before sending so a reply always finds it in the list.
            _pendingRequests.Add(r); // The request is added on the pending list
            return r;
        }

        public IRequest Send<T, E>(string service, Dictionary<string, object> parameters, OnSuccess<T> successDelegate, OnServiceError<E> errorDelegate, bool showSpinner = false, bool hideSpinnerImmediatly = false, bool showSpinnerImmediatly = false) where T : ClosObfuscationHelper where E : ErrorResponseDto, new()
        {
            // Create a new generic Request from its serialized path, its client successDelegate and its client errorDelegate
            Request<T, E> r = _Send(service, parameters, successDelegate, errorDelegate);
            r.Send(showSpinner, hideSpinnerImmediatly, showSpinnerImmediatly);

            return r;
        }

        public IRequest SendPost<T, E>(string service, Dictionary<string, object> parameters, OnSuccess<T> successDelegate, OnServiceError<E> errorDelegate, bool showSpinner = false, bool hideSpinnerImmediatly = false,
            string dataName = null, byte[] dataValue = null, string dataMimeType = null, string dataFileName = null)
            where T : ClosObfuscationHelper where E : ErrorResponseDto, new()
        {
            // Create a new generic Request from its serialized path, its client successDelegate and its client errorDelegate
            Request<T, E> r = _Send(service, parameters, successDelegate, errorDelegate);
            r.SendPost(showSpinner, hideSpinnerImmediatly, dataName, dataValue, dataMimeType, dataFileName);

            return r;
        }

        public void Retry(IRequest req)
        {
            req.Retry();
        }

        /// <summary>
        /// Kill a specific request (opposed to the usual Kill method that kills every request)
        /// </summary>
        /// <param name="req">The request to kill</param>
        public void Kill(IRequest req)
        {
            // Only pending requests are cancelled; cancelling ends with -406, which removes them
            // from the list.
            if (!_pendingRequests.Contains(req))
            {
                LogWarning("Try to kill not pending request  for {0}.", req.service);
            }
            else
            {
                req.Cancel();
            }
        }

        public void Flush()
        {
            int requestCount = _pendingRequests.Count;
            // Iterates a copy because killing a request ends with it removing itself from the
            // list.
            List<IRequest> available = _pendingRequests.GetRange(0, requestCount);

            for (int i = 0; i < requestCount; i++)
            {
                Kill(available[i]);
            }
        }

        public void FlushAndRetry()
        {
            int requestCount = _pendingRequests.Count;
            // Requests whose HTTP call is already finishing are skipped by Retry; the rest are
            // resent.
            List<IRequest> available = _pendingRequests.GetRange(0, requestCount);

            for (int i = 0; i < requestCount; i++)
            {
                Retry(available[i]);
            }
        }

        #endregion

        #region network error

        /**
         * Handle request or response error code at network level
         * return true if error handled
         */

        private bool NetworkError(IRequest r, int statusCode, string error)
        {
            // Returns true when the error is handled here, in which case the client's error
            // callback isn't called.
            switch (statusCode)
            {

                // Both mean this app version is no longer accepted: every other pending request is
                // cancelled and the version prompt is shown.
                case -402: // Unsupported protocol version
                case 404:  /* HTTP NOT FOUND */
                    _pendingRequests.Remove(r);
                    Flush();
                    WordoxAppRoot.root.SetApplicationVersionNotSupported();
                    return true;

                // Maintenance: pending requests are cancelled before the popup.
                case 503: /* HTTP Service unavailable */
                    _pendingRequests.Remove(r);
                    Flush();
                    WordoxAppRoot.root.ShowMaintenancePopup();
                    return true;

                // Aborts come from Kill and Flush and are dropped silently.
                case -406: // Aborted
                    _pendingRequests.Remove(r);
                    return true;

                // No network: the request stays pending, and the popup's action retries all
                // pending requests, this one included.
                case 0: // NO NETWORK
                    LogError("Handle network error 0");
                    WordoxAppRoot.root.ShowNoNetworkPopup(() =>
                    {
                        WordoxAppRoot.root.HideNoNetworkPopup();
                        FlushAndRetry();
                    });
                    return true;
                default:
                    break;
            }
            return false;
        }
        #endregion

    }
}

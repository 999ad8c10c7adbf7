/*
 * Wraps one BestHTTP request to the game server and turns its outcome into one of three callbacks.
 * It can send as GET, with parameters in the query string, or as POST, with them as form fields.
 * ARequest.Prepare must run before sending so HTTPManager is set up and follows config changes. A
 * Request holds at most one in-flight HTTPRequest: RequestComplete clears it, Retry aborts and
 * replaces it, and callbacks from a replaced attempt are dropped. A 2xx body is parsed first as an
 * error DTO and then as the success DTO; transport failures are reported with the HTTP status or a
 * negative code.
 */
using BestHTTP;
using com.selrilio.core.utils;
using com.selrilio.clos;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using wordox.model.dto;
using commons.utils;

namespace network
{
    public abstract class ARequest : IRequest
    {
        public abstract string service { get; }
        public abstract string urlRequest { get; }
        public abstract string urlPostRequest { get; }
        public abstract int duration { get; }
        public abstract void Send(bool showSpinner = false, bool hideSpinnerImmediatly = false, bool showSpinnerImmediatly = false);

        public abstract void Cancel();

        public abstract void Retry();

        /// <summary>
        /// Subscribing SetupConfig to OnConfigChanged keeps the HTTPManager settings in step with
        /// later config changes.
        /// </summary>
        internal static void Prepare()
        {
            HTTPManager.Setup();
            SetupConfig();
            Svc<SvcConfigManager>.Instance.OnConfigChanged += SetupConfig;
        }

        /// <summary>
        /// Copies config values into HTTPManager's static settings, converting the idle, connect
        /// and request timeouts from seconds to TimeSpan, so they apply to requests sent
        /// afterwards.
        /// </summary>
        public static void SetupConfig()
        {
            HTTPManager.MaxConnectionPerServer = Svc<SvcConfigManager>.Instance.MaxConnectionPerServer;
            HTTPManager.KeepAliveDefaultValue = Svc<SvcConfigManager>.Instance.KeepAliveDefaultValue;
            HTTPManager.IsCachingDisabled = Svc<SvcConfigManager>.Instance.IsCachingDisabled;
            HTTPManager.MaxConnectionIdleTime = System.TimeSpan.FromSeconds(Svc<SvcConfigManager>.Instance.MaxConnectionIdleTime);
            HTTPManager.IsCookiesEnabled = Svc<SvcConfigManager>.Instance.IsCookiesEnabled;
            HTTPManager.CookieJarSize = Svc<SvcConfigManager>.Instance.CookieJarSize;
            HTTPManager.EnablePrivateBrowsing = Svc<SvcConfigManager>.Instance.EnablePrivateBrowsing;
            HTTPManager.ConnectTimeout = System.TimeSpan.FromSeconds(Svc<SvcConfigManager>.Instance.ConnectTimeout);
            HTTPManager.RequestTimeout = System.TimeSpan.FromSeconds(Svc<SvcConfigManager>.Instance.RequestTimeout);
        }
    }

    public class Request<T, E> : ARequest where T : ClosObfuscationHelper where E : ErrorResponseDto, new()
    {
        #region Private attribute(s)

        private const int AVERAGE_PARAM_SIZE = 30; // for StringBuilder init capacity
        private readonly string _serviceUrl;
        private readonly OnSuccess<T> _successDelegate;
        private readonly OnServiceError<E> _serviceErrorDelegate;
        private readonly OnNetworkError _networkErrorDelegate;
        /// <summary>
        /// The same dictionary the caller passed in, not a copy, so the caller's later changes show
        /// up in the URL or form fields built at send time.
        /// </summary>
        private readonly Dictionary<string, object> _paramteres;

        /// <summary>
        /// Unix milliseconds, where zero means not yet sent (start) or still in flight (end);
        /// duration uses this to tell the three states apart.
        /// </summary>
        private long _startTime;
        private long _endTime;
        /// <summary>
        /// Set while an attempt is in flight: Send and SendPost refuse to start while it is set,
        /// and RequestComplete clears it.
        /// </summary>
        private HTTPRequest _httpRequest;
        private bool _hideSpinnerImmediatly;
        #endregion

        #region Constructor
        public Request(string service, Dictionary<string, object> parameters, OnSuccess<T> successDelegate, OnServiceError<E> serviceErrorDelegate, OnNetworkError networkErrorDelegate)
        {
            _serviceUrl = service;
            _successDelegate = successDelegate;
            _serviceErrorDelegate = serviceErrorDelegate;
            _networkErrorDelegate = networkErrorDelegate;
            _paramteres = parameters;

            // Adds the bundle version to the caller's own dictionary, so a dictionary reused for
            // another request already has it and is left as is.
            if (!parameters.ContainsKey("version"))
            {
                parameters.Add("version", ConfigManager.BUNDLE_VERSION);
            }
        }
        #endregion

        #region Override & Inheritance method(s)
        public override string service
        {
            get { return _serviceUrl; }
        }
        /// <summary>
        /// Builds the query string, skipping null values: the first kept pair gets '?' and the rest
        /// get '&amp;', keys are appended as they are and values are URL-encoded. For {a=1, b=null,
        /// version=v} the result is "?a=1&amp;version=v"; if every value is null the result is
        /// empty.
        /// </summary>
        private string _urlParameters
        {
            get
            {
                Dictionary<string, object> parameters = _paramteres;
                if (parameters.Count > 0)
                {
                    StringBuilder sb = new StringBuilder(parameters.Count * AVERAGE_PARAM_SIZE);
                    char separator = '?';
                    foreach (KeyValuePair<string, object> pair in parameters)
                    {
                        if (pair.Value != null)
                        {
                            sb.AppendFormat("{0}{1}=", separator, pair.Key);
                            sb.Append(UrlEncoder.UrlEncode(pair.Value.ToString()));
                            separator = '&';
                        }
                    }
                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override string urlRequest
        {
            get { return string.Format("{0}{1}{2}{3}", ConfigManager.GAME_SERVER_URL, "/rest", _serviceUrl, _urlParameters); }
        }

        /// <summary>
        /// Leaves out the query string because SendPost sends the same parameters as form fields.
        /// </summary>
        public override string urlPostRequest
        {
            get { return string.Format("{0}{1}{2}", ConfigManager.GAME_SERVER_URL, "/rest", _serviceUrl); }
        }

        /// <summary>
        /// Sent at 1000 and completed at 1250 gives 250; read at 1100 while still in flight gives
        /// 100; never sent gives 0.
        /// </summary>
        public override int duration
        {
            get
            {
                if (_startTime == 0)
                {
                    return 0;
                }
                else if (_endTime == 0)
                {
                    return (int)(DateTimeUtils.UnixTimeMillisFromUtcNow() - _startTime);
                }
                else
                {
                    return (int)(_endTime - _startTime);
                }
            }
        }
        #endregion

        #region Method(s)
        /// <summary>
        /// Also resets the end time, so after a retry duration measures the new attempt rather than
        /// the old one.
        /// </summary>
        public void Sending()
        {
            _startTime = DateTimeUtils.UnixTimeMillisFromUtcNow();
            _endTime = 0;
        }

        /// <summary>
        /// Empty or null data always produces a -400 error, even when createErrorOnException is
        /// false. A protocol version mismatch gives -402 and any other deserialization failure
        /// gives -401, or no error at all when the flag is false.
        /// </summary>
        private void TryToDeserialze<R>(byte[] data, out R result, out E error, bool createErrorOnException = true) where R : ClosObfuscationHelper
        {
            result = default(R);
            error = null;
            if (data == null || data.Length == 0)
            {
                error = new E();
                error.code = (-400).ToString();
            }
            else
            {
                try
                {
                    result = ClosHelper.deserialize<R>(data);
                }
                catch (UnsupportedProtocolVersionException)
                {
                    if (createErrorOnException)
                    {
                        error = new E();
                        error.code = (-402).ToString();
                    }
                }
                catch
                {
                    if (createErrorOnException)
                    {
                        error = new E();
                        error.code = (-401).ToString();
                    }
                }
            }
        }

        internal void Success(byte[] data)
        {
            _endTime = DateTimeUtils.UnixTimeMillisFromUtcNow();
            E servererror = null;
            T successDto = default(T);
            // The same variable receives both outputs, so it ends up holding the body parsed as an
            // error DTO, null when that parse fails, or a -400 error for an empty body. A non-null
            // value skips the success parse.
            this.TryToDeserialze(data, out servererror, out servererror, false);

            if (servererror == null)
            {
                this.TryToDeserialze(data, out successDto, out servererror);
            }

            // A missing success DTO with no error recorded becomes -403, so the service error
            // callback always gets an error with a code.
            if (successDto == null)
            {
                if (servererror == null)
                {
                    servererror = new E();
                    servererror.code = (-403).ToString();
                }
                WordoxEvents.serviceError(servererror.code, _serviceUrl);
                _serviceErrorDelegate(servererror);
            }
            else
            {
                _successDelegate(successDto);
            }
        }

        /// <summary>
        /// The end time is set before the delegate runs, so a handler reading duration sees the
        /// final value.
        /// </summary>
        internal void NetworkError(int statusCode, string error)
        {
            _endTime = DateTimeUtils.UnixTimeMillisFromUtcNow();
            _networkErrorDelegate(this, statusCode, error);
            WordoxEvents.networkError(statusCode.ToString(), _serviceUrl);
        }

        /// <summary>
        /// A second call while an attempt is in flight is logged and ignored. The spinner is keyed
        /// by service, the same key RequestComplete uses to hide it and Retry uses to check for it.
        /// </summary>
        public override void Send(bool showSpinner = false, bool hideSpinnerImmediatly = false, bool showSpinnerImmediatly = false)
        {
            _hideSpinnerImmediatly = hideSpinnerImmediatly;
            if (_httpRequest == null)
            {
                Sending();
                _httpRequest = new HTTPRequest(new System.Uri(urlRequest), RequestComplete);
                _httpRequest.Send();
                if (showSpinner) Svc<SvcSpinner>.Instance.showSpinner(service, false, showSpinnerImmediatly);
            }
            else
            {
                Debug.LogErrorFormat("call send twice for {0}", urlRequest);
            }
        }

        /// <summary>
        /// Sends each non-null parameter as a form field and, if dataValue is given, one binary
        /// part; the spinner here is never shown immediately.
        /// </summary>
        public void SendPost(bool showSpinner = false, bool hideSpinnerImmediatly = false, string dataName = null, byte[] dataValue = null, string dataMimeType = null, string dataFileName = null)
        {
            _hideSpinnerImmediatly = hideSpinnerImmediatly;
            if (_httpRequest == null)
            {
                Sending();
                _httpRequest = new HTTPRequest(new System.Uri(urlPostRequest), HTTPMethods.Post, RequestComplete);

                foreach (var header in _paramteres.Keys)
                {
                    if (_paramteres[header] != null)
                    {
                        _httpRequest.AddField(header, _paramteres[header].ToString());
                    }
                }

                if (dataValue != null)
                {
                    _httpRequest.AddBinaryData(dataName, dataValue, dataFileName, dataMimeType);
                }

                _httpRequest.Send();
                if (showSpinner) Svc<SvcSpinner>.Instance.showSpinner(service, false, false);
            }
            else
            {
                Debug.LogErrorFormat("call send twice for {0}", urlRequest);
            }
        }

        public override void Cancel()
        {
            if (_httpRequest != null)
            {
                _httpRequest.Abort();
            }
        }

        /// <summary>
        /// Acts only when no attempt exists or the current one has not yet reached Finished or a
        /// later state. It keeps the spinner if one is shown, aborts the old attempt and starts a
        /// new GET through Send. Any callback from the aborted attempt then no longer matches
        /// _httpRequest.
        /// </summary>
        public override void Retry()
        {
            if (_httpRequest == null || _httpRequest.State < HTTPRequestStates.Finished)
            {
                bool showSpinner = Svc<SvcSpinner>.Instance.hasSpinner(service);
                Cancel();
                _httpRequest = null;
                Send(showSpinner, _hideSpinnerImmediatly, false);
            }
        }

        private void RequestComplete(HTTPRequest req, HTTPResponse resp)
        {
            // A callback from an attempt that has since been replaced is ignored.
            if (req != _httpRequest)
            {
                return;
            }
            Svc<SvcSpinner>.Instance.hideSpinner(_serviceUrl, false, _hideSpinnerImmediatly);

            // With no response the status is 0, which reaches the error callback as status 0.
            int statusCode = (resp != null) ? resp.StatusCode : 0;
            // Only a Finished request with a 2xx status counts as success; other statuses pass the
            // response text as the message. Aborted, connection timeout and timeout map to -406,
            // -405 and -408, and both timeouts raise a timeout event first.
            switch (req.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    if (statusCode >= 200 && statusCode <= 299)
                    {
                        Success(resp.Data);
                    }
                    else
                    {
                        NetworkError(statusCode, resp.DataAsText);
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case HTTPRequestStates.Error:
                    NetworkError(statusCode, (req.Exception != null) ? req.Exception.Message : "Error No Exception");
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    NetworkError(-406, "Aborted");
                    break;

                // Connecting to the server is timed out.
                case HTTPRequestStates.ConnectionTimedOut:
                    WordoxEvents.timeoutEvent();
                    NetworkError(-405, "ConnectionTimedOut");
                    break;

                // The request didn't finished in the given time.
                case HTTPRequestStates.TimedOut:
                    WordoxEvents.timeoutEvent();
                    NetworkError(-408, "TimedOut");
                    break;
            }

            // Clearing the handle lets Send or Retry start a fresh attempt on this object.
            _httpRequest = null;
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;

using BestHTTP.Authentication;
using BestHTTP.Logger;
using BestHTTP.Decompression.Zlib;

#if NETFX_CORE
using PlatformSupport.IO;
using StreamReader = PlatformSupport.IO.StreamReader_Metro;
#else
using System.IO;
#endif

namespace BestHTTP
{
    /// <summary>
    /// Http method types
    /// </summary>
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

	/// <summary>
	/// Delegate type for download progress reports.
	/// </summary>
	public delegate void OnDownloadProgressDelegate   (HTTPRequest originalRequest, int  downloaded,       int  downloadLength);

	/// <summary>
	/// Delegate type for upload progress reports.
	/// </summary>
	public delegate void OnUploadProgressDelegate     (HTTPRequest originalRequest, long uploaded,         long uploadLength);

	/// <summary>
	/// Delegate type for state change events.
	/// </summary>
	public delegate void OnRequestFinishedDelegate    (HTTPRequest originalRequest, HTTPResponse response);

	/// <summary>
	/// Delegate type for receive header events.
	/// </summary>
	public delegate void OnHeaderEnumerationDelegate  (string header, List<string> values);

	/// <summary>
	/// Delegate type for redirection events. If it's required to be set.
	/// </summary>
	public delegate bool OnBeforeRedirectionDelegate  (HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

	/// <summary>
	/// Callback delegate type for notifications about the Request.
	/// </summary>
	public delegate void OnBeforeHeaderSendDelegate   (HTTPRequest req);

    /// <summary>
    /// Possible causes of a request retry.
    /// </summary>
    internal enum RetryCauses
    {
        /// <summary>
        /// No retry happened.
        /// </summary>
        None,

        /// <summary>
        /// Reconnect to the same server.
        /// </summary>
        Reconnect,

        /// <summary>
        /// Authenticate using the Authorization header.
        /// </summary>
        Authenticate,

        /// <summary>
        /// Authenticate using the Proxy-Authorization header.
        /// </summary>
        ProxyAuthenticate
    }
}

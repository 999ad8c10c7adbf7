/*
 * Downloads images by URL with BestHTTP, decodes them into Texture2D, and, when caching is
 * enabled, keeps the raw bytes in a size-capped memory cache. Requests for the same URL are
 * merged: the first caller starts the download and later callers only add callbacks to lists keyed
 * by URL. When the download finishes, those lists are run and removed; when it fails, both lists
 * are removed before the failure callbacks run. RecyclableDownload passes results on as events
 * tagged with a hash of the URL.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using commons.utils.cache;
using UnityEngine;
using UnityEngine.Events;

namespace network
{
    public class SvcTextureLoader : Svc<SvcTextureLoader>
    {
        /// <summary>
        /// A URL is a key here only while its download is pending; AddOnDone uses a missing key to
        /// decide that a fetch is needed.
        /// </summary>
        private Dictionary<string, List<UnityAction<Texture2D>>> pendingRequestOnDoneCallbacks = new Dictionary<string, List<UnityAction<Texture2D>>>();

        private Dictionary<string, List<UnityAction<string>>> pendingRequestOnFailedCallbacks = new Dictionary<string, List<UnityAction<string>>>();

	    /// <summary>
	    /// Returns true only for the first caller for a URL, who must then start the request; later
	    /// callers only append callbacks.
	    /// </summary>
	    private bool AddPending(string url, UnityAction<Texture2D> onDone, UnityAction<string> onFailed)
	    {
		    if (!pendingRequestOnFailedCallbacks.ContainsKey(url))
		    {
			    pendingRequestOnFailedCallbacks[url] = new List<UnityAction<string>>();
		    }
		    pendingRequestOnFailedCallbacks[url].Add(onFailed);
		    return AddOnDone(url, onDone);
	    }

	    private void CallOnFailed(string url, string error)
	    {
		    List<UnityAction<string>> failedCallbacks;
		    pendingRequestOnFailedCallbacks.TryGetValue(url, out failedCallbacks);
		    // Both pending lists are removed before the failure callbacks run, so a callback that
		    // calls LoadTexture again for the same URL starts a new download.
		    RemoveLoading(url);
		    if (failedCallbacks != null)
		    {
			    foreach (var failedCallback in failedCallbacks)
			    {
				    failedCallback(error);
			    }
		    }
	    }

        [NonSerialized]
        public TextureLoadedEvent onTextureLoaded = new TextureLoadedEvent();
        [NonSerialized]
        public TextureFailedEvent onTextureFailed = new TextureFailedEvent();

        /// <summary>
        /// The cache capacity is taken from config when this field is initialised; AddInCache
        /// re-applies the configured size before each insert.
        /// </summary>
        private readonly Cache<string, byte[]> _cache = new Cache<string, byte[]>(new MemoryCacheStorage<string, byte[]>(), Svc<SvcConfigManager>.Instance.WWWCacheSizeMax);

        private bool _isImagesCached { get { return Svc<SvcConfigManager>.Instance.WWWCacheImagesEnabled; } }

        private long _imageCacheSize { get { return Svc<SvcConfigManager>.Instance.WWWCacheSizeMax; } }

        public class TextureLoadedEvent : UnityEvent<int, Texture2D> { }

        public class TextureFailedEvent : UnityEvent<int, string> { }

        protected override string GetLogColor()
        {
            return "khaki";
        }

		private static Texture2D CreateEmptyTexture()
		{
			return new Texture2D(2, 2, TextureFormat.RGB24, false);
		}

	    private bool AddOnDone(string url, UnityAction<Texture2D> onDone)
	    {
		    bool isNeedToFetch = false;
		    if (!pendingRequestOnDoneCallbacks.ContainsKey(url))
		    {
				isNeedToFetch = true;
				pendingRequestOnDoneCallbacks[url] = new List<UnityAction<Texture2D>>();
		    }
		    pendingRequestOnDoneCallbacks[url].Add(onDone);
			return isNeedToFetch;
	    }

	    private void CallOnDone(string url, Texture2D tex)
	    {
			if(pendingRequestOnDoneCallbacks.ContainsKey(url))
		    {
			    var doneCallbacks = pendingRequestOnDoneCallbacks[url];
			    // The loop runs backwards and copies after each call made with i > 0. With three
			    // callers, index 2 gets the decoded texture, index 1 a copy and index 0 a copy of
			    // that copy.
			    for (int i = doneCallbacks.Count - 1; i >= 0; i--)
			    {
				    doneCallbacks[i](tex);
				    if (i > 0)
				    {
						//Multiple demandeur pour une même image, on évite de retourner la même texture
					    tex = Instantiate(tex);
				    }
			    }
			    // Removing both lists marks the URL as no longer pending, so the next LoadTexture
			    // for it fetches again unless the cache holds it.
			    pendingRequestOnDoneCallbacks.Remove(url);
			    pendingRequestOnFailedCallbacks.Remove(url);
		    }
		    else
		    {
				LogWarning("No ondone registred for {0}", url);
		    }
	    }

		/// <summary>
		/// Clears the pending done and failure callbacks registered for the URL.
		/// </summary>
		private void RemoveLoading(string url)
		{
			if (pendingRequestOnDoneCallbacks.ContainsKey(url))
			{
				pendingRequestOnDoneCallbacks.Remove(url);
			}
			pendingRequestOnFailedCallbacks.Remove(url);
		}

		/// <summary>
		/// A cache hit calls onDone at once and registers nothing. Otherwise AddPending queues the
		/// callbacks, and only the first caller for the URL sends a request.
		/// </summary>
		public void LoadTexture(string url, UnityAction<Texture2D> onDone, UnityAction<string> onFailed)
		{
		    Texture2D tex = RetrieveFromCache(url); 

            if (tex != null)
            {
                onDone(tex);
            }
		    else if (AddPending(url, onDone, onFailed))
		    {
			    try
			    {
				    new HTTPRequest(new Uri(url), (request, response) =>
				    {
					    int status = (response != null) ? response.StatusCode : 0;

					    string error = null;

					    switch (request.State)
					    {
						    // The request finished without any problem.
						    case HTTPRequestStates.Finished:
							    // A finished request whose bytes are missing or that LoadImage
							    // cannot decode falls through to CallOnFailed, with the response
							    // body text as the error.
							    if (response.Data != null)
							    {
								    // Create a texture. Texture size does not need to be a power of two
								    tex = CreateEmptyTexture();

								    // Load the image into the texture
								    if (tex.LoadImage(response.Data))
								    {
									    // Bytes are cached only after they decode successfully, so
									    // RetrieveFromCache reads back data that LoadImage already
									    // accepted once.
									    AddInCache(url, response.Data);
									    CallOnDone(url, tex);
									    return;
								    }
							    }

							    CallOnFailed(url, response.DataAsText);
							    return;
						    // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
						    case HTTPRequestStates.Error:
							    error = request.Exception != null ? request.Exception.Message : "Error";
							    break;
						    // The request aborted, initiated by the user.
						    case HTTPRequestStates.Aborted:
							    error = "Aborted";
							    break;
						    // Ceonnecting to the server is timed out.
						    case HTTPRequestStates.ConnectionTimedOut:
							    error = "ConnectionTimedOut";
							    break;
						    // The request didn't finished in the given time.
						    case HTTPRequestStates.TimedOut:
							    error = "TimedOut";
							    break;
					    }

					    // Any state not listed above leaves error null, so no callback runs for
					    // it.
					    if (error != null)
					    {
						    LogError("loaded failed : {0} {1}", url, error);
						    CallOnFailed(url, error);
					    }
				    }).Send();
			    }
				catch (Exception)
				{
					// new Uri throws for a null or malformed URL. The pending lists are dropped,
					// and only this caller's onFailed runs, since it was the first and only caller
					// for the URL at that point.
					RemoveLoading(url);
					LogError("loaded failed : {0}", url);
					onFailed("UriException");
				}

		    }
	    }

        public int GetUrlHash(string url)
        {
	        // Animator.StringToHash maps the string to an int, so two different URLs can produce
	        // the same hash.
	        int hash = Animator.StringToHash(url);
			return hash;
        }

        /// <summary>
        /// The results arrive on onTextureLoaded and onTextureFailed tagged with the given hash, so
        /// listeners can match each result to the download they asked for.
        /// </summary>
        public void RecyclableDownload(int hash, string url)
        {
            LoadTexture(url, tex =>
	            {
					onTextureLoaded.Invoke(hash, tex);
				},
				error => onTextureFailed.Invoke(hash, error)
			);
        }


        private Texture2D RetrieveFromCache(string url)
        {
            // Each cache hit decodes the stored bytes into a new texture, so no two callers
            // receive the same Texture2D from the cache.
            if (_isImagesCached && !string.IsNullOrEmpty(url) && _cache.ContainsKey(url))
            {
                Texture2D tex = CreateEmptyTexture();
                tex.LoadImage(_cache.Get(url));
                return tex;
            }
            return null;
        }

        private void AddInCache(string url, byte[] data)
        {
            if (_isImagesCached && !string.IsNullOrEmpty(url) && data != null)
            {
                // The capacity is reset from config before every insert. Each entry's size is its
                // byte length, so a 40000-byte image counts 40000 toward the limit.
                _cache.Capacity = _imageCacheSize;
                _cache.Put(new CacheObject<string, byte[]>(url, data, data.LongLength));
            }
        }
    }
}

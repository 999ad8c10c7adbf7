// Stand-in for the Unity engine's WWW (real HTTP through System.Net.Http, file:// read from disk) and AssetBundle.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// A download started at construction; a coroutine can yield it until it is done.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient _client = new HttpClient();
		readonly Task _task;
		byte[] _bytes;
		string _error;

		public WWW(string url)
		{
			this.url = url;
			_task = Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					{
						_bytes = File.ReadAllBytes(new Uri("file:///" + url.Substring(7).TrimStart('/')).LocalPath); // extra slashes after file:// are ignored
						return;
					}
					using (HttpResponseMessage r = await _client.GetAsync(url))
					{
						_bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					_error = (e.InnerException ?? e).Message;
					_bytes = new byte[0];
				}
			});
		}

		/// No download cache here: always downloads.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return _task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(_bytes) : ""; } }

		/// Puts the downloaded image in the texture (see Texture2D.LoadImage); nothing happens while not done or on a non-image.
		public void LoadImageIntoTexture(Texture2D texture)
		{
			if (isDone && texture != null) texture.LoadImage(_bytes);
		}

		/// No bundle format is readable by this engine, so the data is never a valid bundle.
		public AssetBundle assetBundle { get { return null; } }

		public void Dispose() { }
	}

	/// No bundle is ever loaded here (see WWW.assetBundle).
	public class AssetBundle : Object
	{
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}

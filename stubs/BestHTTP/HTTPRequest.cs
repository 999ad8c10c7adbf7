// Stand-in for BestHTTP's HTTPRequest: GET or POST (url-encoded or multipart form) over System.Net.Http on a worker task (failing with a connection error while the device is offline); the callback runs on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	/// <summary>Order matters: every state from Finished on is a final one.</summary>
	public enum HTTPRequestStates
	{
		Initial,
		Queued,
		Processing,
		Finished,
		Error,
		Aborted,
		ConnectionTimedOut,
		TimedOut
	}

	public class HTTPRequest
	{
		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		private readonly List<Tuple<string, byte[], string, string>> _binaries = new List<Tuple<string, byte[], string, string>>();
		private CancellationTokenSource _abort;
		private volatile bool _aborted;
		private readonly Uri _uri;
		private readonly HTTPMethods _method;
		private readonly OnRequestFinishedDelegate _callback;

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			_uri = uri;
			_method = methodType;
			_callback = callback;
		}

		public HTTPRequestStates State { get; private set; }

		public Exception Exception { get; private set; }

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] content, string fileName, string mimeType)
		{
			_binaries.Add(Tuple.Create(fieldName, content, fileName, mimeType));
		}

		public HTTPRequest Send()
		{
			// The state goes straight to Processing, where BestHTTP first hands the request to
			// HTTPManager, which marks it Queued.
			State = HTTPRequestStates.Processing;
			_abort = new CancellationTokenSource();
			HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(_method.ToString().ToUpperInvariant()), _uri);
			if (!HTTPManager.KeepAliveDefaultValue) msg.Headers.ConnectionClose = true;
			if (_binaries.Count > 0)
			{
				MultipartFormDataContent form = new MultipartFormDataContent();
				foreach (KeyValuePair<string, string> f in _fields) form.Add(new StringContent(f.Value), f.Key);
				foreach (Tuple<string, byte[], string, string> b in _binaries)
				{
					ByteArrayContent part = new ByteArrayContent(b.Item2);
					part.Headers.ContentType = MediaTypeHeaderValue.Parse(b.Item4 ?? "application/octet-stream");
					form.Add(part, b.Item1, b.Item3 ?? b.Item1);
				}
				msg.Content = form;
			}
			else if (_fields.Count > 0)
			{
				msg.Content = new FormUrlEncodedContent(_fields);
			}
			HttpClient client = HTTPManager.Client;
			TimeSpan timeout = HTTPManager.RequestTimeout;
			CancellationTokenSource abort = _abort;
			// Reachability is read once, on the calling thread. When it reports none, the request
			// fails as Error without trying to connect, where BestHTTP attempts the connection
			// anyway.
			bool offline = UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable;
			Task.Run(async () =>
			{
				HTTPRequestStates state;
				HTTPResponse response = null;
				Exception error = null;
				using (CancellationTokenSource timer = new CancellationTokenSource(timeout))
				using (CancellationTokenSource both = CancellationTokenSource.CreateLinkedTokenSource(timer.Token, abort.Token))
				{
					try
					{
						if (offline) throw new HttpRequestException("Network is unreachable");
						using (HttpResponseMessage resp = await client.SendAsync(msg, both.Token))
						{
							byte[] data = await resp.Content.ReadAsByteArrayAsync(both.Token);
							response = new HTTPResponse((int)resp.StatusCode, data);
						}
						state = HTTPRequestStates.Finished;
					}
					catch (Exception e)
					{
						error = e;
						if (abort.IsCancellationRequested) state = HTTPRequestStates.Aborted;
						else if (timer.IsCancellationRequested) state = HTTPRequestStates.TimedOut;
						else if (IsTimeout(e)) state = HTTPRequestStates.ConnectionTimedOut;
						else state = HTTPRequestStates.Error;
					}
				}
				UnityEngine.FrameLoop.Post(() => Finish(state, response, error));
			});
			return this;
		}

		private static bool IsTimeout(Exception e)
		{
			for (; e != null; e = e.InnerException)
			{
				if (e is TimeoutException) return true;
			}
			return false;
		}

		private void Finish(HTTPRequestStates state, HTTPResponse response, Exception error)
		{
			State = _aborted ? HTTPRequestStates.Aborted : state;
			Exception = State == HTTPRequestStates.Error ? error : null;
			if (_callback != null) _callback(this, State == HTTPRequestStates.Finished ? response : null);
		}

		/// <summary>Stops a request still running; its callback then reports Aborted.</summary>
		public void Abort()
		{
			if (State >= HTTPRequestStates.Finished || _abort == null) return;
			_aborted = true;
			_abort.Cancel();
		}
	}
}

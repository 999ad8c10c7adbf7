// Stand-in for BestHTTP's HTTPManager: global HTTP settings and the System.Net.Http client they shape.
using System;
using System.Net;
using System.Net.Http;

namespace BestHTTP
{
	public static class HTTPManager
	{
		private static byte _maxConnectionPerServer = 4;
		private static bool _keepAliveDefaultValue = true;
		private static TimeSpan _maxConnectionIdleTime = TimeSpan.FromSeconds(20);
		private static bool _isCookiesEnabled = true;
		private static TimeSpan _connectTimeout = TimeSpan.FromSeconds(20);
		private static HttpClient _client;
		private static readonly CookieContainer _cookies = new CookieContainer();

		public static byte MaxConnectionPerServer { get { return _maxConnectionPerServer; } set { _maxConnectionPerServer = value; _client = null; } }

		/// <summary>False sends "Connection: close" with each request.</summary>
		public static bool KeepAliveDefaultValue { get { return _keepAliveDefaultValue; } set { _keepAliveDefaultValue = value; } }

		/// <summary>Nothing is ever cached here, so this is only kept.</summary>
		public static bool IsCachingDisabled { get; set; }

		public static TimeSpan MaxConnectionIdleTime { get { return _maxConnectionIdleTime; } set { _maxConnectionIdleTime = value; _client = null; } }

		public static bool IsCookiesEnabled { get { return _isCookiesEnabled; } set { _isCookiesEnabled = value; _client = null; } }

		/// <summary>Cookies live in memory only, so the on-disk jar size and private browsing are only kept.</summary>
		public static uint CookieJarSize { get; set; }

		public static bool EnablePrivateBrowsing { get; set; }

		public static TimeSpan ConnectTimeout { get { return _connectTimeout; } set { _connectTimeout = value; _client = null; } }

		public static TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(60);

		public static void Setup() { }

		/// <summary>A client built from the current settings; a changed setting builds a new one for later requests.</summary>
		internal static HttpClient Client
		{
			get
			{
				HttpClient c = _client;
				if (c == null)
				{
					SocketsHttpHandler handler = new SocketsHttpHandler
					{
						MaxConnectionsPerServer = Math.Max(1, (int)_maxConnectionPerServer),
						PooledConnectionIdleTimeout = _maxConnectionIdleTime,
						ConnectTimeout = _connectTimeout,
						UseCookies = _isCookiesEnabled,
						CookieContainer = _cookies,
						AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
					};
					c = _client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
				}
				return c;
			}
		}
	}
}

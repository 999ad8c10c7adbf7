// Stand-in for the game's REST server (not rebuilt): a plain HTTP server on 127.0.0.1 that answers the client's /rest routes with CLOS bodies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using com.selrilio.clos;
using wordox.model.dto;

namespace GameServer
{
	/// <summary>
	/// Start() listens on 127.0.0.1 (the port given, or a free one) on its own threads, apart from
	/// the engine's frames. Url is the base to put in GAME_SERVER_URL: the client appends "/rest"
	/// and the route. Each answer is built under one lock from the in-memory store and written by
	/// the project's ClosContext; an error is an ErrorResponseDto with HTTP 200, as the client reads
	/// it. It judges words by one rule (a word with no vowel is not in the dictionary); it matches the
	/// players it holds; nothing is kept between runs.
	/// </summary>
	public partial class StubGameServer
	{
		private readonly object _lock = new object();
		private readonly Dictionary<string, Func<Call, object>> _routes;
		private HttpListener _listener;
		private Thread _thread;

		public int Port { get; private set; }

		public string Url
		{
			get { return "http://127.0.0.1:" + Port; }
		}

		public StubGameServer(int port = 0)
		{
			Port = port;
			_routes = new Dictionary<string, Func<Call, object>>
			{
				// start and account
				{ "/settings/global", Properties },
				// account recovery is offered to a player who has played a game
				{ "/settings/config/options", c => new ConfigOptionsDto { showRecovery = _games.Values.Any(g => SeatOf(g, Me(c).id) >= 0), isSelectableInHallOfFame = Me(c).inHallOfFame } },
				{ "/facebook/connect", Connect },
				{ "/data/update", c => { Me(c).locale = c["locale"] ?? Me(c).locale; return Done(); } },
				{ "/player/start", c => Done() },
				{ "/player/update/data", UpdateData },
				{ "/player/update/picture", UpdatePicture },
				{ "/player/picture/remove", c => { Me(c).picture = null; return Done(); } },
				{ "/player/logout/withinfo", c => new LogoutInfoResponseDto { guestPlayerId = Me(c).id } },
				{ "/player/recovery", c => new RecoveryResponseDto { oldPlayerId = Me(c).id, retrievePlayerId = Me(c).id } },
				{ "/settings/push/android", c => Done() },
				{ "/facebook/check/account", c => new FacebookAccountCheckerResponseDto { id = c["id"], hasAccount = false } },
				{ "/facebook/friends", c => new FacebookFriendsResponseDto() },
				// player data and lists
				{ "/player/stats/user", UserStats },
				{ "/player/profile", Profile },
				{ "/player/opponents", Opponents },
				{ "/friend/stats", FriendStats },
				{ "/friend/new", NewFriend },
				{ "/friend/delete", DeleteFriend },
				{ "/block/player", Block },
				{ "/player/inventory", c => { RollLeagues(); return Inventory(Me(c)); } },
				{ "/shop/change/ruby", ChangeRuby },
				{ "/shop/android", ValidatePurchase },
				{ "/player/dailybonus", DailyBonus },
				{ "/player/dailybonus/remaining_time_ex", c => new DailyBonusRemainingTimeResponseDto { remainingTimeInSeconds = Math.Max(0L, Me(c).nextBonus - Now()) } },
				{ "/gifts/list", c => new FreeGiftingResponseDto { receivedGifts = Count(), offeredGifts = Count(), asskedGifts = Count() } },
				{ "/gifts/friends", c => new GiftFriendsListResponseDto() },
				{ "/gifts/offer", c => new OfferGiftResponseDto { success = true } },
				{ "/gifts/accept", c => new AcceptGiftResponseDto() },
				{ "/reward/list", Rewards },
				{ "/reward/accept", AcceptReward },
				// rewarded videos are offered (the ads stand-in never has one to show)
				{ "/unityads/list", c => new UnityAdsListResponseDto { availableAdsCoins = 3, availableAdsJokers = 3, rewardCoins = 20, rewardJokers = 1 } },
				{ "/unityads/getreward", c => new UnityAdsRewardResponseDto() },
				{ "/rewardads/give", c => new RewardAdsResponseDto() },
				{ "/halloffame/players", HallOfFame },
				{ "/halloffame/include", c => { Me(c).inHallOfFame = true; return Done(); } },
				{ "/halloffame/exclude", c => { Me(c).inHallOfFame = false; return Done(); } },
				{ "/settings/shop", Shop },
				{ "/settings/share/sms", c => new ShareSms { locale = c["locale"], body = ShareText(c), version = "1" } },
				{ "/settings/share/mail", c => new ShareMail { locale = c["locale"], subject = "Word game", body = ShareText(c), version = "1" } },
				{ "/settings/share/facebook", c => new ShareFacebook { locale = c["locale"], title = "Word game", caption = "Word game", description = ShareText(c), action = "Play", version = "1" } },
				{ "/settings/share/twitter", c => new ShareTwitter { locale = c["locale"], body = ShareText(c), version = "1" } },
				{ "/settings/share/deep_link", c => new DeepLinkResponseDto { message = ShareText(c) + " wordox://invite?" + Me(c).publicId, version = "1" } },
				// leagues
				{ "/league/player/status", LeagueStatus },
				{ "/league/ranking", LeagueRanking },
				{ "/league/rules", LeagueRulesOf },
				{ "/league/rewards", LeagueRewardsOf },
				{ "/league/history", LeagueHistory },
				// chat
				{ "/chat/count", ChatCount },
				{ "/chat/messages2", ChatMessages },
				{ "/chat/send2", ChatSend },
				{ "/chat/mark", c => { _read[c["roomId"] + "/" + Me(c).id] = c.Long("lastMessageId"); return new ChatMarkAsReadResponseDto { succes = true }; } },
				{ "/chat/lock", ChatLock },
				{ "/chat/hide", c => { _hidden[c["roomId"] + "/" + Me(c).id] = _nextMessageId - 1; return new ChatHideMessageResponseDto { success = true }; } },
				// games
				{ "/game/conf", c => GameConfigs() },
				{ "/game/list", GameList },
				{ "/game/new/pass_and_play", c => NewGame(c, GameTypeDto.PASS_AND_PLAY, Me(c), null, null) },
				{ "/game/new/bet_and_win", NewRandomGame },
				{ "/game/new/wordox", NewGameByPublicId },
				{ "/game/new/facebook", c => NewGame(c, GameTypeDto.FACEBOOK, null, null, null) },
				{ "/game/new/facebook/invitation", c => NewGame(c, GameTypeDto.FACEBOOK, null, c["opponentName"], c["opponentPicture"]) },
				{ "/game/load2", LoadGame },
				{ "/play/word2", PlayWord },
				{ "/play/skip2", Skip },
				{ "/play/joker", Joker },
				{ "/play/resign", Resign },
				{ "/play/nudge", Nudge },
				{ "/gamereplay/hof/load", Replay },
			};
		}

		public void Start()
		{
			if (Port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			StartLeagues();
			_listener = new HttpListener();
			_listener.Prefixes.Add(Url + "/");
			_listener.Start();
			_thread = new Thread(Listen) { IsBackground = true, Name = "StubGameServer" };
			_thread.Start();
		}

		public void Stop()
		{
			if (_listener != null)
			{
				_listener.Close();
				_listener = null;
			}
		}

		private void Listen()
		{
			HttpListener listener = _listener;
			while (listener != null && listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		/// <summary>
		/// /rest/time/sync answers "serverTimeMillis,adjustMillis" as text (what SvcTimeSync reads);
		/// /pictures/… serves the uploaded profile pictures; every other /rest route goes through the
		/// routing table. An unknown route answers ErrorResponseDto "SV0404".
		/// </summary>
		private void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			string path = context.Request.Url.AbsolutePath;
			byte[] body;
			try
			{
				Call call = Read(context.Request);
				response.StatusCode = Admission(call);
				if (response.StatusCode != 200)
				{
					body = new byte[0];
				}
				else if (path == "/rest/time/sync")
				{
					long now = NowMillis();
					long sent = call.Long("t");
					body = Encoding.ASCII.GetBytes(now + "," + (sent > 0 ? now - sent : 0));
					response.ContentType = "text/plain";
				}
				else if (path.StartsWith("/pictures/"))
				{
					lock (_lock)
					{
						_pictures.TryGetValue(path.Substring("/pictures/".Length), out body);
					}
					response.StatusCode = body == null ? 404 : 200;
					response.ContentType = "image/jpeg";
					body = body ?? new byte[0];
				}
				else
				{
					lock (_lock)
					{
						Func<Call, object> handler;
						object dto = path.StartsWith("/rest") && _routes.TryGetValue(path.Substring("/rest".Length), out handler) ? handler(call) : Error("SV0404", "unknown route " + path);
						body = Clos(dto);
					}
					response.ContentType = "application/octet-stream";
				}
			}
			catch (Exception e)
			{
				body = Clos(new ErrorResponseDto { code = "SV0500", message = e.Message, stacktrace = e.StackTrace });
			}
			try
			{
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
				response.Close();
			}
			catch (Exception)
			{
				// the client went away
			}
		}

		#region request and body helpers
		/// <summary>
		/// The parameters of one request: the query string, plus the form fields of a POST (URL-encoded
		/// or multipart, whose file part lands in file).
		/// </summary>
		public class Call
		{
			public NameValueCollection args = new NameValueCollection();
			public byte[] file;

			public string this[string key]
			{
				get { return args[key]; }
			}

			public long Long(string key)
			{
				long value;
				return long.TryParse(args[key], out value) ? value : 0L;
			}

			public int Int(string key)
			{
				int value;
				return int.TryParse(args[key], out value) ? value : 0;
			}

			public bool Flag(string key)
			{
				return args[key] == "1" || string.Equals(args[key], "true", StringComparison.OrdinalIgnoreCase);
			}
		}

		private static Call Read(HttpListenerRequest request)
		{
			Call call = new Call();
			call.args.Add(HttpUtility.ParseQueryString(request.Url.Query));
			if (request.HasEntityBody)
			{
				MemoryStream data = new MemoryStream();
				request.InputStream.CopyTo(data);
				string contentType = request.ContentType ?? string.Empty;
				if (contentType.StartsWith("multipart/"))
				{
					ReadParts(data.ToArray(), contentType, call);
				}
				else
				{
					call.args.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(data.ToArray())));
				}
			}
			return call;
		}

		/// <summary>
		/// Latin-1 keeps every byte as one char, so the file part survives the string split.
		/// </summary>
		private static void ReadParts(byte[] data, string contentType, Call call)
		{
			string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + "boundary=".Length).Split(';')[0].Trim('"');
			foreach (string part in Encoding.Latin1.GetString(data).Split(new string[] { boundary }, StringSplitOptions.None))
			{
				int headerEnd = part.IndexOf("\r\n\r\n");
				Match name = headerEnd < 0 ? Match.Empty : Regex.Match(part.Substring(0, headerEnd), "\\bname=\"?([^\";\r\n]+)");
				if (!name.Success)
				{
					continue;
				}
				byte[] value = Encoding.Latin1.GetBytes(part.Substring(headerEnd + 4, Math.Max(0, part.Length - headerEnd - 6)));
				if (part.Substring(0, headerEnd).Contains("filename"))
				{
					call.file = value;
				}
				else
				{
					call.args[name.Groups[1].Value] = Encoding.UTF8.GetString(value);
				}
			}
		}

		private static byte[] Clos(object dto)
		{
			FillLists(dto);
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			new ClosContext().getSerializer().serialize(dto, writer);
			writer.Flush();
			return stream.ToArray();
		}

		/// <summary>
		/// Lists left null become empty lists, through the whole answer: the client counts and walks
		/// most of them unguarded.
		/// </summary>
		private static void FillLists(object dto)
		{
			foreach (FieldInfo field in dto.GetType().GetFields())
			{
				object value = field.GetValue(dto);
				if (value == null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(dto, Activator.CreateInstance(field.FieldType));
				}
				else if (value is IList)
				{
					foreach (object item in (IList)value)
					{
						FillLists(item);
					}
				}
				else if (value is ClosObfuscationHelper)
				{
					FillLists(value);
				}
			}
		}

		private static ErrorResponseDto Error(string code, string message)
		{
			return new ErrorResponseDto { code = code, message = message };
		}

		private static DefaultResponseDto Done()
		{
			return new DefaultResponseDto { success = true };
		}

		private static long NowMillis()
		{
			return (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds;
		}

		private static long Now()
		{
			return NowMillis() / 1000L;
		}
		#endregion
	}
}

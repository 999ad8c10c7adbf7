using System;
using AppContext = wordox.model.AppContext;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using com.selrilio.clos;
using Example;
using GameServer;
using UnityEngine;
using wordox.model;
using Xunit;

// The engine stand-in is single-threaded and static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Assembly_CSharp.Tests
{
	/// <summary>
	/// The app can start only once per process: the game server stand-in and the app root are
	/// started as the example starts them (with a fresh persistentDataPath, so no stored player),
	/// then the user logs in as a guest through the Login view and the guest alert.
	/// </summary>
	public sealed class AppFixture : IDisposable
	{
		private static readonly StubGameServer s_server = new StubGameServer();
		private static readonly HttpClient s_http = new HttpClient();
		private readonly string _data = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));

		public AppFixture()
		{
			Application.persistentDataPath = _data;
			s_server.Start();
			StartScene.Create(s_server.Url);
			Settle("Login");
			Assert.Null(Device.Click("Login/GuestButton"));
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("ALERT_GUEST_POPUP_KEY") && !Device.Busy(), 10));
			Assert.Null(Device.Click("ALERT_GUEST_POPUP_KEY/GuestButton"));
			Settle("Home");
			// The name editor that a new guest gets on the first game would cover whichever test opens a game first.
			wordox.utils.UserPreferenceUtils.setDoneMyFirstGameLaunch();
			// Answered once for all: the rating prompt, due after ten moves, would cover the screens of later tests.
			Svc<SvcAppRating>.Instance.DontRemindRating();
		}

		/// <summary>The game server stand-in the app runs against.</summary>
		public static StubGameServer Server { get { return s_server; } }

		/// <summary>Runs frames until the level is current and the screen is idle.</summary>
		public static void Settle(string level)
		{
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == level && !Device.Busy(), 30));
		}

		/// <summary>
		/// Home's games list with no popup, logged in: pushes reach only a logged-in player, so one that an
		/// earlier test left logged out plays as a guest again; popups that Home opens by itself (a league's
		/// end, the hall of fame's congratulation) are closed.
		/// </summary>
		public static void OnHome()
		{
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
			if (AppContext.instance.localPlayer.loginFlag == false || WordoxAppRoot.root.getCurrentLevelName() == "Login")
			{
				if (WordoxAppRoot.root.getCurrentLevelName() != "Login") WordoxAppRoot.root.switchToLevel("Login");
				Settle("Login");
				Assert.Null(Device.Click("Login/GuestButton"));
				if (FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("ALERT_GUEST_POPUP_KEY") && !Device.Busy(), 2))
					Assert.Null(Device.Click("ALERT_GUEST_POPUP_KEY/GuestButton"));
			}
			else if (WordoxAppRoot.root.getCurrentLevelName() != "Home") WordoxAppRoot.root.switchToLevel("Home");
			Settle("Home");
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
			Assert.Null(Device.Click("Home/Tabs/Party"));
			Settle("Home");
		}

		/// <summary>Another player's request to the server stand-in, its answer read as the client reads it.</summary>
		public static T Get<T>(string route, string query)
		{
			return s_http.GetByteArrayAsync(s_server.Url + "/rest" + route + "?" + query).Result.deserialize<T>();
		}

		/// <summary>Points the app's config at url (at the stand-in when null) for the requests sent next.</summary>
		public static void UseServer(string url = null)
		{
			Resources.Load<AbstractConfigScriptableObject>("Config").SetString("GAME_SERVER_URL", url ?? s_server.Url);
		}

		/// <summary>A base URL on 127.0.0.1 where nothing listens.</summary>
		public static string FreeUrl()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return url;
		}

		public void Dispose()
		{
			s_server.Stop();
			Application.persistentDataPath = null;
			Directory.Delete(_data, true);
		}
	}

	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<AppFixture>
	{
	}
}

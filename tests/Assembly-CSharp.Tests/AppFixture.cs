using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Example;
using GameServer;
using UnityEngine;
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
			// Answered once for all: the rating prompt, due after ten moves, would cover the screens of later tests.
			Svc<SvcAppRating>.Instance.DontRemindRating();
		}

		/// <summary>Runs frames until the level is current and the screen is idle.</summary>
		public static void Settle(string level)
		{
			Assert.True(FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == level && !Device.Busy(), 30));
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

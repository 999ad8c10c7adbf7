/*
 * Runs against the app that AppFixture has started and logged in as a guest. It checks the landing
 * state, the popups SvcNetwork shows for failed requests in place of calling back, the no-network
 * retry and the level history. AppFixture.UseServer points requests at a test URL and is reset
 * right after each Send.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Example;
using network;
using UnityEngine;
using wordox.game.util;
using wordox.managers;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The app started and logged in as a guest by AppFixture.</summary>
	[Collection("App")]
	public class StartedAppTests
	{
		[Fact]
		public void GuestLoginReachesHomeWithTheServersPlayerId()
		{
			Assert.Equal("Home", WordoxAppRoot.root.getCurrentLevelName());
			Assert.Equal(1000L, wordox.model.AppContext.instance.localPlayer.playerId); // the fresh stand-in's first new player id
		}

		[Theory]
		[InlineData(404, "info_{0}")] // the new-version prompt, keyed by its title
		[InlineData(503, "popup503")]
		[InlineData(-406, null)] // aborted by Kill: silent
		public void NetworkErrorShowsItsPopupInsteadOfReachingTheCaller(int status, string popup)
		{
			string url = AppFixture.FreeUrl();
			// A positive status gets a listener that answers one request with that status. -406
			// has nothing listening and is killed right after sending.
			if (status > 0)
			{
				var listener = new HttpListener();
				listener.Prefixes.Add(url + "/");
				listener.Start();
				listener.GetContextAsync().ContinueWith(t => { t.Result.Response.StatusCode = status; t.Result.Response.Close(); });
			}
			bool called = false;
			AppFixture.UseServer(url);
			IRequest req = Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/player/start", new Dictionary<string, object>(), ok => called = true, err => called = true);
			AppFixture.UseServer();
			// Killing the request aborts it, and the case expects no popup at all.
			if (status == -406) Svc<SvcNetwork>.Instance.Kill(req);
			// For 404 the popup key is formed from the localized title text.
			string key = popup == null ? null : string.Format(popup, LocaleUtils.Get("Txt.Popup.Title.Message"));

			// A popup must open exactly when a key is expected, because RunUntil returns false
			// when none opens within its limit.
			Assert.Equal(key != null, FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.IsPopupOpened(), 5));
			Assert.True(key == null || Svc<SvcPopup>.Instance.ContainsPopup(key));
			// In every case neither callback runs, since the popup takes the place of the caller's
			// handlers.
			Assert.False(called);
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
		}

		[Fact]
		public void NoNetworkPopupRetryResendsThePendingRequest()
		{
			bool done = false;
			// Nothing listens at FreeUrl, so the request fails and the no-network popup opens.
			AppFixture.UseServer(AppFixture.FreeUrl());
			Svc<SvcNetwork>.Instance.Send<DefaultResponseDto, ErrorResponseDto>("/player/start", new Dictionary<string, object>(), ok => done = true, err => { });
			AppFixture.UseServer();
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("popupNetwork0"), 5));

			// Retry sends the pending request again once the default server is restored, so this
			// time the ok callback runs.
			Assert.Null(Device.Click("popupNetwork0/Retry"));

			Assert.True(FrameLoop.RunUntil(() => done, 5));
		}

		[Fact]
		public void LevelHistoryGoesBackToTheNamedLevel()
		{
			var root = WordoxAppRoot.root;
			Go(() => root.switchToLevel("Login"), "Login");
			Go(() => root.switchToLevel("Home"), "Home");
			Go(() => root.switchToLevel("Login"), "Login");
			Assert.Equal("Home", root.getPreviousLevelName());

			// Going back to Login, the level already shown, still leaves Home as the previous
			// level.
			Go(() => root.GoBackTo("Login"), "Login");
			Assert.Equal("Home", root.getPreviousLevelName());
			Go(root.GoBack, "Home");
			// After GoBack returns to Home, no previous level is left in the history.
			Assert.Equal(ViewLoaderManager.VIEW_NAME_NONE, root.getPreviousLevelName());
		}

		private static void Go(Action move, string level)
		{
			move();
			AppFixture.Settle(level);
		}
	}
}

using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using com.selrilio.clos;
using Example;
using PhoneJava;
using unity.uCommons.systemCommunication.dto;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The Shop over the phone's billing and the server stand-in's catalogue; Settings' notifications switch. Each test ends on Home.</summary>
	[Collection("App")]
	public class ShopTests : System.IDisposable
	{
		[Fact]
		public void ShopListsTheServersCatalogueAndAnUnpaidPurchaseLeavesTheCoins()
		{
			OpenShop();
			// Each regular entry's first Text, in hierarchy order, so the expected array also
			// checks the order of the rows.
			string[] labels = Device.Find("Shop/Available/Content").GetComponentsInChildren<ShopEntryController>().Select(e => e.GetComponentInChildren<Text>().text).ToArray();
			Assert.Equal(new[] { "500 coins", "5 jokers" }, labels);
			Assert.Equal(3, Device.Find("Shop/Available/Content/Special").GetComponentsInChildren<SpecialShopEntryController>().Length); // the offered packs
			Assert.NotNull(Device.Find("Shop/Available/Content/NoAds/Buy"));
			// Read before the tap, so the failed purchase can be shown to leave the count
			// unchanged.
			int coins = Svc<SvcPlayerInventory>.Instance.coinsCount;

			Assert.Null(Device.Click("Shop/Available/Content/ShopEntry/Buy"));
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("InAppPurchaseError") && !Device.Busy(), 10));

			// Compared with the localized text, not the key.
			Assert.Equal(LocaleUtils.Get("Error_NET_Unspecified"), Device.Find("InAppPurchaseError/Message").GetComponent<Text>().text);
			// Guards the check above: a lookup that returned its key would make both sides equal
			// without a translation.
			Assert.NotEqual("Error_NET_Unspecified", LocaleUtils.Get("Error_NET_Unspecified"));
			Assert.Equal(coins, Svc<SvcPlayerInventory>.Instance.coinsCount);
			Assert.Null(Device.Click("InAppPurchaseError/ValidSingle"));
		}

		[Fact]
		public void PaidPurchaseGrantsThePackThroughTheServerAndShowsThePostPurchasePopup()
		{
			OpenShop();
			int coins = Svc<SvcPlayerInventory>.Instance.coinsCount;
			Billing.PayNextPurchase();

			Assert.Null(Device.Click("Shop/Available/Content/ShopEntry/Buy"));
			// The popup and the credit are awaited together, since either may come first.
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup(PopupPostPurchase.KEY) && Svc<SvcPlayerInventory>.Instance.coinsCount == coins + 500 && !Device.Busy(), 10));

			Assert.Equal("500 coins", Device.Find(PopupPostPurchase.KEY + "/Amount").GetComponent<Text>().text);
			Assert.Null(Device.Click(PopupPostPurchase.KEY + "/Ok"));
		}

		[Fact]
		public void PaidRubiesAreConvertedIntoCoinsBackOnHome()
		{
			OpenShop();
			Billing.PayNextPurchase();
			// Buys by product id without tapping a row.
			Device.Find("Shop").GetComponent<InAppController>().purchaseItem("rubies_10");
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup(PopupPostPurchase.KEY) && Svc<SvcPlayerInventory>.Instance.rubyCount == 10 && !Device.Busy(), 10));
			Assert.Null(Device.Click(PopupPostPurchase.KEY + "/Ok"));
			// Taken after the 10 rubies are credited: back on Home they become 1000 more coins and
			// the ruby count drops to 0.
			int coins = Svc<SvcPlayerInventory>.Instance.coinsCount;

			WordoxAppRoot.root.switchToLevel("Home");

			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.IsPopupOpened() && Svc<SvcPlayerInventory>.Instance.coinsCount == coins + 1000 && !Device.Busy(), 10));
			Assert.Equal(0, Svc<SvcPlayerInventory>.Instance.rubyCount);
		}

		/// <summary>A restore that returns a purchase of a product the shop did not list (it comes before the billing's own answer) still ends the restore.</summary>
		[Fact]
		public void RestoreWithAProductThatTheShopDidNotListEnds()
		{
			OpenShop();
			var purchases = com.selrilio.core.services.ServiceRepository.GetService<wordox.services.inAppPurchase.InAppPurchaseService>(true);
			// The restore has to have started before the answer below is handed in.
			Assert.True(purchases.restore());
			// The answer the phone side would send, wrapped in a SystemToUnityMessage,
			// Clos-serialized, base64-encoded and passed to onMessageFromSystem.
			var restored = new IAPRestoreResponse { success = true, items = new List<IAPPurchaseStatus> { new IAPPurchaseStatus { productId = "coins_retired", success = true, productToken = "t1" } } };
			var stream = new MemoryStream();
			new ClosContext().getSerializer().serialize(new SystemToUnityMessage { message = restored }, new BinaryWriter(stream));
			GameObject.Find(ServicesRoot.ROOT_OBJECT_NAME).SendMessage("onMessageFromSystem", System.Convert.ToBase64String(stream.ToArray()));

			// Unity's SendMessage runs the handler at once, so the pending flag can be checked
			// right after it.
			Assert.False(purchases.isPendingRestore);
			Assert.True(FrameLoop.RunUntil(() => !Device.Busy(), 5));
		}

		[Fact]
		public void NotificationsSwitchSendsThePushSettingsAndDropsItsSpinner()
		{
			WordoxAppRoot.root.switchToLevel("Settings");
			AppFixture.Settle("Settings");
			Assert.Equal(1f, Device.Find("Settings/Notifications/Switch").GetComponent<ImprovedSlider>().value);
			string url = AppFixture.FreeUrl();
			var listener = new HttpListener();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			// The accept is armed before the tap, so the app's one request is not missed.
			Task<HttpListenerContext> sent = listener.GetContextAsync();
			AppFixture.UseServer(url);

			Assert.Null(Device.Click("Settings/Notifications/Switch"));
			Assert.True(FrameLoop.RunUntil(() => sent.IsCompleted, 5));
			AppFixture.UseServer();
			NameValueCollection query = HttpUtility.ParseQueryString(sent.Result.Request.Url.Query);
			// A successful Clos answer lets the app finish the request and drop its spinner.
			Reply(sent.Result, new DefaultResponseDto { success = true });
			listener.Close();

			Assert.Equal("/rest/settings/push/android", sent.Result.Request.Url.AbsolutePath);
			// The third argument makes the comparison ignore case.
			Assert.Equal("False", query["accept"], true);
			Assert.False(string.IsNullOrEmpty(query["registrationId"]));
			Assert.True(FrameLoop.RunUntil(() => !Device.Busy(), 5)); // the spinner is gone
			Assert.Equal(0f, Device.Find("Settings/Notifications/Switch").GetComponent<ImprovedSlider>().value);
			Assert.Null(Device.Click("Settings/Notifications/Switch")); // back on
			Assert.True(FrameLoop.RunUntil(() => !Device.Busy() && Device.Find("Settings/Notifications/Switch").GetComponent<ImprovedSlider>().value == 1f, 5));
		}

		public void Dispose()
		{
			// Popups left open by a failed step are closed before the switch to Home.
			Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
			WordoxAppRoot.root.switchToLevel("Home");
			AppFixture.Settle("Home");
		}

		private static void OpenShop()
		{
			Assert.True(FrameLoop.RunUntil(() => Device.Click("Home/Inventory/Coins") == null, 5)); // once the view takes taps
			AppFixture.Settle("Shop");
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Shop/Available") != null && !Device.Busy(), 10));
		}

		/// <summary>
		/// Writes the serialized dto as the whole body; closing the response sends it.
		/// </summary>
		private static void Reply(HttpListenerContext context, object dto)
		{
			var stream = new MemoryStream();
			new ClosContext().getSerializer().serialize(dto, new BinaryWriter(stream));
			context.Response.OutputStream.Write(stream.ToArray(), 0, (int)stream.Length);
			context.Response.Close();
		}
	}
}

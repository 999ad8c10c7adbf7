// Stand-in for the phone's Java side of the system channel and its billing (not rebuilt): the commands of CommunicationServiceActivity.onMessage, answered through ServicesRoot.onMessageFromSystem.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using com.selrilio.clos;
using unity.uCommons.systemCommunication.dto;
using UnityEngine;
using wordox.model.dto;

namespace PhoneJava
{
	/// <summary>
	/// Decodes each command (a base64 UnityToSystemMessage) and answers on a later frame with a
	/// base64 SystemToUnityMessage sent to the "__ServicesRoot__" object, as the Java side does.
	/// Billing is available and lists the products queried, each with a title and price made from
	/// its id; a purchase answers failed (the user cancelled) unless PayNextPurchase was called:
	/// then the purchase is validated with the game server (the URL the store was initialised with,
	/// for the player id set last) and answers as the server says. Restore finds no item; consume
	/// answers done.
	/// </summary>
	public static class Billing
	{
		private static readonly HttpClient s_http = new HttpClient();
		private static string s_validationUrl;
		private static string s_playerId;
		private static bool s_payNext;

		/// <summary>The test's own call: the next purchase is paid.</summary>
		public static void PayNextPurchase()
		{
			s_payNext = true;
		}

		internal static void OnMessage(string base64)
		{
			object command = Convert.FromBase64String(base64).deserialize<Message>().command;
			if (command is Initialize)
			{
				s_validationUrl = ((Initialize)command).gameServerUrl;
				Answer(new IAPAvailableResponse { available = true });
			}
			else if (command is QueryProducts)
			{
				List<IAPProductDescription> products = ((QueryProducts)command).products.ConvertAll(p => Describe(p.productId));
				Answer(new IAPQueryAvailableProductsResponse { products = products, success = true });
			}
			else if (command is PurchaseItem)
			{
				Purchase(((PurchaseItem)command).itemId);
			}
			else if (command is Restore)
			{
				Answer(new IAPRestoreResponse { items = new List<IAPPurchaseStatus>(), success = true });
			}
			else if (command is Consume)
			{
				Answer(new IAPConsumeProductResponse { token = ((Consume)command).productToken, success = true });
			}
			else if (command is SetPlayerId)
			{
				s_playerId = ((SetPlayerId)command).playerId;
			}
		}

		/// <summary>"coins_1500" is "1500 coins" at a price between 0.99 and 3.99 that the id's length gives.</summary>
		private static IAPProductDescription Describe(string id)
		{
			string[] words = id.Split('_');
			Array.Reverse(words);
			return new IAPProductDescription { productId = id, title = string.Join(" ", words), description = string.Join(" ", words), localizedPrice = (id.Length % 4) + ".99 €", productType = "inapp" };
		}

		private static void Purchase(string productId)
		{
			if (!s_payNext)
			{
				Answer(Status(productId, false, null, "USER_CANCELED"));
				return;
			}
			s_payNext = false;
			string token = Guid.NewGuid().ToString("N");
			string url = s_validationUrl + "?playerId=" + Uri.EscapeDataString(s_playerId ?? "") + "&productId=" + Uri.EscapeDataString(productId) + "&token=" + token;
			Task.Run(async () =>
			{
				bool validated;
				try
				{
					validated = (await s_http.GetByteArrayAsync(url)).deserialize<DefaultResponseDto>().success;
				}
				catch (Exception)
				{
					validated = false;
				}
				Answer(Status(productId, validated, token, validated ? null : "VALIDATION_FAILED"));
			});
		}

		private static IAPPurchaseItemResponse Status(string productId, bool success, string token, string errorType)
		{
			IAPPurchaseStatus status = new IAPPurchaseStatus { productId = productId, success = success, productToken = token, errorType = errorType, error = errorType };
			return new IAPPurchaseItemResponse { items = new List<IAPPurchaseStatus> { status } };
		}

		private static void Answer(SystemResponse response)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			new ClosContext().getSerializer().serialize(new SystemToUnityMessage { message = response }, writer);
			writer.Flush();
			string base64 = Convert.ToBase64String(stream.ToArray());
			FrameLoop.Post(() => GameObject.Find(ServicesRoot.ROOT_OBJECT_NAME).SendMessage("onMessageFromSystem", base64));
		}

		// The Java side's own classes of the commands (UnityToSystemMessage and the commands it carries, in its order).
		[ClosRootElement(1599406088)]
		private class Message
		{
			[ClosElement(1)]
			[ClosPossibleTypes(typeof(Initialize), typeof(PurchaseItem), typeof(Consume), typeof(QueryProducts), typeof(Restore), typeof(SetPlayerId), typeof(ApplicationReady), typeof(Log))]
			public object command;
		}

		private class Product
		{
			[ClosElement(1)]
			public string productId;
		}

		private class Initialize
		{
			[ClosElement(1)]
			public string gameServerUrl;
		}

		private class PurchaseItem
		{
			[ClosElement(1)]
			public string itemId;
		}

		private class Consume
		{
			[ClosElement(1)]
			public string productToken;
		}

		private class QueryProducts
		{
			[ClosElement(1)]
			[ClosPossibleTypes(typeof(Product))]
			public List<Product> products;
		}

		private class Restore
		{
		}

		private class SetPlayerId
		{
			[ClosElement(1)]
			public string playerId;
		}

		private class ApplicationReady
		{
		}

		private class Log
		{
		}
	}
}

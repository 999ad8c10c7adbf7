/*
 * Checks how Request builds and sends its HTTP calls and how it handles reply bodies. The GET URL
 * and the POST form body are read directly, the POST through an HttpListener on a free local port.
 * The reply handling is checked by feeding bodies to the private Success method through
 * reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using com.selrilio.clos;
using network;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	[Collection("App")]
	public class RequestTests
	{
		[Fact]
		public void GetUrlHasEncodedValuesAndVersionButNoNulls()
		{
			// Null values are left out, values are percent-encoded (a space becomes %20, & becomes
			// %26) and version is appended last.
			var parameters = new Dictionary<string, object> { { "playerId", 42L }, { "name", "a b&c" }, { "locale", null } };
			var req = new Request<DefaultResponseDto, ErrorResponseDto>("/game/list", parameters, null, null, null);

			Assert.Equal(ConfigManager.GAME_SERVER_URL + "/rest/game/list?playerId=42&name=a%20b%26c&version=" + ConfigManager.BUNDLE_VERSION, req.urlRequest);
		}

		[Fact]
		public void PostSendsParametersAsFormFields()
		{
			var port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
			// The free port is found by binding port 0 and releasing it, and HttpListener then
			// takes that port.
			port.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			AppFixture.UseServer(url.TrimEnd('/'));
			var parameters = new Dictionary<string, object> { { "name", "Ann B" }, { "picture", null }, { "version", "7" } };

			new Request<DefaultResponseDto, ErrorResponseDto>("/player/update/data", parameters, null, null, null).SendPost();
			// The request keeps the URL it was built with, so the default server can be restored
			// before waiting for it to arrive.
			AppFixture.UseServer();
			Task<HttpListenerContext> received = listener.GetContextAsync();
			Assert.True(received.Wait(10000));
			string body = new StreamReader(received.Result.Request.InputStream).ReadToEnd();
			received.Result.Response.Close();
			listener.Stop();

			Assert.Equal("/rest/player/update/data", received.Result.Request.Url.PathAndQuery);
			// The null picture is dropped, a space is form-encoded as '+', and the version given
			// in the parameters is sent as is.
			Assert.Equal("name=Ann+B&version=7", body);
		}

		/// <summary>
		/// Empty and unreadable bodies map to the negative codes shown, while a serialized
		/// ErrorResponseDto passes on its own code.
		/// </summary>
		[Theory]
		[InlineData(new byte[0], "-400")]
		[InlineData(new byte[] { 2, 0, 255 }, "-401")]
		[InlineData(new byte[] { 1, 0, 255 }, "-402")]
		[InlineData(null, "GA0003")]
		public void BodyThatIsNoReplyReachesTheErrorDelegate(byte[] body, string code)
		{
			if (body == null)
			{
				var stream = new MemoryStream();
				new ClosContext().getSerializer().serialize(new ErrorResponseDto { code = "GA0003" }, new BinaryWriter(stream));
				body = stream.ToArray();
			}
			string received = null;
			var req = new Request<DefaultResponseDto, ErrorResponseDto>("/player/start", new Dictionary<string, object> { { "version", "7" } },
				ok => Assert.Fail("no success expected"), err => received = err.code, null);

			// This calls the private Success method as if the server had replied with this body.
			typeof(Request<DefaultResponseDto, ErrorResponseDto>).GetMethod("Success", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(req, new object[] { body });

			Assert.Equal(code, received);
		}
	}
}

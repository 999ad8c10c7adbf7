// Stand-in for BestHTTP's HTTPResponse: status and body of a finished request.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		internal HTTPResponse(int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data;
		}

		public int StatusCode { get; private set; }

		public byte[] Data { get; private set; }

		public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }
	}
}

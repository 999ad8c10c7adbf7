/*
 * Thrown when a stream's first byte differs from the supported protocol version, e.g. "Unsupported
 * protocol version : 1. Expecting 2".
 */
using System;

namespace com.selrilio.clos
{
	public class UnsupportedProtocolVersionException : System.Exception
	{
		public UnsupportedProtocolVersionException(int dataProtocolVersion)

		    : base("Unsupported protocol version : " + dataProtocolVersion  + ". Expecting " + ClosVersionInfo.PROTOCOL_VERSION)
		{
		}
	}

}

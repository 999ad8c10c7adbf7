/*
 * Holds the protocol version byte written at the start of each serialized root; readers reject any
 * other value.
 */
namespace com.selrilio.clos
{
    public class ClosVersionInfo
    {
		public const byte PROTOCOL_VERSION = 2;
	}


}

/*
 * Writes and reads a string through writeString and readString, which the VarInt streams store as
 * a length-prefixed run of UTF-8 bytes.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CStringSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(string);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeString((string)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static string readValue(DataInput din) {
			return din.readString();
		}

		/// <summary>
		/// Reads the whole string so the input moves past both its length prefix and its bytes.
		/// </summary>
		public void skip(DataInput din) {
			readValue(din);
		}

	}

}

/*
 * Writes and reads a single byte through writeByte and readByte, and ignores the field info
 * argument.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CByteSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(byte);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeByte((byte)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static byte readValue(DataInput din) {
			return din.readByte();
		}

		/// <summary>
		/// Consumes the byte without returning it, so the input moves on to the next value.
		/// </summary>
		public void skip(DataInput din) {
			readValue(din);
		}

	}

}

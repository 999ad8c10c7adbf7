/*
 * Writes and reads a long through writeLong and readLong, and ignores the field info argument.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CLongSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(long);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeLong((long)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static long readValue(DataInput din) {
			return din.readLong();
		}

		/// <summary>
		/// With the VarInt streams the width varies from value to value, so skipping has to read
		/// the value.
		/// </summary>
		public void skip(DataInput din) {
			readValue(din);
		}

	}

}

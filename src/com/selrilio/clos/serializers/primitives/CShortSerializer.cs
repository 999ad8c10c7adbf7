/*
 * Writes and reads a short through writeShort and readShort, and the value passed in must be a
 * boxed short.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CShortSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(short);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeShort((short)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static short readValue(DataInput din) {
			return din.readShort();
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

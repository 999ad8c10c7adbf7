/*
 * Writes and reads an int through writeInt and readInt, and ignores the field info argument.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CIntSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(int);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeInt((int)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static int readValue(DataInput din) {
			return din.readInt();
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

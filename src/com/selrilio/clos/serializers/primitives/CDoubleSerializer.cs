/*
 * Writes and reads a double through writeDouble and readDouble, and the value passed in must be a
 * boxed double or the unboxing cast throws.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CDoubleSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(double);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeDouble((double)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static double readValue(DataInput din) {
			return din.readDouble();
		}

		/// <summary>
		/// Reads the value and drops it, which steps over it in the input.
		/// </summary>
		public void skip(DataInput din) {
			readValue(din);
		}

	}

}

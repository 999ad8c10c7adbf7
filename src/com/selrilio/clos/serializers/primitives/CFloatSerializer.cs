/*
 * Writes and reads a float through writeFloat and readFloat, and the value passed in must be a
 * boxed float or the unboxing cast throws.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CFloatSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(float);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeFloat((float)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static float readValue(DataInput din) {
			return din.readFloat();
		}

		/// <summary>
		/// Reads the value and drops it, which steps over it in the input.
		/// </summary>
		public void skip(DataInput din) {
			readValue(din);
		}

	}

}

/*
 * Writes a bool with DataOutput.writeBoolean and reads it back with readBoolean, and the field
 * info argument is ignored in both directions.
 */
using com.selrilio.clos.streams;
namespace com.selrilio.clos.serializers.primitives {

	using DataInput = DataInput;
	using DataOutput = DataOutput;

	public class CBooleanSerializer : CObjectSerializer {

		public static System.Type TYPE = typeof(bool);

		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value) {
			dout.writeBoolean((bool)value);
		}

		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo) {
			return readValue(din);
		}

		private static bool readValue(DataInput din) {
			return din.readBoolean();
		}

		/// <summary>
		/// Reads the value and discards it, which moves the input past one boolean.
		/// </summary>
		public void skip(DataInput din) {
			readValue(din);
		}

	}

}

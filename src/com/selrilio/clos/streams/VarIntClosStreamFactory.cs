/*
 * Wraps a BinaryReader or a BinaryWriter in the VarInt input or output stream, so both sides use
 * the same zigzag varint format.
 */
using System.IO;

namespace com.selrilio.clos.streams {
	public class VarIntClosStreamFactory : ClosStreamFactory {

		public VarIntClosStreamFactory() : base() {
		}

		public DataInput createDataInput(BinaryReader inputStream) {
			return new VarIntClosDataInputStream(inputStream);
		}

		public DataOutput createDataOutput(BinaryWriter outputStream) {
			return new VarIntClosDataOutputStream(outputStream);
		}

	}

}

/*
 * Reads values from a BinaryReader in the format that VarIntClosDataOutputStream writes. Booleans,
 * bytes, floats and doubles use the reader's fixed-size forms. Shorts, ints, longs and string
 * lengths are zigzag varints, read seven bits at a time, low group first, until a byte arrives
 * with its high bit clear.
 */
using System.IO;
using System.Text;

namespace com.selrilio.clos.streams {

	public class VarIntClosDataInputStream : DataInput {

		private BinaryReader _delegate;

		public VarIntClosDataInputStream(BinaryReader delegate_) {
			_delegate = delegate_;
		}

		public bool readBoolean() {
			return _delegate.ReadBoolean();
		}

		public byte readByte() {
			return _delegate.ReadByte();
		}

		public short readShort() {
			return (short) readVarInt32();
		}

		public int readInt() {
			return readVarInt32();
		}

		public long readLong() {
			return readVarInt64();
		}

		public float readFloat() {
			return _delegate.ReadSingle();
		}

		public double readDouble() {
			return _delegate.ReadDouble();
		}

		public string readString() {
			int len = readVarInt32();
			byte[] bytes = new byte[len];
			_delegate.Read(bytes, 0, len);
			return Encoding.UTF8.GetString(bytes);
		}

		public int readVarInt32() {
			int result = 0;
			// Starting at 255 sets the high bit, so the loop body runs at least once.
			byte raw = 255;

			for (int shift = 0; (raw & 0x80) != 0; shift += 7) {
				raw = readByte();
				result |= (raw & 0x7f) << shift;
			}

			// Undoes zigzag: a raw value of 600 gives 300, and a raw value of 3 gives 1 XOR -1,
			// which is -2.
			int temp = (int) (((uint)result) >> 1);
			int mask = -(result & 0x1);
			result = temp ^ mask;
			return result;
		}

		public long readVarInt64() {
			long result = 0;
			byte raw = 255;

			for (int shift = 0; (raw & 0x80) != 0; shift += 7) {
				raw = readByte();
				// The cast to long comes before the shift, so groups beyond bit 31 are kept.
				result |= (long) (raw & 0x7f) << shift;
			}

			long temp = (long) (((ulong)result) >> 1);
			long mask = -(result & 0x1);
			result = temp ^ mask;

			return result;
		}

	}

}

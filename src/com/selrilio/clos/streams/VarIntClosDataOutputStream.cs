/*
 * Writes values to a BinaryWriter in the format VarIntClosDataInputStream reads. Bool, byte, float
 * and double use the writer's fixed-size forms. Short, int, long and string byte lengths are
 * written as zigzag varints.
 */
using System.IO;
using System.Text;

namespace com.selrilio.clos.streams {

	public class VarIntClosDataOutputStream : DataOutput {

		private BinaryWriter m_delegate;

		public VarIntClosDataOutputStream(BinaryWriter delegate_) {
			m_delegate = delegate_;
		}

		public void writeBoolean(bool value) {
			m_delegate.Write(value);
		}

		public void writeByte(byte value) {
			m_delegate.Write(value);
		}

		public void writeShort(short value) {
			writeVarInt32(value);
		}

		public void writeInt(int value) {
			writeVarInt32(value);
		}

		public void writeLong(long value) {
			writeVarInt64(value);
		}

		public void writeFloat(float value) {
			m_delegate.Write(value);
		}

		public void writeDouble(double value) {
			m_delegate.Write(value);
		}

		public void writeString(string value) {
			// The length prefix counts UTF-8 bytes, not characters.
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			writeVarInt32(bytes.Length);
			m_delegate.Write(bytes);
		}

		public void writeVarInt32(int value) {
			// Zigzag maps small values of either sign to small unsigned ones: 0 becomes 0, -1
			// becomes 1 and 1 becomes 2, because the arithmetic shift yields all ones for
			// negatives.
			int temp = (value << 1) ^ (value >> 31);
			uint result = (uint)temp;
			// Shifting the unsigned value is a logical shift, so the loop ends. For example, 300
			// zigzags to 600 and is written as 0xD8 and then 0x04.
			for (; (result & ~0x7Fu) != 0; result >>= 7) {
				m_delegate.Write((byte) ((result & 0x7f) | 0x80));
			}
			m_delegate.Write((byte) result);
		}

		public void writeVarInt64(long value) {
			long temp = (value << 1) ^ (value >> 63);
			ulong result = (ulong)temp;
			for (; (result & ~0x7FUL) != 0; result >>= 7) {
				m_delegate.Write((byte) ((result & 0x7F) | 0x80));
			}
			m_delegate.Write((byte) result);
		}

	}

}

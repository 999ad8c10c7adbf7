/*
 * Reads signed and unsigned 16- and 32-bit integers and 32- and 64-bit floats from a byte array at
 * a given offset, in the byte order the caller asks for. Each method compares that order with
 * BitConverter.IsLittleEndian. When they agree, the bytes are read in place. Otherwise the value's
 * bytes are copied in reverse into a small temporary array and read from index 0. The methods
 * share no state.
 */
using System;

namespace ExifLib
{
	public static class ExifIO
	{
		/// <summary>
		/// Example: bytes 0x12 0x34 read with littleEndian false on a little-endian machine are
		/// reversed to 0x34 0x12 and read as 0x1234, which is 4660. Offset plus one must be inside
		/// the array or the read throws.
		/// </summary>
		public static short ReadShort(byte[] Data, int offset, bool littleEndian)
		{
			if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))
			{
				return BitConverter.ToInt16(Data, offset);
			}
			return BitConverter.ToInt16(new byte[]
			{
				Data[offset + 1],
				Data[offset + 0]
			}, 0);
		}

		public static ushort ReadUShort(byte[] Data, int offset, bool littleEndian)
		{
			if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))
			{
				return BitConverter.ToUInt16(Data, offset);
			}
			return BitConverter.ToUInt16(new byte[]
			{
				Data[offset + 1],
				Data[offset + 0]
			}, 0);
		}

		public static int ReadInt(byte[] Data, int offset, bool littleEndian)
		{
			if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))
			{
				return BitConverter.ToInt32(Data, offset);
			}
			return BitConverter.ToInt32(new byte[]
			{
				Data[offset + 3],
				Data[offset + 2],
				Data[offset + 1],
				Data[offset + 0]
			}, 0);
		}

		public static uint ReadUInt(byte[] Data, int offset, bool littleEndian)
		{
			if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))
			{
				return BitConverter.ToUInt32(Data, offset);
			}
			return BitConverter.ToUInt32(new byte[]
			{
				Data[offset + 3],
				Data[offset + 2],
				Data[offset + 1],
				Data[offset + 0]
			}, 0);
		}

		public static float ReadSingle(byte[] Data, int offset, bool littleEndian)
		{
			if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))
			{
				return BitConverter.ToSingle(Data, offset);
			}
			return BitConverter.ToSingle(new byte[]
			{
				Data[offset + 3],
				Data[offset + 2],
				Data[offset + 1],
				Data[offset + 0]
			}, 0);
		}


		/// <summary>
		/// Reversal covers all eight bytes, so offset plus seven must still be inside the array.
		/// </summary>
		public static double ReadDouble(byte[] Data, int offset, bool littleEndian)
		{
			if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))
			{
				return BitConverter.ToDouble(Data, offset);
			}
			return BitConverter.ToDouble(new byte[]
			{
				Data[offset + 7],
				Data[offset + 6],
				Data[offset + 5],
				Data[offset + 4],
				Data[offset + 3],
				Data[offset + 2],
				Data[offset + 1],
				Data[offset + 0]
			}, 0);
		}
	}
}

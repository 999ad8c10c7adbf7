/*
 * Typed writer for booleans, bytes, integers of several widths, floating-point numbers and
 * strings, through which the clos serializers emit their values.
 */
using com.selrilio.clos.streams;

using UnityEngine;

namespace com.selrilio.clos.streams
{
    public interface DataOutput
	{
		void writeBoolean(bool value);
		
		void writeByte(byte value);
		
		void writeShort(short value);
		
		void writeInt(int value);
		
		void writeLong(long value);
		
		void writeFloat(float value);
		
		void writeDouble(double value);

		void writeString(string value);
	}
}// End of namespace com.selrilio.clos.streams

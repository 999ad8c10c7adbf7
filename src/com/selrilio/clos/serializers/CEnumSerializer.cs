/*
 * Writes an enum as one byte: its position in Enum.GetValues for the value's type. On reading, the
 * same position is looked up in the field's declared enum type.
 */
using System;
using com.selrilio.clos.streams;

namespace com.selrilio.clos.serializers
{
	class CEnumSerializer : CObjectSerializer
	{
		public CEnumSerializer()
		{

		}
        public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value)
        {
            // The position depends on member order, not on the numeric value, so reordering
            // members changes what old data decodes to.
            System.Array enumVals = System.Enum.GetValues(value.GetType());
            for (int i = 0; i < enumVals.Length; i++)
            {
                object enumVal = enumVals.GetValue(i);
                if (enumVal.Equals(value))
                {
                    dout.writeByte((byte)i);
                    return;
                }
            }

            // Reached only when the value matches no declared member, for example a cast number or
            // combined flags.
            throw new Exception();
        }

        public object unserialize(DataInput din, ClosFieldInfo closFieldInfo)
        {
            byte index = din.readByte();
            Type fieldClass = closFieldInfo.getFieldType();

            System.Array enumVals = System.Enum.GetValues(fieldClass);
            object value = enumVals.GetValue(index);

            return value;
        }

        public void skip(DataInput din)
        {
            din.readByte();
        }
	}

}

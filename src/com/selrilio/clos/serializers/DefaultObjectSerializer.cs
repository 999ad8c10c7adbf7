/*
 * Writes a nested object as a type index byte followed by its fields, through the injected
 * sub-object serializer. Reading uses the injected sub-object deserializer. Both setters must be
 * called before use. The index picks an entry of the field's possible-types list, or means the
 * declared type itself when no list is given.
 */
using System;
using com.selrilio.clos.streams;

namespace com.selrilio.clos.serializers
{
	public class DefaultObjectSerializer : CObjectSerializer
	{
		private SubObjectSerializer _valueSerializer;
		
		private SubObjectDeserializer _valueDeserializer;
		
		
		public DefaultObjectSerializer()
		{
		
		}
		
		public void setValueSerializer(SubObjectSerializer serializer)
		{
			_valueSerializer = serializer;
		}
		
		public void setValueDeserializer(SubObjectDeserializer deserializer)
		{
			_valueDeserializer = deserializer;
		}
		
		
		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value)
		{
			Type[] possibleTypes = closFieldInfo.getClosPossibleTypes();

            int typeIndex;

            if (possibleTypes == null)
            {
                Type fieldType = closFieldInfo.getFieldType();
                // Requires the exact declared type; a subclass needs a possible-types list.
                if ((object)value.GetType() != fieldType)
                {
                    throw new Exception("no type defined for field " + closFieldInfo.getFieldName());
                }
                typeIndex = -1;
            }
            else
            {
                typeIndex = findPossibleTypeIndex(possibleTypes, value.GetType());
                if (typeIndex == -1)
                    throw new Exception("Instance type not compatible with declared types : " + closFieldInfo.getFieldName());
            }
            
            // The -1 index becomes byte 255, which unserialize maps back to the declared field
            // type.
            dout.writeByte((byte)typeIndex);
			_valueSerializer.serialize(value, dout);
		}

		private int findPossibleTypeIndex(Type[] possibleTypes, Type valueType)
		{
			int pos = -1;
			for (int i = 0; i < possibleTypes.Length; i++)
			{
				// Matches types exactly, so a subclass of a listed type is not found.
				if ((object)possibleTypes[i] == valueType)
				{
					pos = i;
					break;
				}
			}
			return pos;
		}

        public object unserialize(DataInput din, ClosFieldInfo closFieldInfo)
        {
            int typeIndex = din.readByte();

            Type fieldType;
            if (typeIndex == 255)
            {
                fieldType = closFieldInfo.getFieldType();
            }
            else
            {
                Type[] possibleTypes = closFieldInfo.getClosPossibleTypes();
                // An index beyond the reader's list is type data this reader does not know; the
                // value is consumed and the field set to null.
                if (possibleTypes.Length <= typeIndex)
                {
                    skipValue(din);
                    return null;
                }
                fieldType = possibleTypes[typeIndex];
            }

            object value = _valueDeserializer.deserialize(din, fieldType);
            return value;
        }

        public void skip(DataInput dataInput)
        {
            dataInput.readByte();
            skipValue(dataInput);
        }

        /// <summary>
        /// Deserializing as object creates a plain object and skips every field record up to the
        /// 255 marker, consuming the nested value.
        /// </summary>
        private void skipValue(DataInput dataInput)
        {
            _valueDeserializer.deserialize(dataInput, typeof(object));
        }
	}
}

/*
 * Writes a collection as an int count followed by each element through the element serializer.
 * Every element is passed the list field's own field info. The element types therefore come from
 * the list field's possible-types attribute, which is required for writing. Reading builds the
 * field's declared type with a parameterless constructor and fills it through its Add method.
 */
using System;
using System.Collections;
using com.selrilio.clos.streams;

namespace com.selrilio.clos.serializers
{
	class CListSerializer : CObjectSerializer
	{
		private CObjectSerializer _objectSerializer;
		private DefaultCloDeserializer _deserializer;
		
		public CListSerializer(CObjectSerializer objectSerializer)
		{
			_objectSerializer = objectSerializer;
		}
		
		public void setDeserializer(DefaultCloDeserializer deserializer)
		{
			_deserializer = deserializer;
		}
		
		public DefaultCloDeserializer getDeserializer()
		{
			return _deserializer;
		}
		
		public void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value)
		{
            ICollection collection = (ICollection)value;
            dout.writeInt(collection.Count);
			Type[] possibleTypes = closFieldInfo.getClosPossibleTypes();
			if (possibleTypes == null)
			{
				throw new System.Exception("no type defined for list " +closFieldInfo.getFieldName());
			}
			foreach (object o in collection)
			{
				_objectSerializer.serialize(closFieldInfo, dout, o);
			}
		}
		
		public object unserialize(DataInput din, ClosFieldInfo closFieldInfo)
		{
			int listSize = din.readInt();
			
			Type listClass = closFieldInfo.getFieldType();
			// Builds the declared field type, so the field must have a concrete collection type
			// with a public parameterless constructor and an Add method.
			object list = listClass.GetConstructor(new Type[0]).Invoke(new object[0]);
			var addMethod = list.GetType().GetMethod("Add");
			for (int i = 0; i < listSize; i++)
			{
				object element = _objectSerializer.unserialize(din, closFieldInfo);
				addMethod.Invoke(list, new[]{element});
			}
			return list;
		}
		
		/// <summary>
		/// Skipping still walks every element, because the element sizes are not recorded.
		/// </summary>
		public void skip(DataInput din)
		{
			int listSize = din.readInt();
			for (int i = 0; i < listSize; i++)
			{
				_objectSerializer.skip(din);
			}
		}
	}

}

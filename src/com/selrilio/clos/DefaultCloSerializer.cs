/*
 * Writes objects in the format DefaultCloDeserializer reads. The root entry point writes the
 * protocol version and the class's root id. The field pass writes each non-null public field that
 * has an element id, then a 255 byte as the end marker. For each field value, the repository picks
 * a serializer by the value's runtime type and writes that serializer's id before its payload.
 * Serializers for nested objects call back into the field pass.
 */
using System;
using System.IO;
using System.Reflection;
using com.selrilio.clos.serializers;
using com.selrilio.clos.streams;
using com.selrilio.core.io;
using com.selrilio.clos_cs;

namespace com.selrilio.clos
{
	public class DefaultCloSerializer : CloSerializer, SubObjectSerializer, Serializer
	{
		private SerializerRepository _serializerRepository; private ClosStreamFactory _streamFactory;


		public DefaultCloSerializer(SerializerRepository serializerRepository, ClosStreamFactory streamFactory)
		{
			_serializerRepository = serializerRepository;
			_streamFactory = streamFactory;
		}

        public void serialize(object value, BinaryWriter dout)
        {
            ClosRootElementAttribute annotation = ClosUtils.getClassAnnotation<ClosRootElementAttribute>(value.GetType());

            if ((object)annotation == null)
                throw new Exception("Object is not a ClosRootElement");

            DataOutput dataOuput = _streamFactory.createDataOutput(dout);
            dataOuput.writeByte(ClosVersionInfo.PROTOCOL_VERSION);
            dataOuput.writeInt(annotation.id);
            serialize(value, dataOuput);
        }

        public virtual void serialize(object value, DataOutput ddout)
        {
            Type valueClass = value.GetType();
            // Field ids are written as single bytes, so they must fit in 0–254 to stay distinct
            // from the 255 end marker.
            FieldInfo[] declaredFields = valueClass.GetFields();
            foreach (FieldInfo field in declaredFields)
            {
                ClosElementAttribute annotation = ClosUtils.getAnnotation<ClosElementAttribute>(field);
                if ((object)annotation != null)
                    writeField(ddout, value, new DefaultClosFieldInfo(value, field), annotation);
            }

            ddout.writeByte((byte)255);
        }
		
		public virtual void writeField(DataOutput dout, object parent, ClosFieldInfo fieldInfo, ClosElementAttribute annotation)
		{
			object fieldValue = fieldInfo.getFieldValue(parent);
			// A null field is written as nothing at all, so on reading it keeps whatever the
			// constructor set.
			if (fieldValue != null)
			{
				dout.writeByte((byte)annotation.id);
				serializeField(dout, fieldInfo, fieldValue);
			}
		}
		
		private void serializeField(DataOutput dout, ClosFieldInfo closFieldInfo, object fieldValue)
		{
			System.Type serializerClass = fieldValue.GetType();
			// Chosen by the value's runtime type, not the field's declared type; the reader finds
			// the same serializer through the id byte.
			CObjectSerializer serializer = _serializerRepository.getSerializerFor(serializerClass);
			int serializerId = _serializerRepository.getId(serializer);
			dout.writeByte((byte)serializerId);
			serializer.serialize(closFieldInfo, dout, fieldValue);
		}


	}
}

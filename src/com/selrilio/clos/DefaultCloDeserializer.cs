/*
 * Reads object graphs written by DefaultCloSerializer. A root stream starts with the protocol
 * version byte and the class's root id. Then come field records: an element id byte, a serializer
 * id byte and that serializer's payload. A 255 byte ends the records. Each record's serializer
 * comes from the shared repository. Nested objects come back through deserialize(DataInput, Type),
 * which lets unknown fields be skipped rather than failing.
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
	public class DefaultCloDeserializer : CloDeserializer, SubObjectDeserializer, Deserializer
	{
		private SerializerRepository _serializerRepository; private ClosStreamFactory _streamFactory;


		public DefaultCloDeserializer(SerializerRepository serializerRepository, ClosStreamFactory streamFactory)
		{
			_serializerRepository = serializerRepository;
			_streamFactory = streamFactory;
		}


		public T deserialize<T>(BinaryReader din) 
		{
			return (T)deserialize(din, typeof(T));
		}
        /// <summary>
        /// Rejects a stream whose version or root id does not match the requested type before any
        /// fields are read.
        /// </summary>
        public object deserialize(BinaryReader din, Type type)
        {
            DataInput dataInput = _streamFactory.createDataInput(din);
            byte protocolVersion = dataInput.readByte();
            if (protocolVersion != ClosVersionInfo.PROTOCOL_VERSION)
                throw new UnsupportedProtocolVersionException(protocolVersion);

            ClosRootElementAttribute annotation = ClosUtils.getClassAnnotation<ClosRootElementAttribute>(type);
            if ((object)annotation == null)
                throw new Exception(type + " is not a ClosRootElement");

            int rootTypeId = dataInput.readInt();
            if (rootTypeId != annotation.id)
                throw new Exception(type + " is not serialized type");

            return deserialize(dataInput, type);
        }

        /// <summary>
        /// Needs a public parameterless constructor and sets only public fields. Fields missing
        /// from the stream keep their constructor values, as the writer omits null fields. Example:
        /// bytes 3, s, …, 255 set the field with element id 3 using serializer s, then stop.
        /// </summary>
        public object deserialize(DataInput din, Type type)
        {
            FieldInfo[] declaredFields = type.GetFields();
            object result = type.GetConstructor(new Type[0]).Invoke(new object[0]);

            for (byte fieldId = din.readByte(); fieldId != (byte)255; fieldId = din.readByte())
            {
                bool fieldFound = false;

                foreach (FieldInfo field in declaredFields)
                {
                    ClosElementAttribute annotation = ClosUtils.getAnnotation<ClosElementAttribute>(field);
                    if (annotation != null && annotation.id == fieldId)
                    {
                        readField(din, new DefaultClosFieldInfo(result, field));
                        fieldFound = true;
                        break;
                    }
                }

                // An id with no matching field is still consumed through its serializer's skip, so
                // the following records stay aligned.
                if (!fieldFound)
                    skipField(din);
            }

            return result;
        }

		public virtual void readField(DataInput din, ClosFieldInfo closFieldInfo)
		{
			byte serializerId = din.readByte();
			CObjectSerializer serializer = _serializerRepository.getSerializerById(serializerId);
			object value = serializer.unserialize(din, closFieldInfo);
			closFieldInfo.setValue(value);
		}

		/// <summary>
		/// Reads the serializer id byte itself, since the record's payload format depends on it.
		/// </summary>
		public virtual void skipField(DataInput din)
		{
			byte serializerId = din.readByte();
			CObjectSerializer serializer = _serializerRepository.getSerializerById(serializerId);
			serializer.skip(din);
		}
	}
}

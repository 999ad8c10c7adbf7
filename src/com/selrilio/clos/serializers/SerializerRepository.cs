/*
 * Maps value types to serializers and ties each serializer to a one-byte id in both directions. A
 * writer looks up a serializer by the value's Type and records its id, and a reader turns that id
 * back into the same serializer. Ids 0 to 7 belong to the primitive and string serializers, which
 * are also registered by Type. The list, enum and default object serializers are bound by id only
 * and are reached through the branches of getSerializerFor. setSerializer and setDerializer hand
 * the outer serializer and deserializer to the shared object serializer, which the list serializer
 * also wraps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.selrilio.clos.serializers.primitives;

namespace com.selrilio.clos.serializers {

	public class SerializerRepository {
		private const	byte	ENUM_TYPE =			(byte)253;
		private const	byte	LIST_TYPE =			(byte)254;
		private const	byte	OBJECT_TYPE =		(byte)255;

		private Dictionary<Type, CObjectSerializer> _serializerByType;
		private Dictionary<byte, CObjectSerializer> _serializerById;
		private Dictionary<CObjectSerializer, byte> _idBySerializer;
		private DefaultObjectSerializer _objectSerializer;
		private CObjectSerializer _enumSerializer = new CEnumSerializer();
		private CListSerializer _listSerializer;

		public SerializerRepository() {
			_serializerByType		= new Dictionary<Type, CObjectSerializer>();
			_serializerById			= new Dictionary<byte, CObjectSerializer>();
			_idBySerializer			= new Dictionary<CObjectSerializer, byte>();

			addSerializer(CBooleanSerializer.TYPE ,	new CBooleanSerializer() ,		(byte)0);
			addSerializer(CFloatSerializer.TYPE ,	new CFloatSerializer() ,		(byte)1);
			addSerializer(CDoubleSerializer.TYPE ,	new CDoubleSerializer() ,		(byte)2);
			addSerializer(CByteSerializer.TYPE ,	new CByteSerializer(),			(byte)3);
			addSerializer(CShortSerializer.TYPE ,	new CShortSerializer() ,		(byte)4);
			addSerializer(CIntSerializer.TYPE ,		new CIntSerializer() ,			(byte)5);
			addSerializer(CLongSerializer.TYPE ,	new CLongSerializer() ,			(byte)6);
			addSerializer(CStringSerializer.TYPE ,	new CStringSerializer() ,		(byte)7);

			_objectSerializer = new DefaultObjectSerializer();

			_listSerializer = new CListSerializer(_objectSerializer);

			// These three have no Type entry, so only the collection, enum and fallback rules in
			// getSerializerFor return them.
			bindWithId(_objectSerializer ,	OBJECT_TYPE);
			bindWithId(_enumSerializer ,		ENUM_TYPE );
			bindWithId(_listSerializer ,	LIST_TYPE);
		}

		private void addSerializer(Type type, CObjectSerializer objectSerializer, byte id) {
			_serializerByType.Add(type ,		objectSerializer);
			bindWithId(objectSerializer ,	id);
		}

		/// <summary>
		/// Dictionary.Add throws on a repeated id or serializer, so each id stays tied to exactly
		/// one serializer.
		/// </summary>
		private void bindWithId (CObjectSerializer objectSerializer, byte id) {
			_serializerById.Add(id ,				objectSerializer);
			_idBySerializer.Add(objectSerializer ,	id);
		}

		public void setSerializer(DefaultCloSerializer serializer) {
			_objectSerializer.setValueSerializer(serializer);
		}

		public void setDerializer(DefaultCloDeserializer deserializer) {
			_objectSerializer.setValueDeserializer(deserializer);
			_listSerializer.setDeserializer(deserializer);
        }

		public virtual CObjectSerializer getSerializerFor(Type type) {
			// The collection test comes first, so any ICollection, arrays included, gets the list
			// serializer, while string is not an ICollection and still reaches the string
			// serializer by type.
			if (typeof(ICollection).IsAssignableFrom(type)) {
				return _listSerializer;
			} else if (type.IsEnum) {
				return _enumSerializer;
			}

			CObjectSerializer objectSerializer = null;
			_serializerByType.TryGetValue(type, out objectSerializer);

			return objectSerializer == null ? _objectSerializer : objectSerializer;
		}

		/// <summary>
		/// Throws KeyNotFoundException for a serializer that was never bound.
		/// </summary>
		public virtual int getId(CObjectSerializer serializer) {
			return _idBySerializer[serializer];
		}

		public virtual CObjectSerializer getSerializerById(byte type) {
			return _serializerById[type];
		}

	}

}

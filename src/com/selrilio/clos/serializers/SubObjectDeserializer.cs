/*
 * Reads a nested object of a Type given at runtime from a DataInput stream.
 */
using System;

using com.selrilio.clos.serializers;
using com.selrilio.clos.streams;

using UnityEngine;

namespace com.selrilio.clos.serializers
{
    public interface SubObjectDeserializer
	{
        object deserialize(DataInput din, Type type);
	}
}// End of namespace com.selrilio.clos.serializers

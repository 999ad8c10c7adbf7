/*
 * Writes a nested object to a DataOutput stream, with no field metadata involved.
 */
using com.selrilio.clos.serializers;
using com.selrilio.clos.streams;

using UnityEngine;

namespace com.selrilio.clos.serializers
{
    public interface SubObjectSerializer
	{
        void serialize(object obj, DataOutput dout);
	}
}// End of namespace com.selrilio.clos.serializers

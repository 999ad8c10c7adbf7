/*
 * Handles one field value in the clos streams: serialize writes it, unserialize reads it back, and
 * skip passes over it, each guided by the field's ClosFieldInfo.
 */
using com.selrilio.clos.serializers;
using com.selrilio.clos.streams;

using UnityEngine;

namespace com.selrilio.clos.serializers
{
    public interface CObjectSerializer
	{
        void serialize(ClosFieldInfo closFieldInfo, DataOutput dout, object value);
        object unserialize(DataInput din, ClosFieldInfo closFieldInfo);
        void skip(DataInput din);
	}
}// End of namespace com.selrilio.clos.serializers

/*
 * A Deserializer that can also read an object of a Type given at runtime.
 */
using System;
using System.IO;

using com.selrilio.core.io;

namespace com.selrilio.clos
{
    public interface CloDeserializer : Deserializer
	{
		object deserialize(BinaryReader din, Type type);
	}
}// End of namespace com.selrilio.clos

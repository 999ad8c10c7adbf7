/*
 * Wraps .NET binary readers and writers in the DataInput and DataOutput abstractions that the clos
 * serializers use.
 */
using com.selrilio.clos.streams;

using UnityEngine;
using System.IO;

namespace com.selrilio.clos.streams
{
    public interface ClosStreamFactory
	{
		DataInput createDataInput(BinaryReader inputStream);
		
		DataOutput createDataOutput(BinaryWriter outputStream);
	}
}// End of namespace com.selrilio.clos.streams

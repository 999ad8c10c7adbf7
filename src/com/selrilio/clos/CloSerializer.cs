using com.selrilio.core.io;

namespace com.selrilio.clos
{
    /// <summary>
    /// Writes a ClosRootElement: protocol version, root id, then its fields.
    /// </summary>
    public interface CloSerializer : Serializer
	{
	}
}// End of namespace com.selrilio.clos

/*
 * Marker interface for objects that ServiceRepository can register and look up.
 */
namespace com.selrilio.core.services
{
	public interface Service
	{
	}
}

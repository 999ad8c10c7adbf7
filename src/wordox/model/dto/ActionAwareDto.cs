using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// A reply that carries server-sent actions in its actions list.
    /// </summary>
    public interface ActionAwareDto : ClosObfuscationHelper
    {
    }
}

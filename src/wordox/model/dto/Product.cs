using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// One entry of a products pack: consumable or not.
    /// </summary>
    public interface Product : ClosObfuscationHelper
    {
    }
}

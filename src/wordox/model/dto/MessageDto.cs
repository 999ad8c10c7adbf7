using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// A message of a player's inbox (e.g. a gift).
    /// </summary>
    public interface MessageDto : ClosObfuscationHelper
    {
    }
}

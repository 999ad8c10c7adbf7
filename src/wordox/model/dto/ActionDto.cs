using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// An action the server asks the client to run (e.g. a Facebook notification).
    /// </summary>
    public interface ActionDto : ClosObfuscationHelper
    {
    }
}

using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// An action to run after a play.
    /// </summary>
    public interface PostPlayAction : ClosObfuscationHelper
    {
    }
}

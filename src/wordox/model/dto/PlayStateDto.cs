using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// What the active player may do: play, or use a joker / skip.
    /// </summary>
    public interface PlayStateDto : ClosObfuscationHelper
    {
    }
}

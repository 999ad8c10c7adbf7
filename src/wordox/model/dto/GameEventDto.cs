using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// One event of a move, listed in DeltaGameState.events.
    /// </summary>
    public interface GameEventDto : ClosObfuscationHelper
    {
    }
}

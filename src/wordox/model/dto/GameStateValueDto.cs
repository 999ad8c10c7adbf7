using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// The concrete state held by GameStateDto.value.
    /// </summary>
    public interface GameStateValueDto : ClosObfuscationHelper
    {
    }
}

using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// Extra data of an ErrorResponseDto.
    /// </summary>
    public interface IErrorDataDto : ClosObfuscationHelper
    {
    }
}

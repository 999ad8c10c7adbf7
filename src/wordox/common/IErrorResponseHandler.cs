/*
 * Receives an ErrorResponseDto for handling.
 */
using wordox.model.dto;

namespace wordox.common
{
	public interface IErrorResponseHandler
	{
		void handleError (ErrorResponseDto errRespDto);
	}
}

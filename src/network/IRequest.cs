using UnityEngine;

using com.selrilio.clos;
using wordox.model.dto;

namespace network
{
    public delegate void OnSuccess<T>(T response) where T: ClosObfuscationHelper;
	public delegate void OnNetworkError(IRequest req, int errResponse, string message);
	public delegate void OnServiceError<E>(E errResponse) where E: ErrorResponseDto;

	/**
	 * request interface
	 */
	public interface IRequest
	{
		string service { get; }
		string urlRequest { get; }
		string urlPostRequest { get; }
		int duration { get; }

		/// <summary>
		/// The three optional flags control whether and how quickly a spinner is shown and hidden.
		/// </summary>
		void Send(bool showSpinner = false, bool hideSpinnerImmediatly = false, bool showSpinnerImmediatly = false);
		void Cancel();
		void Retry();
	}
}

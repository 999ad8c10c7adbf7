using UnityEngine;

#region Status
namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// A result that has a global <code>Status</code> value.
	/// </summary>
	/// <remarks>
	/// A result that has a global <code>Status</code> value.
	/// Instances of this class will be returned by a PendingResult&lt;R&gt;
	/// where R is a subclass of Result
	/// </remarks>
	/// <since>1.0</since>
	/// <seealso cref="Com.Google.Android.Gms.Common.Api.Status">Status</seealso>
	public interface Result
	{
		/// <summary>
		/// Get the Status object for this Result.
		/// </summary>
		/// <remarks>
		/// Get the Status object for this Result. The Status object is a high-level error object that
		/// indicates whether the operation was successful and its general cause, if not.
		/// </remarks>
		/// <returns>A Status object for this Result.</returns>
		/// <since>1.0</since>
		Status getStatus();
	}
}
#endregion

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>Used to receive the Result when it is ready.</summary>
	/// <remarks>Used to receive the Result when it is ready. Your implementation of onResult should be able to handle the Result you are expecting.
	/// 
	/// All ResultCallback implementations must have a public nullary constructor. An instance of the ResultCallback class will be persisted in certain situations.
	/// </remarks>
	/// <seealso cref="Com.Google.Android.Gms.Common.Api.PendingResult{R}.setResultCallback(Com.Google.Android.Gms.Common.Api.ResultCallback{R})">Com.Google.Android.Gms.Common.Api.PendingResult&lt;R&gt;.setResultCallback(Com.Google.Android.Gms.Common.Api.ResultCallback&lt;R&gt;)
	/// 	</seealso>
	public interface ResultCallback<R> where R:Result
	{
		/// <summary>
		/// Called with the concrete result type R. Since R must implement Result, getStatus is
		/// always available to the handler, which can check it before reading other data.
		/// </summary>
		void onResult(R arg_Result_1);
	}
}

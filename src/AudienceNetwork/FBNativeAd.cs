using System;
using AndroidExtern=AudienceNetwork.AndroidFBNativeAdBridge;
using IosExtern=AudienceNetwork.IosFBNativeAdBridge;

namespace AudienceNetwork
{
	/// <summary>
	/// Delegate to call when an ad has been loaded succesfully.
	/// </summary>
	public delegate void FBNativeAdBridgeCallback();


	/// <summary>
	/// Delegate type for the FBNativeAd error callback.
	/// </summary>
	public delegate void FBNativeAdBridgeErrorCallback(string error);


	/// <summary>
	/// Delegate type for the native FBNativeAd callback, bound to a unique ad id.
	/// </summary>
	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);


	/// <summary>
	/// Delegate type for the native FBNativeAd error callback, bound to a unique ad id.
	/// </summary>
	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);


	/// <summary>
	/// Delegate to call when the validation for the Handler has finished
	/// </summary>
	public delegate void FBNativeAdHandlerValidationCallback(bool success);
}

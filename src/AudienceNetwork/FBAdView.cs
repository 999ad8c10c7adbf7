using System;
using AndroidExtern=AudienceNetwork.AndroidFBAdViewBridge;
using IosExtern=AudienceNetwork.IosFBAdViewBridge;

namespace AudienceNetwork
{
	/// <summary>
	/// Size of AdView ad unit.
	/// </summary>
	public enum AdSize
	{
		/// <summary>
		/// Values follow declaration order: BANNER_HEIGHT_50 is 0, BANNER_HEIGHT_90 is 1,
		/// RECTANGLE_HEIGHT_250 is 2. Appending new sizes keeps stored values valid; inserting
		/// shifts them.
		/// </summary>
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250
	}


	/// <summary>
	/// Delegate type for the FBAdView registration callback. This callback is triggered after the app
	/// has submitted its placement ID.
	/// </summary>
	public delegate void FBAdViewBridgeCallback();


	/// <summary>
	/// Delegate type for the FBAdView error callback.
	/// </summary>
	public delegate void FBAdViewBridgeErrorCallback(string error);


	/// <summary>
	/// Delegate type for the native FBAdView callback, bound to a unique ad id.
	/// </summary>
	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);


	/// <summary>
	/// Delegate type for the native FBAdView error callback, bound to a unique ad id.
	/// </summary>
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
}

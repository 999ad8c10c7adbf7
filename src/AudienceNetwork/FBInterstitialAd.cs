using System;
using AndroidExtern=AudienceNetwork.AndroidFBInterstitialAdBridge;
using IosExtern=AudienceNetwork.IosFBInterstitialAdBridge;

namespace AudienceNetwork
{
	/// <summary>
	/// Delegate type for the FBInterstitialAd registration callback. This callback is triggered after the app
	/// has submitted its placement ID.
	/// </summary>
	public delegate void FBInterstitialAdBridgeCallback();


	/// <summary>
	/// Delegate type for the FBInterstitialAd error callback.
	/// </summary>
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);


	/// <summary>
	/// Delegate type for the native FBInterstitialAd callback, bound to a unique ad id.
	/// </summary>
	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);


	/// <summary>
	/// Delegate type for the native FBInterstitialAd error callback, bound to a unique ad id.
	/// </summary>
	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
}

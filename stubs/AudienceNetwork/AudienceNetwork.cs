// Stand-in for the rest of Facebook's Audience Network SDK (not rebuilt): no ad is ever available, every load fails.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
	// Platform bridges that src/AudienceNetwork names; there is no native side here.
	internal class AndroidFBAdSettingsBridge { }
	internal class IosFBAdSettingsBridge { }
	internal class AndroidFBAdViewBridge { }
	internal class IosFBAdViewBridge { }
	internal class AndroidFBInterstitialAdBridge { }
	internal class IosFBInterstitialAdBridge { }
	internal class AndroidFBNativeAdBridge { }
	internal class IosFBNativeAdBridge { }

	public static class AdSettings
	{
		public static void AddTestDevice(string deviceID) { }
	}

	public class NativeAd : IDisposable
	{
		public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
		public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
		public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
		public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }

		public string Title { get; private set; }
		public string Body { get; private set; }
		public string CallToAction { get; private set; }
		public string CoverImageURL { get; private set; }
		public string IconImageURL { get; private set; }

		public NativeAd(string placementId) { }

		public static TextureFormat imageFormat() { return TextureFormat.RGBA32; }

		public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons) { }

		public void LoadAd()
		{
			if (NativeAdDidFailWithError != null) NativeAdDidFailWithError("not available");
		}

		public void Dispose() { }
	}
}

/*
 * Fills a UI panel with an Audience Network native ad, or removes the panel. Start decides whether
 * to load at all. LoadAd creates the ad, registers this object and the call-to-action button for
 * impressions, and sets callbacks. On load, the callbacks fill the text fields, hide the
 * placeholder graphics and start coroutines that download the cover and icon images. The ad and
 * coroutine handles are kept in fields so OnDestroy can stop the downloads and dispose the ad.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
using wordox.model;

/*
 * Simple object to handle loading and displaying Native Ads.
 */
public class NativeAdLoader : MonoBehaviour
{
	[Header("Text:")]
	[SerializeField] private Text  _title;
	[SerializeField] private Graphic[] _titlePlaceHolder;
	[SerializeField] private Text _socialContext;
	[SerializeField] private Graphic[] _socialPlaceHolder;

	[Header("Images:")]
	[SerializeField] private RawImage _coverImage;
	[SerializeField] private RawImage _iconImage;

	[Header("Buttons:")]
	[SerializeField] private Text _callToAction;
	[SerializeField] private Button _callToActionButton;

	private NativeAd _nativeAd = null;
	private Coroutine _coverLoader = null;
	private Coroutine _iconLoader = null;

	void Start() {
        // The panel is removed when stop-ads is on, native ads are disabled, or total games do not
        // exceed the minimum. With a minimum of 3, a player at 3 games loses the panel and a
        // player at 4 loads an ad.
        if (AppContext.instance.isStopAdsEnabled	||
			!Svc<SvcConfigManager>.Instance.AdsNativeEnabled ||
			Svc<SvcPlayerStats>.Instance.nbTotalGames <= Svc<SvcConfigManager>.Instance.MinNbGamesForNativeAds)
		{
			Debug.LogFormat("Native ad destroyed. {0} {1} {2}",AppContext.instance.isStopAdsEnabled,
				!Svc<SvcConfigManager>.Instance.AdsNativeEnabled,Svc<SvcPlayerStats>.Instance.nbTotalGames <=
				Svc<SvcConfigManager>.Instance.MinNbGamesForNativeAds);
			Destroy(this.gameObject);
		}
		else
		{
			Debug.Log("Native ad loading");
			LoadAd();
		}
     }

    // Cleanup ads when we change scenes or close the app.
    void OnDestroy() {
        if (_coverLoader != null) {
            StopCoroutine(_coverLoader);
        }
        if (_iconLoader != null) {
            StopCoroutine(_iconLoader);
        }
        if (_nativeAd != null) {
            _nativeAd.Dispose();
        }
    }

    // Loads a native ad and registers its callbacks
    private void LoadAd() {
        //Add test devices here
		AdSettings.AddTestDevice("TEST_DEVICE_ID_1");
		AdSettings.AddTestDevice("TEST_DEVICE_ID_2");

        NativeAd nativeAd = new NativeAd(ConfigManager.FACEBOOK_NATIVE_ADS);
        _nativeAd = nativeAd;

        // The call-to-action button is the only clickable button passed to the ad.
        nativeAd.RegisterGameObjectForImpression(gameObject, new Button[] { _callToActionButton });

        // Set delegates to get native ad events.
        nativeAd.NativeAdDidLoad = delegate() {
            // Guard to determine whether native ad exists or not in hierarchy.
            if (this == null) return;

            Debug.Log("Native ad loaded.");

            if (_title != null) {
                string title = nativeAd.Title;
                // Titles over 25 characters are cut to their first 20 plus " ...". A 30-character
                // title becomes 24 characters, while a 25-character title is kept whole.
                if(title.Length > 25)
                {
                    title = string.Format("{0} ...",title.Substring(0,20));
                }

                _title.text = title;
				// Placeholder graphics are disabled once the real title text is set.
				foreach(Graphic g in _titlePlaceHolder)
				{
					g.enabled = false;
				}
            }

            if (_socialContext != null) {
                _socialContext.text = nativeAd.Body;
				foreach(Graphic g in _socialPlaceHolder)
				{
					g.enabled = false;
				}
            }

            if (_callToAction != null) {
                _callToAction.text = nativeAd.CallToAction;
                // The button becomes interactable only after an ad has loaded. This line needs
                // _callToActionButton assigned whenever _callToAction is.
                _callToActionButton.interactable = true;
            }

            if (_coverImage != null) {
                // The handle is kept so OnDestroy can stop the download. The coroutine clears it
                // when it finishes.
                _coverLoader = StartCoroutine(LoadCoverImage(nativeAd.CoverImageURL));
            }

            if (_iconImage != null) {
                _iconLoader = StartCoroutine(LoadIconImage(nativeAd.IconImageURL));
            }
        };

        nativeAd.NativeAdDidFailWithError = delegate(string error) {
            // Guard to determine whether native ad exists or not in hierarchy.
				if (this != null && gameObject != null) {
                	// On failure the panel is hidden and destroyed rather than left empty.
                	gameObject.SetActive(false);
					Destroy(gameObject);

                	Debug.LogFormat("Native ad failed to load with error: {0}", error);
				}
        };

        nativeAd.NativeAdWillLogImpression = delegate() {
            Debug.LogFormat("Native ad logged impression.");
            WordoxEvents.Advertising(ConfigManager.FACEBOOK_NATIVE_ADS_EVENT);
        };

        nativeAd.NativeAdDidClick = delegate() {
            Debug.LogFormat("Native ad clicked.");
        };

        try
        {
            nativeAd.LoadAd();

            Debug.LogFormat("Native ad loading...");
        }
        catch (InvalidOperationException)
        {
			// A synchronous InvalidOperationException removes the panel the same way as the
			// asynchronous failure callback.
			gameObject.SetActive(false);
			Destroy(gameObject);

            Debug.LogFormat("Native ad load failed InvalidOperationException...");
        }
    }

    // Coroutine for loading the icon image
    public IEnumerator LoadIconImage(string url) {
        // 4x4 is only a starting size, because LoadImageIntoTexture replaces the size and pixels
        // with the downloaded image.
        Texture2D texture = new Texture2D(4, 4, NativeAd.imageFormat(), false);
        WWW www = new WWW(url);

        // Yielding the WWW suspends the coroutine until the download completes.
        yield return www;

        // Guard to determine whether native ad exists or not in hierarchy.
        if (this != null) {
            www.LoadImageIntoTexture(texture);

            // Unity's bool conversion on a Texture2D is false for a destroyed object.
            if (texture) {
                _iconImage.texture = texture;
                _iconImage.color = Color.white;
            }
        }

        // Cleared even when this object is gone, so OnDestroy does not stop a finished coroutine.
        _iconLoader = null;
    }

    // Coroutine for loading the cover image
    public IEnumerator LoadCoverImage(string url) {
        Texture2D texture = new Texture2D(4, 4, NativeAd.imageFormat(), false);
        WWW www = new WWW(url);

        yield return www;

        www.LoadImageIntoTexture(texture);

        if (texture) {
            _coverImage.texture = texture;
            _coverImage.color = Color.white;
        }

        _coverLoader = null;
    }
}

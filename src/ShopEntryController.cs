/*
 * Shows one store product as a shop row: a localized quantity label, the price, a coin or joker
 * icon and an optional stop-ads duration. Everything is drawn in the product setter, and the
 * button's click event is exposed for the owner to subscribe to.
 */
using System.Globalization;
using unity.uCommons.store;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.utils;

public class ShopEntryController : MonoBehaviour
{

    [SerializeField]
    private Text _label;

    [SerializeField]
    private Text _amount;

    [SerializeField]
    private Button _button;

    [SerializeField]
    private GameObject _jokersImage;

    [SerializeField]
    private GameObject _coinsImage;

    [SerializeField, Header("Stop Ads")] private GameObject stopAdsContainer;
    [SerializeField] private Text stopAdsDuration;
    IStoreProduct _product;
    public IStoreProduct product{
        get { return _product;}
        // Assigning null stores null but leaves the row's texts and images as they were.
        set {
            _product = value;
            if(value != null)
            {
                // Language codes use underscores, so "fr_FR" becomes the culture name "fr-FR".
                var cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture(Localization.instance.currentLanguage.Replace('_', '-'));
                // With zero decimal digits, the "N" format only groups thousands. In en-US, 1500
                // is shown as "1,500".
                cultureInfo.NumberFormat.NumberDecimalDigits = 0;
                Debug.LogFormat(value.ToString());
                // Any content type other than COINS gets the jokers label.
                var type = value.productContentType == ProductContentType.COINS ? "Txt.Shop.Coins" : "Txt.Shop.Jokers";
                _label.text = value.quantity.ToString("N", cultureInfo.NumberFormat) + " " + LocaleUtils.Get(type);
                _amount.text = value.localizedPrice;
                // Each icon shows only on an exact type match, so a product of another type shows
                // neither icon.
                _jokersImage.SetActive(value.productContentType == ProductContentType.JOKERS);
                _coinsImage.SetActive(value.productContentType == ProductContentType.COINS);
                // The stop-ads container is optional. When it is present, the container is shown
                // and its text filled only for a positive duration.
                if (stopAdsContainer != null)
                {
                    if (value.stopAdsDuration > 0)
                    {
                        stopAdsDuration.text = value.stopAdsDuration.ToString("N", cultureInfo.NumberFormat);
                    }
                    stopAdsContainer.SetActive(value.stopAdsDuration > 0);
                }
            }
        }
    }

    public Button.ButtonClickedEvent onClick { get { return _button.onClick; } }
}

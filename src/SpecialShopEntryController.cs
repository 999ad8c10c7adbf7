/*
 * Fills one shop entry from a store product and keeps the product with its click callback for
 * OnBuyClick. Numbers are formatted in the current localization language. The three SetProduct
 * overloads stack: each one runs the shorter one first, then adds a custom color and then a
 * per-level icon and header.
 */
using System.Globalization;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using unity.uCommons.store;

using wordox.game.util;
using wordox.globals;


/// <summary>
/// Special shop entry controller.
/// </summary>
public class SpecialShopEntryController : MonoBehaviour
{
    [Header("Text")]
    [SerializeField]
    private Text quantityNormale;
    [SerializeField]
    private Text quantityWithOffered;
    [SerializeField]
    private Text offered;
    [SerializeField]
    private Text price;
    [SerializeField]
    private UGuiLocalize currency;
    [Header("Stop Ads")]
    [SerializeField]
    private GameObject stopAdsContainer;
    [SerializeField]
    private Text stopAdsDuration;

    [Header("Colors")]
    [SerializeField]
    private Image[] _imageToColorise;

    [SerializeField]
    private bool _useColorise;

    [SerializeField]
    private bool _useGlobalColors;

    [Header("DefaultIcon")]
    [SerializeField]
    private GameObject _jokersImage;

    [SerializeField]
    private GameObject _coinsImage;

    [Header("Icon")]
    [SerializeField]
    private bool _useDifferentIcones;

    [SerializeField]
    private Sprite[] _spritesIcones;
    [SerializeField]
    private Image _iconeToChange;

    [Header("Header")]
    [SerializeField]
    private bool _useDifferentHeader;

    [SerializeField]
    private Sprite[] _spritesHeader;
    [SerializeField]
    private Image _headerToChange;

    private IStoreProduct _product;
    private UnityAction<IStoreProduct> OnClick;

    /// <summary>
    /// to Swith between quantity and quantityWithOffered
    /// </summary>
    [SerializeField]
    private bool quantityWithOfferedContainsOffered = true;

    /// <summary>
    /// initialize the bloc according to given product
    /// </summary>
    public void SetProduct(IStoreProduct p, UnityAction<IStoreProduct> OnClick)
    {
        _product = p;
        this.OnClick = OnClick;

        // A language such as "fr_FR" becomes "fr-FR", the form CultureInfo accepts.
        string currentLanguage = (Localization.instance.currentLanguage);
        currentLanguage = currentLanguage.Replace('_', '-');
        var currentCulture = CultureInfo.CreateSpecificCulture(currentLanguage);

        // With zero decimal digits, "N" gives grouped whole numbers, for example 1500 as "1,500"
        // in en-US.
        currentCulture.NumberFormat.NumberDecimalDigits = 0;
        if (quantityNormale != null)
        {
            // Example: quantity 120 with 20 offered shows 100 here.
            quantityNormale.text = (p.quantity - p.offered).ToString("N", currentCulture.NumberFormat);
        }
        if (quantityWithOffered != null)
        {
            int val = p.quantity;
            // With the flag off, this shows 100 for the same product instead of 120.
            if (!quantityWithOfferedContainsOffered)
                val -= p.offered;
            quantityWithOffered.text = val.ToString("N", currentCulture.NumberFormat);
        }
        if (offered != null)
            offered.text = p.offered.ToString("N", currentCulture.NumberFormat);
        if (price != null)
            price.text = p.localizedPrice;
        if (stopAdsContainer != null)
        {
            // The duration text is only written when it is shown, and the container hides for zero
            // or negative durations.
            if (p.stopAdsDuration > 0)
                stopAdsDuration.text = p.stopAdsDuration.ToString("N", currentCulture.NumberFormat);
            stopAdsContainer.SetActive(p.stopAdsDuration > 0);
        }

        // Default icons are used only when no per-level icon replaces them.
        if (!_useDifferentIcones)
        {
            if (_jokersImage != null)
                _jokersImage.SetActive(_product.productContentType.Equals(ProductContentType.JOKERS));
            if (_coinsImage != null)
                _coinsImage.SetActive(_product.productContentType.Equals(ProductContentType.COINS));
        }

        if (currency != null)
        {
            // Product types other than jokers and coins keep the existing key.
            if (_product.productContentType.Equals(ProductContentType.JOKERS))
                currency.key = "Txt.Shop.Jokers";
            else if (_product.productContentType.Equals(ProductContentType.COINS))
                currency.key = "Txt.Shop.Coins";
            currency.Localize();
        }

        // Joker products get the joker color and every other type gets the coin color.
        if (_useGlobalColors)
        {
            Color current = _product.productContentType.Equals(ProductContentType.JOKERS) ? GUIColors.getJokerColor() : GUIColors.getCoinColor();
            foreach (Image color in _imageToColorise)
            {
                color.color = current;
            }
        }
    }

    public void SetProduct(IStoreProduct p, UnityAction<IStoreProduct> OnClick, Color oColor)
    {
        SetProduct(p, OnClick);

        // Runs after the global colors, so a given color overrides them when both flags are set.
        if (_useColorise)
        {
            foreach (Image color in _imageToColorise)
            {
                color.color = oColor;
            }
        }
    }
    public void SetProduct(IStoreProduct p, UnityAction<IStoreProduct> OnClick, Color oColor, int lvl)
    {
        SetProduct(p, OnClick, oColor);

        if (_useDifferentIcones)
        {
            // lvl indexes the sprite arrays directly, so it must be within their length.
            _iconeToChange.sprite = _spritesIcones[lvl];
        }

        if (_useDifferentHeader)
        {
            _headerToChange.sprite = _spritesHeader[lvl];
        }
    }
    

    /// <summary>
    /// simple action for the event click on the button
    /// </summary>
    public void OnBuyClick()
    {
        // Does nothing until SetProduct has stored a callback.
        if (OnClick != null)
        {
            OnClick(_product);
        }
    }

}

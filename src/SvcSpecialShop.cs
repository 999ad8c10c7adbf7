/*
 * Runs the flow for a player who lacks jokers or coins, keeping one flow at a time in _current
 * with its bought, cancel, plain-popup and special-popup callbacks. When the per-kind cooldown
 * saved in preferences has passed, it fetches store products, registered as in-app listener only
 * for each request, and offers special products whose id matches the kind. If the cooldown still
 * runs, the fetch fails or nothing matches, the plain popup is shown instead. After a purchase the
 * inventory is refreshed, and when that refresh ends a still-running flow calls bought and closes
 * the special popup.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using UnityEngine;
using UnityEngine.Events;
using unity.uCommons.store;
using wordox.game.util;
using wordox.services.inAppPurchase;
using wordox.globals;

public class SvcSpecialShop : Svc<SvcSpecialShop>, InAppPurchaseServiceListener
{
    /// <summary>
    /// State of the single active flow; running blocks a new flow until some callback clears it.
    /// </summary>
    private struct Command
    {
        public bool running;
        public UnityAction bought;
        public UnityAction cancel;
        public UnityAction normalPopup;
        public UnityAction<List<IStoreProduct>> specialPopup;
        public ProductContentType productContentType;
    }

    private Command _current;

    /// <summary>
    /// Preference keys holding, as DateTime ticks, the next time each special popup may be offered.
    /// </summary>
    private const string NoMoreJokerKey = "NEED_JOKER";
    private const string NoMoreJokerPopupKey = "NeedJokerPopup";

    private const string NoMoreCoinsKey = "NEED_COINS";
    private const string NoMoreCoinsPopupKey = "NeedCoinsPopup";

    private const string AB_RAND_SPECIAL_SHOP = "AB_RAND_SPECIAL_SHOP";

    private const string POPUP_KEY = "NeedMore_Confirmation";

    private InAppPurchaseService _inAppPurchaseService;

    #region inAppInterface
    /// <summary>
    /// Each listener callback unregisters first, because the listener is registered again for every
    /// fetch or purchase.
    /// </summary>
    void InAppPurchaseServiceListener.onGetProductsError(string message)
    {
        _inAppPurchaseService.unregisterServiceListener(this);
        Svc<SvcSpinner>.Instance.hideSpinner("SpecialShopInAppInit", false, true);
        if (_current.running)
        {
            _current.normalPopup();
        }
    }

    void InAppPurchaseServiceListener.onGetProductsSuccess(List<IStoreProduct> rubies, List<IStoreProduct> coins, List<IStoreProduct> jokers, List<IStoreProduct> features)
    {
        _inAppPurchaseService.unregisterServiceListener(this);
        Svc<SvcSpinner>.Instance.hideSpinner("SpecialShopInAppInit", false, true);
        if (_current.running)
        {
            // The list of the flow's kind is passed on; each popup builder then filters it by id.
            _current.specialPopup(ProductContentType.JOKERS.Equals(_current.productContentType) ? jokers : coins);
        }
    }

    void InAppPurchaseServiceListener.onPurchaseSuccess(string productId)
    {
        _inAppPurchaseService.unregisterServiceListener(this);
        // Closing the special popup and hiding the purchase spinner wait until the inventory
        // refresh reports success or failure, both handled by inventoryUpdated.
        Svc<SvcPlayerInventory>.Instance.onPlayerDataUpdated.AddListener(inventoryUpdated);
        Svc<SvcPlayerInventory>.Instance.onPlayerDataFailed.AddListener(inventoryUpdated);
        SvcPlayerInventory.Refresh();
        
    }

    void InAppPurchaseServiceListener.onPurchaseFailed(string productId, string error)
    {
        _inAppPurchaseService.unregisterServiceListener(this);
        Svc<SvcSpinner>.Instance.hideSpinner("SpecialShopPurchase", false, true);
        if (_current.running)
        {
			Debug.LogErrorFormat("error {0}, productId {1}", error, productId);
            Svc<SvcPopup>.Instance.ShowErrorMesagePopup("StoreError", LocaleUtils.Get("Txt.Popup.Title.GenericError"), LocaleUtils.Get("Error_NET_Unspecified"),() => {
                Svc<SvcPopup>.Instance.ClosePopup("StoreError", false);
            });
        }
    }

    void InAppPurchaseServiceListener.onPurchaseInProgress() { }

    void InAppPurchaseServiceListener.onRestoreSuccess() { }

    void InAppPurchaseServiceListener.onRestoreFailed() { }

    void InAppPurchaseServiceListener.onRestoreInProgress() { }
    #endregion

    #region public methods
    /// <summary>
    /// StartInAppProcess and Purchase use the service fetched here, so they need Start to have run.
    /// </summary>
    public override void Start()
    {
        _inAppPurchaseService = ServiceRepository.GetService<InAppPurchaseService>(true);
    }

    /// <summary>
    /// True when no time is stored or synced UTC now has reached the stored time; for example,
    /// after ConsumeSpecialShop with a 3600 second cooldown, special offers are skipped for the
    /// next hour.
    /// </summary>
    bool ShowSpecialPopup(string key)
    {
        string value = wordox.utils.UserPreferenceUtils.userPreferenceService.LoadValue(key);
        if (string.IsNullOrEmpty(value))
        {
            return true;
        }
        DateTime utcNow = Svc<SvcTimeSync>.Instance.UtcNow;
        // Values are ticks as written by ConsumeSpecialShop; long.Parse throws on any other text.
        DateTime nextShow = new DateTime(long.Parse(value));
        return utcNow >= nextShow;
    }

    void ConsumeSpecialShop(string key)
    {
        DateTime utcNow = Svc<SvcTimeSync>.Instance.UtcNow;
        // The cooldown starts only when a special popup is actually opened, not when products are
        // merely fetched; a cooldown of 3600 stores now plus one hour.
        DateTime nextShow = utcNow.AddSeconds(Svc<SvcConfigManager>.Instance.specialShopCooldown);
        wordox.utils.UserPreferenceUtils.userPreferenceService.SaveValue(key, nextShow.Ticks.ToString());
    }

    public void ShowNoMoreJokerPopup(UnityAction bought, UnityAction cancel, EPlayerColor color, string wrongword, UnityAction pOnUseFirst, int availableAdsJokers)
    {
        // A request made while a flow runs is dropped without calling any of its callbacks.
        if(_current.running) {
            return;
        }
        _current.running = true;

        _current.bought = bought;
        _current.cancel = cancel;
        _current.productContentType = ProductContentType.JOKERS;

        UnityAction OnPass = () =>
        {
            cancel();
            _current.running = false;
        };
        UnityAction OnUseFirst = null;
        // The use-first option exists only while incentive ads are active and the caller reports
        // at least one ad joker.
        bool hasVideoBonus = Svc<SvcIncentiveAds>.Instance.IsActive() && availableAdsJokers > 0;
        if (hasVideoBonus) {
            OnUseFirst = () => {
                pOnUseFirst();
                _current.running = false;
            };
        }

        _current.normalPopup = () =>
        {
            // running is cleared as the plain popup opens, so CancelPurchase and inventoryUpdated
            // no longer act on this flow.
            _current.running = false;
            UnityAction shop = () =>
            {
                WordoxAppRoot.root.switchToLevel("Shop");
                _current.running = false;
            };
            Svc<SvcPopup>.Instance.ShowWrongWordUseJokers(OnPass, shop, color, wrongword, OnUseFirst, hasVideoBonus);
        };

        _current.specialPopup = (products) =>
        {
            // Only products whose id contains special.jokers qualify; with none left the flow
            // falls back to the plain popup.
            products = products.FindAll(i => i.id.Contains("special.jokers"));
            if (products.Count > 0)
            {
                // Here the shop button opens the special joker popup instead of switching to the
                // Shop level.
                UnityAction shop = () => {
                    InstanciateJokerSpecials(products);
                };
                Svc<SvcPopup>.Instance.ShowWrongWordUseJokers(OnPass, shop, color, wrongword, OnUseFirst, hasVideoBonus);
            }
            else
            {
                _current.normalPopup();
            }
        };

        if (ShowSpecialPopup(NoMoreJokerKey))
        {
            // Products arrive later through onGetProductsSuccess or onGetProductsError, which then
            // call specialPopup or normalPopup.
            StartInAppProcess();
        }
        else
        {
            _current.normalPopup();
        }
    }

    public void ShowNoMoreCoinsPopup(UnityAction bought, UnityAction cancel)
    {
        if(_current.running) {
            return;
        }
        _current.running = true;

        _current.bought = bought;
        _current.cancel = cancel;
        _current.productContentType = ProductContentType.COINS;

        _current.normalPopup = () =>
        {
            _current.running = false;
            ShowPopupConfirmation(
                    LocaleUtils.Get("Txt.Popup.Title.BuyAndBet"),
                    LocaleUtils.Get("Txt.Popup.Message.BuyAndBet"),
                    () =>
                    {
                        WordoxAppRoot.root.switchToLevel("Shop");
                    },
                    cancel
            );
        };

        _current.specialPopup = (products) =>
        {
            products = products.FindAll(i => i.id.Contains("special.coins"));
            if (products.Count > 0)
            {
                // Unlike jokers, coins skip the wrong-word popup and open the special popup
                // directly.
                InstanciateCoinsSpecials(products);
            }
            else
            {
                _current.normalPopup();
            }
        };

        if (ShowSpecialPopup(NoMoreCoinsKey))
        {
            StartInAppProcess();
        }
        else
        {
            _current.normalPopup();
        }
    }

    /// <summary>
    /// Both buttons close the shared confirmation popup first, passing true on confirm and false on
    /// cancel, then run their action.
    /// </summary>
    static void ShowPopupConfirmation(string title, string message, UnityAction validAction, UnityAction cancelAction)
    {
        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(POPUP_KEY, title, message, () =>
        {
            Svc<SvcPopup>.Instance.ClosePopup(POPUP_KEY, true);
            validAction();
        }, null, () =>
        {
            Svc<SvcPopup>.Instance.ClosePopup(POPUP_KEY, false);
            cancelAction();
        }, null, null, false);
    }

    void InstanciateJokerSpecials(List<IStoreProduct> products)
    {
        // Consuming before showing starts the cooldown even if the player closes the popup without
        // buying.
        ConsumeSpecialShop(NoMoreJokerKey);
        PopupSpecialShopController specialShopController = InstanciateSpecials(Svc<SvcConfigManager>.Instance.specialShopJokersTesting, NoMoreJokerPopupKey);
        specialShopController.InitJokers(products);
    }

    void InstanciateCoinsSpecials(List<IStoreProduct> products)
    {
        ConsumeSpecialShop(NoMoreCoinsKey);
        PopupSpecialShopController specialShopController = InstanciateSpecials(Svc<SvcConfigManager>.Instance.specialShopCoinsTesting, NoMoreCoinsPopupKey);
        specialShopController.InitCoins(products);
    }

    static PopupSpecialShopController InstanciateSpecials(float abtesting, string popupKey)
    {
        // The prefab name gets a suffix chosen by the A/B testing service for this target and
        // configured float, so each variant needs its own prefab under that path.
        string prefabName = "prefabs/Popups/PopupSpecialShopPrefab" + Svc<SvcABTesting>.Instance.GetABForTarget(AB_RAND_SPECIAL_SHOP, abtesting);
        PopupSpecialShopController specialShopController = Svc<SvcPopup>.Instance.ShowPrefabPopup<PopupSpecialShopController>(popupKey, prefabName);
        return specialShopController;
    }

    void StartInAppProcess()
    {
        Svc<SvcSpinner>.Instance.showSpinner("SpecialShopInAppInit", false, false);
        _inAppPurchaseService.registerServiceListener(this);
        _inAppPurchaseService.getProducts();
    }

    /// <summary>
    /// Registers the listener again, because the product fetch callbacks already unregistered it.
    /// </summary>
    public void Purchase(string productId)
    {
        Svc<SvcSpinner>.Instance.showSpinner("SpecialShopPurchase", false, false);
        _inAppPurchaseService.registerServiceListener(this);
        _inAppPurchaseService.buyProduct(productId);
    }

    public void CancelPurchase(string mode)
    {
        if (_current.running)
        {
            // Any mode other than Jokers is treated as coins; closing the joker popup returns to
            // the plain wrong-word popup, while closing the coins popup cancels the whole flow.
            bool joker = mode.Equals("Jokers");
            Svc<SvcPopup>.Instance.ClosePopup(joker ? NoMoreJokerPopupKey : NoMoreCoinsPopupKey, false);
            if (joker)
            {
                _current.running = false;
                _current.normalPopup();
            }
            else
            {
                _current.running = false;
                _current.cancel();
            }
        }
    }

    void inventoryUpdated()
    {
        Svc<SvcPlayerInventory>.Instance.onPlayerDataUpdated.RemoveListener(inventoryUpdated);
        Svc<SvcPlayerInventory>.Instance.onPlayerDataFailed.RemoveListener(inventoryUpdated);
        Svc<SvcSpinner>.Instance.hideSpinner("SpecialShopPurchase", false, true);
        if (_current.running)
        {
            // bought runs before running is cleared and the popup closes; if the flow already
            // ended, for example by cancel, the purchase completes without calling bought.
            _current.bought();
            _current.running = false;
            string popupKey = ProductContentType.JOKERS.Equals(_current.productContentType) ? NoMoreJokerPopupKey : NoMoreCoinsPopupKey;
            Svc<SvcPopup>.Instance.ClosePopup(popupKey, false);
        }
    }
    #endregion
}

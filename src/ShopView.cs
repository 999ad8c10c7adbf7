/*
 * Runs the shop screen. Once the sibling InAppController reports initialization, it builds product
 * rows under the section titles, then forwards buy and restore clicks back to that controller. The
 * no-ads button, the included marker and the countdown follow the player inventory. They are
 * refreshed on start, on every FixedUpdate, on inventory events and after a successful purchase or
 * restore. Controller and inventory handlers are subscribed in OnAwake and removed in OnDestroy.
 */
using DG.Tweening;
using unity.uCommons.store;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using System.Collections.Generic;
using wordox.utils;

[RequireComponent(typeof(InAppController))]
public class ShopView : WordoxViewManager {

    [SerializeField] private GameObject _shopNotAvailable;
    [SerializeField] private GameObject _shopAvailable;
    [SerializeField] private GameObject _productPackPrefab;
    [SerializeField] private GameObject _specialProductPackPrefab;
    [SerializeField] private GameObject _specialContainer;
    [SerializeField] private GameObject _specialUpColor;

    [SerializeField] private GameObject _noAdsButton;
    [SerializeField] private Text _noAdsAmount;
    [SerializeField] private GameObject _noAdsIncluded;

    [SerializeField] private GameObject _offeredTitle;
    [SerializeField] private GameObject _coinsTitle;
    [SerializeField] private GameObject _jokerTitle;
    [SerializeField] private GameObject _noAdsTitle;

    [SerializeField] private GameObject _noAdsEntry;
    [SerializeField] private UGuiLocalize _noAdsTimer;

    [SerializeField] private GameObject _restoreGroup;

    [SerializeField] private ScrollRect _scrollrect;
    private InAppController _inAppController;

    /// <summary>
    /// Set by the "GoToEnd" init parameter and consumed once when initialization completes.
    /// </summary>
    private bool _goToEndOfScroller;
    private int _rewardsRetry = 0;

    private List<ShopEntryController> entries = new List<ShopEntryController>();
    private List<SpecialShopEntryController> specialEntries = new List<SpecialShopEntryController>();


    protected override void OnStart()
    {
        RefreshNoAds();
    }

    void OnEnable() {
        WordoxEvents.Shop();

    }

    protected override void OnAwake() {
        _inAppController = GetComponent<InAppController>();
        _inAppController.onInAppInitialized += onInAppInitialized;
        _inAppController.onInAppPurchaseSuccess += onInAppPurchaseSuccess;
        _inAppController.onInAppPurchaseFailed += onInAppPurchaseFailed;
        _inAppController.onInAppRestoreSuccess += onInAppRestoreSuccess;
        _inAppController.onInAppRestoreFailed += onInAppRestoreFailed;


        Svc<SvcPlayerInventory>.Instance.onPlayerDataChanged.AddListener(RefreshNoAds);
        Svc<SvcPlayerInventory>.Instance.onPlayerDataUpdated.AddListener(RefreshNoAds);

    }

    /// <summary>
    /// Only "GoToEnd" is checked, and it accepts only "true". Any other value for that key returns
    /// false, and any other key is accepted and ignored.
    /// </summary>
    protected override bool parseInitParam(string key, string val) {
        if(key == "GoToEnd") {
            if(val == "true") {
                _goToEndOfScroller = true;
            } else return false;
        }
        return true;
    }

	/// <summary>
	/// Refreshing every physics step keeps the no-ads countdown text current.
	/// </summary>
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
        RefreshNoAds();
	}

	/// <summary>
	/// Coming back from the gameboard with a game still in the context reloads that game before the
	/// base back navigation runs.
	/// </summary>
	public override void OnBackClicked() {
        if (application.getPreviousLevelName() == "Gameboard")
        {
            var data = AppContext.instance.gameContext.gameDto;
            if (data != null)
            {
                WordoxAppRoot.root.gameLauncher.loadGameAndStart(data.info.id, -1, true);
            }
        }
        base.OnBackClicked();
    }

    /// <summary>
    /// Only regular entries have their listeners cleared. Special entries got their callback
    /// through SetProduct and are only dropped from the list.
    /// </summary>
    protected override void OnDestroy() {
        Svc<SvcPlayerInventory>.Instance.onPlayerDataChanged.RemoveListener(RefreshNoAds);
        Svc<SvcPlayerInventory>.Instance.onPlayerDataUpdated.RemoveListener(RefreshNoAds);

        _inAppController.onInAppInitialized -= onInAppInitialized;
        _inAppController.onInAppPurchaseSuccess -= onInAppPurchaseSuccess;
        _inAppController.onInAppPurchaseFailed -= onInAppPurchaseFailed;
        _inAppController.onInAppRestoreSuccess -= onInAppRestoreSuccess;
        _inAppController.onInAppRestoreFailed -= onInAppRestoreFailed;
        foreach (ShopEntryController entry in entries)
        {
            entry.onClick.RemoveAllListeners();
        }
        entries.Clear();
        specialEntries.Clear();
        base.OnDestroy();
    }

    private void onInAppInitialized(bool success, InAppController.UserPopupStatus status) {
        // Unity's overloaded equality makes a destroyed view compare equal to null, so a late
        // callback returns here. The method also returns early while a user popup is pending, and
        // in that case setInitialized is never called.
        if (this == null || !status.isNoneOrDismissed())
            return;
        if(success) {
            // Both calls insert right after the offered title, starting from the title's index
            // each time. The joker offers therefore end up above the coin offers.
            PopulateSpecial(_inAppController.coinOfferedItems, _offeredTitle.transform, _specialProductPackPrefab);
            PopulateSpecial(_inAppController.jokerOfferedItems, _offeredTitle.transform, _specialProductPackPrefab);
            bool hasSpecialOffer = _inAppController.coinOfferedItems.Count > 0 || _inAppController.jokerOfferedItems.Count > 0;
            _specialContainer.SetActive(hasSpecialOffer);
            _specialUpColor.SetActive(hasSpecialOffer);

            Populate(_inAppController.coinItems, _coinsTitle.transform, _productPackPrefab);
            _coinsTitle.SetActive(_inAppController.coinItems.Count > 0);
            Populate(_inAppController.jokerItems, _jokerTitle.transform, _productPackPrefab);
            _jokerTitle.SetActive(_inAppController.jokerItems.Count > 0);
            SetNoAds(_inAppController.featureItems);
        }
        // The scroll jump runs even if initialization failed. The layout is rebuilt first so the
        // content size includes the new rows. Position 0 is the bottom.
        if(_goToEndOfScroller) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollrect.content);
            _scrollrect.verticalNormalizedPosition = 0f;
            _goToEndOfScroller = false;
        }

        // The offered title is not counted. On failure nothing is populated, so availability
        // depends on whatever state the titles already had.
        bool shopAvailable = _coinsTitle.gameObject.activeSelf || _jokerTitle.gameObject.activeSelf || _noAdsTitle.gameObject.activeSelf;
        _shopNotAvailable.SetActive(!shopAvailable);
        _shopAvailable.SetActive(shopAvailable);
        setInitialized(success);
    }

    /// <summary>
    /// The no-ads state is refreshed before any checks, so it updates even for a null item or id.
    /// </summary>
    private void onInAppPurchaseSuccess(IStoreProduct itemBought, InAppController.UserPopupStatus st) {
        RefreshNoAds();

        if (itemBought == null)
            return;
        Debug.Log(string.Format("purchase success [{1}] : {0}", itemBought, st));
        if (itemBought.id == null)
            return;

        // These are substring tests on the id. "coins" is checked first, so an id containing both
        // words counts as coins.
        if (itemBought.id.Contains("coins")) {
            Svc<SvcParse>.Instance.CoinsBought();
        } else if(itemBought.id.Contains("jokers")) {
            Svc<SvcParse>.Instance.JokerBought();
        }
    }

    private void onInAppPurchaseFailed(IStoreProduct item, string msg, object err, InAppController.UserPopupStatus st) {
        Debug.LogError(string.Format("purchase failed [{3}] : item={0} msg={1} err={2}", item, msg, err, st));
    }

    private void onInAppRestoreSuccess(InAppController.UserPopupStatus st) {
        Debug.Log(string.Format("restore succeeded [{0}]", st));
        RefreshNoAds();
    }

    private void onInAppRestoreFailed(InAppController.UserPopupStatus st) {
        Debug.LogError(string.Format("restore failed [{0}]", st));
    }

    /// <summary>
    /// Any feature item whose id contains "stopads" enables the no-ads entry. If several match, the
    /// last one's price is shown.
    /// </summary>
    private void SetNoAds(List<IStoreProduct> data)
    {
        bool valid = false;
        foreach (var item in data)
        {
            if (item.id.Contains("stopads"))
            {
                valid = true;
                _noAdsAmount.text = item.localizedPrice;

            }
        }
        _noAdsEntry.SetActive(valid);
        _noAdsTitle.SetActive(valid);

        RefreshNoAds();
    }

    public void OnNoAdsClicked()
    {
        Debug.Log("start purchasing no ads");
        _inAppController.purchaseItem(_inAppController.GetFeatureItem("stopads"));
    }

    private void RefreshNoAds()
    {
        // Owning stop-ads swaps the buy button for the included marker.
        var stopAds = Svc<SvcPlayerInventory>.Instance.stopAds;
        _noAdsIncluded.SetActive(stopAds);
        _noAdsButton.SetActive(!stopAds);
        RefreshNoAdsTimer();
    }

    private void RefreshNoAdsTimer()
    {
        // A value of 0 or 1 hides the countdown.
        var hideTimer = Svc<SvcPlayerInventory>.Instance.stopAdsUntil <= 1L;
        _noAdsTimer.gameObject.SetActive(!hideTimer);
        if (!hideTimer)
            _noAdsTimer.Localize(DateTimeToStringUtils.DescTimer(Svc<SvcPlayerInventory>.Instance.stopAdsUntil));
    }


    /// <summary>
    /// The rows are placed in list order right after the title. With the title at sibling index 4,
    /// three items go to 5, 6 and 7.
    /// </summary>
    private void Populate(List<IStoreProduct> data, Transform title, GameObject prefab)
    {
        int index = title.GetSiblingIndex();
        foreach (var item in data)
        {
            GameObject current = Object.Instantiate(prefab);
            current.transform.SetParent(title.parent, false);
            current.transform.SetSiblingIndex(++index);
            ShopEntryController sep = current.GetComponent<ShopEntryController>();
            sep.product = item;
            // The product id is read when the button is clicked, not when the row is created.
            // Reassigning sep.product later changes what gets bought.
            sep.onClick.AddListener(() => { OnBuyClicked(sep.product.id); });
            entries.Add(sep);
        }
    }

    private void PopulateSpecial(List<IStoreProduct> data, Transform title, GameObject prefab)
    {
        // The pre-increment puts the first entry directly after the title.
        int index = title.GetSiblingIndex();
        foreach (var item in data)
        {
            GameObject current = Object.Instantiate(prefab);
            current.transform.SetParent(title.parent, false);
            current.transform.SetSiblingIndex(++index);
            SpecialShopEntryController sep = current.GetComponent<SpecialShopEntryController>();
            sep.SetProduct(item, product => { OnBuyClicked(product.id); });
            specialEntries.Add(sep);
        }
    }

    private void OnBuyClicked(string productId) {
        Debug.Log(string.Format("start purchase item: {0}", productId));
        _inAppController.purchaseItem(productId);
    }

    /// <summary>
    /// The result arrives through the restore success and failure handlers subscribed in OnAwake.
    /// </summary>
    public void OnRestoreClicked() {
        Debug.Log("restore requested by user");
        WordoxEvents.restoreShopItemClicked();
        _inAppController.restore();
    }
}

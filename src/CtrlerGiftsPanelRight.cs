/*
 * Builds the right-hand gifts panel, which is a scrolling list with a daily bonus entry,
 * rewarded-video entries for coins and jokers, and a promo block. Awake asks the network service
 * for store products once and fills the promo block with the products that carry an offer. Show
 * rebuilds the list and subscribes to the daily bonus and ads services so that later changes
 * rebuild it again. Hide forces gift acceptance and drops those subscriptions. A video click goes
 * through a chain of steps: load the video, wait for availability, show the ad, then ask the
 * server for the reward and rebuild the list.
 */
using System;
using System.Collections.Generic;
using UniRx;
using network;
using unity.uCommons.store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.utils;

public class CtrlerGiftsPanelRight : MonoBehaviour, ISidePanel
{
	private const string REWARD_VIDEO_SPINNER = "RewardVideoSpinner";

	[SerializeField]
	private GameObject _scrollGuestGift;

	[Header("Entries")]
	[SerializeField]
	private GameObject _dailyBonusEntry;

	[SerializeField]
	private GameObject _videoCoinsEntry;

	[SerializeField]
	private GameObject _videoJokersEntry;

	[Header("Promo")]
	[SerializeField]
	private GameObject _promoRoot;

	[SerializeField]
	private GameObject _promoContainer;

	[SerializeField]
	private SpecialShopEntryController _promoPrefab;

	[SerializeField]
	private GameObject _noAdsEntry;

	[NonSerialized]
	public Animator animatorOpenGifts;

	/// <summary>
	/// Entries created by the last rebuild; ClearEntries destroys everything listed here, so an
	/// entry removed from this list survives the next rebuild.
	/// </summary>
	private readonly List<GameObject> _lstGiftsEntries = new List<GameObject>();

	private IDisposable _dailyBonusState;

	/// <summary>
	/// Ad type chosen by the last video click; it is reset to NONE once availability has been
	/// answered.
	/// </summary>
	private ProductContentType _typeVideo;

	public bool IsShowed
	{
		get
		{
			// Without an assigned animator the panel always reports itself hidden.
			if (animatorOpenGifts != null)
			{
				return animatorOpenGifts.GetBool("isGiftRightActive");
			}
			return false;
		}
	}

	protected void OnDestroy()
	{
		Destroy();
	}

	public void HandleOnSendItemClicked()
	{
		Svc<SvcPopup>.Instance.ShowSendGiftPopup();
	}

	public void HandleOnRequestItemClicked()
	{
		Svc<SvcPopup>.Instance.ShowAskGiftPopup();
	}

	private void Destroy()
	{
		_RemoveSvcListeners();
		// Also unhooks the availability callback in case the object is destroyed while a video
		// load is still pending.
		Svc<SvcIncentiveAds>.Instance.OnVideoAvailable.RemoveListener(_OnVideoAvailable);
	}

	private void Start()
	{
	}

	private void Awake()
	{
		_LoadPromo();
	}

	public void Show()
	{
		WordoxEvents.GiftsShow(base.gameObject.name);
		_GiftListUpdated();
		if (animatorOpenGifts != null)
		{
			animatorOpenGifts.SetBool("isGiftRightActive", true);
		}
		_AddSvcListeners();
	}

	public void Hide()
	{
		ClosePanel();
		if (animatorOpenGifts != null)
		{
			animatorOpenGifts.SetBool("isGiftRightActive", false);
		}
		_RemoveSvcListeners();
	}

	public void ClosePanel()
	{
		// Runs on every Hide, before the animator closes the panel.
		Svc<SvcPlayerGifts>.Instance.ForceAcceptGifts();
	}

	public void Init(Action<bool> cb)
	{
		// Needs no setup and reports success immediately.
		cb(true);
	}

	protected void ClearEntries()
	{
		if (_lstGiftsEntries == null)
		{
			return;
		}
		foreach (GameObject lstGiftsEntry in _lstGiftsEntries)
		{
			// Unity's overloaded equality treats already destroyed entries as null, so they are
			// skipped instead of destroyed twice.
			if (!(lstGiftsEntry == null))
			{
				Debug.LogFormat("Destroy Game Object name : {0}", lstGiftsEntry.name);
				UnityEngine.Object.Destroy(lstGiftsEntry);
			}
		}
		_lstGiftsEntries.Clear();
	}

	private void OnVideoClicked(ProductContentType type)
	{
		WordoxEvents.GiftsAskVideo(type);
		_typeVideo = type;
		// The listener is added before the load starts so that the availability answer for this
		// load is not missed; _OnVideoAvailable removes it again.
		Svc<SvcIncentiveAds>.Instance.OnVideoAvailable.AddListener(_OnVideoAvailable);
		Svc<SvcSpinner>.Instance.showSpinner("RewardVideoSpinner");
		Svc<SvcIncentiveAds>.Instance.RewardedVideoLoad();
		WordoxEvents.showRewardedVideo("GiftPanel");
	}

	private void _OnVideoAvailable(bool available)
	{
		// Unhooks itself first so each click handles exactly one availability answer.
		Svc<SvcIncentiveAds>.Instance.OnVideoAvailable.RemoveListener(_OnVideoAvailable);
		if (available && !ProductContentType.NONE.Equals(_typeVideo))
		{
			// The ad callbacks can run after _typeVideo is reset to NONE at the end of this
			// method, so the type is copied into a local.
			ProductContentType saveType = _typeVideo;
			Svc<SvcIncentiveAds>.Instance.ShowAd(delegate
			{
				Svc<SvcSpinner>.Instance.hideSpinner("RewardVideoSpinner");
				_RewardsUserVideo(saveType);
			}, delegate
			{
				Svc<SvcSpinner>.Instance.hideSpinner("RewardVideoSpinner");
			});
		}
		else
		{
			Svc<SvcSpinner>.Instance.hideSpinner("RewardVideoSpinner");
			Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup("NoVideoAds", Localization.instance.Get("Txt.Popup.Title.Confirmation"), Localization.instance.Get("Txt.Video.Unavailable"), delegate
			{
				Svc<SvcPopup>.Instance.ClosePopupImmediatly("NoVideoAds");
			});
		}
		_typeVideo = ProductContentType.NONE;
	}

	private void _RewardsUserVideo(ProductContentType type)
	{
		Svc<SvcIncentiveAds>.Instance.GetUnityRewards(type.ToString(), delegate(UnityAdsRewardResponseDto dto)
		{
			// Succeeds only when exactly one of the two amounts is positive. For example, coins 50
			// and jokers 0 give a coin reward of 50 under the key ending in "ContentCoins", while
			// both zero or both positive fall to the error popup.
			if (dto.rewardedCoins > 0 ^ dto.rewardedJokers > 0)
			{
				bool isCoinReward = dto.rewardedCoins > 0;
				string rewardType = (isCoinReward ? "Coins" : "Jokers");
				int rewardAmount = (isCoinReward ? dto.rewardedCoins : dto.rewardedJokers);
				if (isCoinReward)
				{
					// Lowers the local counter so the rebuild just below hides the video entry
					// when no views are left.
					Svc<SvcIncentiveAds>.Instance.data.availableAdsCoins--;
				}
				else
				{
					Svc<SvcIncentiveAds>.Instance.data.availableAdsJokers--;
				}
				_GiftListUpdated();
				Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup("RewardUnityVideo", Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.Title"), string.Format(Localization.instance.Get($"Txt.Popup.Shop.VideoRewarded.Content{rewardType}"), rewardAmount.ToString()), delegate
				{
					WordoxEvents.rewardVideo(rewardAmount, "GiftPanel", rewardType);
					Svc<SvcPopup>.Instance.ClosePopupImmediatly("RewardUnityVideo");
					SvcPlayerInventory.Refresh();
				});
				SvcIncentiveAds.Refresh();
			}
			else
			{
				_GiftListUpdated();
				Svc<SvcPopup>.Instance.ShowErrorMesagePopup("RewardUnityVideoError", Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.Title"), Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.ContentError"), delegate
				{
					Svc<SvcPopup>.Instance.ClosePopupImmediatly("RewardUnityVideoError");
				});
			}
		}, delegate(ErrorResponseDto error)
		{
			Debug.Log("Rewarded video error : " + error.code + " : " + error.message);
			Svc<SvcPopup>.Instance.ShowErrorMesagePopup("RewardUnityVideoError", Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.Title"), Localization.instance.Get("Txt.Popup.Shop.VideoRewarded.ContentError"), delegate
			{
				Svc<SvcPopup>.Instance.ClosePopupImmediatly("RewardUnityVideoError");
			});
		});
	}

	private void _SetEntryParent(GameObject entry)
	{
		// An entry already under the list is moved to the end; any other entry is parented without
		// keeping its world position, so it takes on the list's layout.
		if (entry.transform.parent == _scrollGuestGift.transform)
		{
			entry.transform.SetAsLastSibling();
		}
		else
		{
			entry.transform.SetParent(_scrollGuestGift.transform, false);
		}
	}

	private void _GiftListUpdated()
	{
		// Unity reports a destroyed component as null, so service callbacks that arrive after
		// destruction do nothing.
		if (this == null)
		{
			return;
		}
		ClearEntries();
		// The daily bonus entry appears in every state except None; the entry itself decides what
		// it shows for Wait or Available.
		if (!DailyBonusState.None.Equals(SvcDailyBonus.Instance.State.Value))
		{
			CtrlerListEntryDailyBonus entry = UnityEngine.Object.Instantiate(_dailyBonusEntry).GetComponent<CtrlerListEntryDailyBonus>();
			_SetEntryParent(entry.gameObject);
			entry.SetBtnAcceptHandle(delegate
			{
				_HandleAcceptDailyBonus(entry);
			});
			_lstGiftsEntries.Add(entry.gameObject);
		}
		if (Svc<SvcIncentiveAds>.Instance.IsActive())
		{
			if (Svc<SvcIncentiveAds>.Instance.data.availableAdsCoins > 0)
			{
				VideoEntryController videoEntryController = UnityEngine.Object.Instantiate(_videoCoinsEntry).GetComponent<VideoEntryController>();
				_SetEntryParent(videoEntryController.gameObject);
				videoEntryController.Init(OnVideoClicked, ProductContentType.COINS);
				_lstGiftsEntries.Add(videoEntryController.gameObject);
			}
			if (Svc<SvcIncentiveAds>.Instance.data.availableAdsJokers > 0)
			{
				VideoEntryController videoEntryController2 = UnityEngine.Object.Instantiate(_videoJokersEntry).GetComponent<VideoEntryController>();
				_SetEntryParent(videoEntryController2.gameObject);
				videoEntryController2.Init(OnVideoClicked, ProductContentType.JOKERS);
				_lstGiftsEntries.Add(videoEntryController2.gameObject);
			}
		}
		// Runs after all entries are added, so the promo block always ends up as the last child of
		// the scroll list.
		_SetEntryParent(_promoRoot);
	}

	private void _HandleAcceptDailyBonus(CtrlerListEntryDailyBonus entry)
	{
		WordoxEvents.GiftsAskDailyBonus();
		SvcDailyBonus.Instance.TryToGainCoins(delegate
		{
			// Both callbacks drop the entry from the list so a later rebuild does not destroy it.
			// The first callback destroys it at once and rebuilds; the second shows the coin
			// amount and lets the entry play its removal animation and destroy itself.
			_lstGiftsEntries.Remove(entry.gameObject);
			UnityEngine.Object.Destroy(entry.gameObject);
			_GiftListUpdated();
		}, delegate(int coins)
		{
			WordoxEvents.GiftsSuccessDailyBonus();
			_lstGiftsEntries.Remove(entry.gameObject);
			entry.SetCoinsGain(coins);
			entry.Remove();
		});
	}

	private void _AddSvcListeners()
	{
		// Disposing the previous subscription keeps repeated calls to Show from stacking daily
		// bonus subscriptions.
		if (_dailyBonusState != null)
		{
			_dailyBonusState.Dispose();
		}
		// Each state value reaches the rebuild seven seconds after it is emitted.
		_dailyBonusState = SvcDailyBonus.Instance.State.Delay(TimeSpan.FromSeconds(7.0)).Subscribe(delegate
		{
			_GiftListUpdated();
		});
		Svc<SvcIncentiveAds>.Instance.onPlayerDataChanged.AddListener(_GiftListUpdated);
		Svc<SvcIncentiveAds>.Instance.onPlayerDataUpdated.AddListener(_GiftListUpdated);
	}

	private void _RemoveSvcListeners()
	{
		if (_dailyBonusState != null)
		{
			_dailyBonusState.Dispose();
			_dailyBonusState = null;
		}
		Svc<SvcIncentiveAds>.Instance.onPlayerDataChanged.RemoveListener(_GiftListUpdated);
		Svc<SvcIncentiveAds>.Instance.onPlayerDataUpdated.RemoveListener(_GiftListUpdated);
	}

	private void SetPromoActivation(bool isActive)
	{
		_promoRoot.SetActive(isActive);
	}

	private void _LoadPromo()
	{
		// The promo block stays hidden and empty until the product response shows that there is
		// something to display.
		SetPromoActivation(isActive: false);
		foreach (Transform item in _promoContainer.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		Svc<SvcNetworkServices>.Instance.GetStoreProducts(AppContext.instance.localPlayerId, null, _OnGetStoreProductsSuccess, onGetStoreProductsError);
	}

	private void _OnGetStoreProductsSuccess(StoreProductsResponseDto resp)
	{
		if (!(this == null) && resp != null)
		{
			bool hasPromo = AddPromo(resp.jokers, ProductContentType.JOKERS);
			// The compound |= always evaluates its right side, so coin promos and the no-ads entry
			// are set up even when joker promos were already found.
			hasPromo |= AddPromo(resp.coins, ProductContentType.COINS);
			hasPromo |= SetNoAds();
			if (hasPromo)
			{
				_SetEntryParent(_promoRoot);
				SetPromoActivation(isActive: true);
			}
		}
	}

	private bool SetNoAds()
	{
		// The no-ads entry is shown only while the player's inventory has no stopAds flag, and the
		// same condition is returned as the promo flag.
		_noAdsEntry.SetActive(!Svc<SvcPlayerInventory>.Instance.stopAds);
		return !Svc<SvcPlayerInventory>.Instance.stopAds;
	}

	private bool AddPromo(List<ProductDto> products, ProductContentType type)
	{
		bool result = false;
		int i = 0;
		for (int count = products.Count; i < count; i++)
		{
			// Only products with a positive offered value become promo cards; each card is
			// parented into the promo container and links to the shop.
			if (products[i].offered > 0)
			{
				ProductDto productDto = products[i];
				IStoreProduct product = new StoreProduct(productDto.id, ProductType.Consumable, productDto.price, productDto.quantity, productDto.offered, productDto.currency, string.Empty, productDto.isVirtual, null, null, productDto.name, productDto.stopAdsDuration, type);
				SpecialShopEntryController component = UnityEngine.Object.Instantiate(_promoPrefab).GetComponent<SpecialShopEntryController>();
				component.SetProduct(product, GoToShop);
				component.transform.SetParent(_promoContainer.transform, false);
				result = true;
			}
		}
		return result;
	}

	private void GoToShop(IStoreProduct p)
	{
		WordoxEvents.RightPanelShop();
		// The clicked product is not used; every promo card opens the same Shop level.
		WordoxAppRoot.root.switchToLevel("Shop");
	}

	public void GoToShopScrollEnd()
	{
		WordoxEvents.RightPanelShop();
		// Same as GoToShop, but also passes the "GoToEnd=true" argument to the Shop level.
		WordoxAppRoot.root.switchToLevel("Shop", "GoToEnd=true");
	}

	private void onGetStoreProductsError(ErrorResponseDto errResponse)
	{
		Debug.LogErrorFormat("cannot retrieve products {0}", errResponse.message);
	}
}

using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using UnityEngine;
using unity.uCommons.store;
using wordox.game.util;
using wordox.services.inAppPurchase;

/// <summary>
/// Shop side of the in-app purchase service for one view: loads the catalogue when the component
/// starts (a disabled component starts when first enabled), sorts it into the lists the view shows
/// and relays purchase and restore results as events. Purchase results are only relayed for
/// purchases started here.
/// </summary>
public class InAppController : MonoBehaviour, InAppPurchaseServiceListener
{
	/// <summary>
	/// Whether a popup was opened for the result being reported.
	/// </summary>
	public enum UserPopupStatus
	{
		NO_POPUP,
		POPUP_SHOWN,
		POPUP_DISMISSED
	}

	private const string SPINNER_KEY = "InAppPurchase";
	private const string ERROR_POPUP_KEY = "InAppPurchaseError";

	public event Action<bool, UserPopupStatus> onInAppInitialized;
	public event Action<IStoreProduct, UserPopupStatus> onInAppPurchaseSuccess;
	public event Action<IStoreProduct, string, object, UserPopupStatus> onInAppPurchaseFailed;
	public event Action<UserPopupStatus> onInAppRestoreSuccess;
	public event Action<UserPopupStatus> onInAppRestoreFailed;

	/// <summary>
	/// Products with an offered bonus are listed apart, as special offers.
	/// </summary>
	public List<IStoreProduct> coinItems = new List<IStoreProduct>();
	public List<IStoreProduct> jokerItems = new List<IStoreProduct>();
	public List<IStoreProduct> coinOfferedItems = new List<IStoreProduct>();
	public List<IStoreProduct> jokerOfferedItems = new List<IStoreProduct>();
	public List<IStoreProduct> featureItems = new List<IStoreProduct>();

	private InAppPurchaseService _inAppPurchaseService;
	private string _pendingProductId;
	private bool _restoring;

	void Start()
	{
		_inAppPurchaseService = ServiceRepository.GetService<InAppPurchaseService>(true);
		_inAppPurchaseService.registerServiceListener(this);
		_inAppPurchaseService.getProducts();
	}

	void OnDestroy()
	{
		if (_inAppPurchaseService != null)
		{
			_inAppPurchaseService.unregisterServiceListener(this);
		}
	}

	/// <summary>
	/// The first feature item whose id contains the given text, or null.
	/// </summary>
	public IStoreProduct GetFeatureItem(string idPart)
	{
		return featureItems.Find(p => p.id.Contains(idPart));
	}

	public void purchaseItem(IStoreProduct product)
	{
		purchaseItem(product.id);
	}

	public void purchaseItem(string productId)
	{
		Svc<SvcSpinner>.Instance.showSpinner(SPINNER_KEY, false, false);
		_pendingProductId = productId;
		if (!_inAppPurchaseService.buyProduct(productId))
		{
			_pendingProductId = null;
			Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_KEY, false, true);
			if (onInAppPurchaseFailed != null)
			{
				onInAppPurchaseFailed(_inAppPurchaseService.getProduct(productId), "purchase not started", null, UserPopupStatus.NO_POPUP);
			}
		}
	}

	public void restore()
	{
		_restoring = _inAppPurchaseService.restore();
		if (!_restoring && onInAppRestoreFailed != null)
		{
			onInAppRestoreFailed(UserPopupStatus.NO_POPUP);
		}
	}

	#region InAppPurchaseServiceListener
	public void onGetProductsError(string message)
	{
		Debug.LogWarningFormat("in-app products not available: {0}", message);
		if (onInAppInitialized != null)
		{
			onInAppInitialized(false, UserPopupStatus.NO_POPUP);
		}
	}

	public void onGetProductsSuccess(List<IStoreProduct> rubies, List<IStoreProduct> coins, List<IStoreProduct> jokers, List<IStoreProduct> features)
	{
		coinItems = coins.FindAll(p => p.offered <= 0);
		coinOfferedItems = coins.FindAll(p => p.offered > 0);
		jokerItems = jokers.FindAll(p => p.offered <= 0);
		jokerOfferedItems = jokers.FindAll(p => p.offered > 0);
		featureItems = new List<IStoreProduct>(features);
		if (onInAppInitialized != null)
		{
			onInAppInitialized(true, UserPopupStatus.NO_POPUP);
		}
	}

	/// <summary>
	/// The inventory is reloaded to show what was bought, and the post-purchase popup opens.
	/// </summary>
	public void onPurchaseSuccess(string productId)
	{
		if (_pendingProductId == null)
		{
			return;
		}
		_pendingProductId = null;
		Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_KEY, false, true);
		SvcPlayerInventory.Refresh();

		IStoreProduct product = _inAppPurchaseService.getProduct(productId);
		UserPopupStatus status = UserPopupStatus.NO_POPUP;
		if (product != null)
		{
			Svc<SvcPopup>.Instance.ShowPostPurchasePopup(product);
			status = UserPopupStatus.POPUP_SHOWN;
		}
		if (onInAppPurchaseSuccess != null)
		{
			onInAppPurchaseSuccess(product, status);
		}
	}

	public void onPurchaseFailed(string productId, string error)
	{
		if (_pendingProductId == null)
		{
			return;
		}
		_pendingProductId = null;
		Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_KEY, false, true);
		Svc<SvcPopup>.Instance.ShowErrorMesagePopup(ERROR_POPUP_KEY, LocaleUtils.Get("Txt.Popup.Title.GenericError"), LocaleUtils.Get("Error_NET_Unspecified"), () => {
			Svc<SvcPopup>.Instance.ClosePopup(ERROR_POPUP_KEY, false);
		});
		if (onInAppPurchaseFailed != null)
		{
			onInAppPurchaseFailed(_inAppPurchaseService.getProduct(productId), error, null, UserPopupStatus.POPUP_SHOWN);
		}
	}

	public void onPurchaseInProgress()
	{
	}

	public void onRestoreSuccess()
	{
		if (!_restoring)
		{
			return;
		}
		_restoring = false;
		SvcPlayerInventory.Refresh();
		if (onInAppRestoreSuccess != null)
		{
			onInAppRestoreSuccess(UserPopupStatus.NO_POPUP);
		}
	}

	public void onRestoreFailed()
	{
		if (!_restoring)
		{
			return;
		}
		_restoring = false;
		if (onInAppRestoreFailed != null)
		{
			onInAppRestoreFailed(UserPopupStatus.NO_POPUP);
		}
	}

	public void onRestoreInProgress()
	{
	}
	#endregion
}

public static class InAppControllerUserPopupStatusExtensions
{
	/// <summary>
	/// True when no popup stands open for the result.
	/// </summary>
	public static bool isNoneOrDismissed(this InAppController.UserPopupStatus status)
	{
		return status != InAppController.UserPopupStatus.POPUP_SHOWN;
	}
}

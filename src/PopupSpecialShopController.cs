/*
 * Fills a shop popup with one entry per store product, themed for jokers or coins. InitJokers and
 * InitCoins set the mode, the optional gradient and the item colors, then share Init to set the
 * title and spawn entries whose buy callback is BuyProduct. Close closes the popup and cancels the
 * purchase for the current mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using unity.uCommons.store;
using wordox.game.util;

public class PopupSpecialShopController : CanvasPopupController {

	[SerializeField]
	[Header("coins")]
	private GameObject _coinsPrefab;
	[SerializeField]
	private string _coinsTitleLoc;

	[SerializeField]
	[Header("joker")]
	private GameObject _jokersPrefab;
	[SerializeField]
	private string _jokersTitleLoc;

	[Header("common")]
	[SerializeField]
	private Transform _itemsContainer;

	[SerializeField]
	private string _ABTestingName;

	[Header("colors")]
	[SerializeField]
	private Color _jokerColor = new Color(0.2f, 0.8117647f, 0.04313726f);
	[SerializeField]
	private Color _coinsColor = new Color(1, 0.7411765f, 0.06666667f);
	[SerializeField]
	private Color[] _jokerColorsGradient;
	[SerializeField]
	private Color[] _coinsColorsGradient;
	[SerializeField]
	private Graphic[] _itemsToColor;

	[SerializeField]
	[Header("Config")]
	private bool _useGradient;

	private string _mode;
	private Color[] _colorsGradient;

	public void InitJokers(List<IStoreProduct> products) {
		_mode = "Jokers";
		// The gradient array is only chosen when _useGradient is set. Otherwise Init never reads
		// it.
		if (_useGradient) {
			_colorsGradient = _jokerColorsGradient;
		}

		foreach (Graphic g in _itemsToColor) {
			g.color = _jokerColor;
		}

		Init(products, _jokersPrefab , _jokersTitleLoc);
	}

	public void InitCoins(List<IStoreProduct> products) {
		_mode = "Coins";
		if (_useGradient) {
			_colorsGradient = _coinsColorsGradient;
		}

		foreach (Graphic g in _itemsToColor) {
			g.color = _coinsColor;
		}

		Init(products, _coinsPrefab , _coinsTitleLoc);
	}

	private void Init(List<IStoreProduct> products, GameObject prefab, string titleKey) {
		_title.text = LocaleUtils.Get(titleKey);

		for (int i = 0; i < products.Count; ++i) {
			GameObject itemObject = GameObject.Instantiate(prefab.gameObject);
			SpecialShopEntryController specialShopEntryController = itemObject.GetComponent<SpecialShopEntryController>();

			if (_useGradient) {
				// Entry i takes gradient color i, so the gradient array needs at least as many
				// colors as there are products.
				specialShopEntryController.SetProduct(products[i], BuyProduct, _colorsGradient[i], i);
			} else {
				specialShopEntryController.SetProduct(products[i], BuyProduct);
			}

			specialShopEntryController.transform.SetParent(_itemsContainer, false);
			// Each entry is enabled only after it is parented with its local layout kept.
			specialShopEntryController.gameObject.SetActive(true);
		}
	}
		
	public void BuyProduct (IStoreProduct p)
	{
		// The event records this object's name and the product id before the purchase starts.
		WordoxEvents.PopupShopBuyItemClick (name, p.id);

		Svc<SvcSpecialShop>.Instance.Purchase (p.id);
	}

	override protected void OnBackPressed() {
		Close();
	}

	public void Close() {
		Svc<SvcPopup>.Instance.ClosePopup(key);
		// The mode is "Jokers" or "Coins", as set by the last Init call.
		Svc<SvcSpecialShop>.Instance.CancelPurchase(_mode);
	}
}

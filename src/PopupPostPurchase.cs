/*
 * Shows the result of a store purchase. Configure reads the product's content type, quantity,
 * offered amount and ad-stop duration, and shows the matching image, corners and lines. OnQuit
 * runs the optional callback and then closes the popup by KEY, while Quit closes it without the
 * callback. PopupShown starts the "Run" animation after the base handling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using unity.uCommons.store;
using wordox.model;
using System.Globalization;

public class PopupPostPurchase : CanvasPopupController {

	public static readonly string KEY = "PostPurchase_Popup_Key";

	[SerializeField]
	protected GameObject _cornersJokers;
	[SerializeField]
	protected GameObject _cornersCoins;
	[SerializeField]
	protected GameObject _imgJoker;
	[SerializeField]
	protected GameObject _imgCoin;
	[SerializeField]
	protected GameObject _offeredLine;
	[SerializeField]
	protected GameObject _stopAdsLine;
	[SerializeField]
	protected Text _textAmount;
	[SerializeField]
	protected Text _amountOffered;
	[SerializeField]
	protected Text _stopAdsOffered;
	[SerializeField]
	protected Animator _selfAnimator;

	protected UnityAction _onQuit;

	public void Configure(IStoreProduct product, UnityAction oOnQuit=null) {
		_onQuit = oOnQuit;

		// Underscores in the language code become hyphens, so "fr_FR" becomes "fr-FR". Decimals
		// are set to zero, so "N" prints a whole number with group separators, such as 1500 as
		// "1,500" in en-US.
		string cultureStr = Localization.instance.currentLanguage.Replace('_','-');
		CultureInfo cultureInfo =  CultureInfo.CreateSpecificCulture(cultureStr);
		cultureInfo.NumberFormat.NumberDecimalDigits = 0;

		Debug.LogFormat(product.ToString());

		// Any type other than COINS takes the jokers label. The corners and images are shown only
		// on an exact match, so a type that is neither shows none of them.
		string itemLoc = product.productContentType.Equals(ProductContentType.COINS) ? "Txt.Shop.Coins" : "Txt.Shop.Jokers";
		_textAmount.text = product.quantity.ToString ("N", cultureInfo.NumberFormat) + " " + wordox.game.util.LocaleUtils .Get(itemLoc);
		_cornersJokers.SetActive (product.productContentType.Equals(ProductContentType.JOKERS));
		_cornersCoins.SetActive (product.productContentType.Equals(ProductContentType.COINS));
		_imgJoker.SetActive (product.productContentType.Equals(ProductContentType.JOKERS));
		_imgCoin.SetActive (product.productContentType.Equals(ProductContentType.COINS));

		// The offered text is only rewritten when the amount is positive. At zero the line is
		// hidden instead.
		if (product.offered > 0){
			_amountOffered.text = product.offered.ToString ("N", cultureInfo.NumberFormat);
		}
		_offeredLine.SetActive(product.offered > 0);

		if (product.stopAdsDuration > 0){
			_stopAdsOffered.text = product.stopAdsDuration.ToString ("N", cultureInfo.NumberFormat);
		}
		_stopAdsLine.SetActive(product.stopAdsDuration > 0);
	}
		
	void OnDestroy() {
		_onQuit = null;
	}

	public void OnQuit() {
		if (_onQuit != null) {
			_onQuit();
		}
		Quit();
	}

	public void Quit() {
		Svc<SvcPopup>.Instance.ClosePopup (KEY);
	}
	public override void PopupShown ()
	{
		base.PopupShown ();
		_selfAnimator.SetTrigger("Run");
	}
}

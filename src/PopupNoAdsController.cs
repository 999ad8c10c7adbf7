/*
 * Shows a no-ads offer whose button text is localized from the price value. OnValid binds the
 * confirm button, and OnCancel binds the same action to every cancel button. All of them are reset
 * to null on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using wordox.globals;
using wordox.model;

public class PopupNoAdsController : CanvasPopupController {

	public static readonly string KEY = "NoAds";

	[SerializeField]
	private Button _valid;

	[SerializeField]
	private Button[] _cancel;

	[SerializeField]
	private UGuiLocalize _buttonText;

	public string price
	{
		set{
			_buttonText.Localize (value);
		}
	}

	void OnDestroy(){
		AddActionToButton (null, _valid);
		foreach (Button b in _cancel) {
			AddActionToButton (null, b);
		}
	}
	public UnityAction OnValid {
		set {
			AddActionToButton (value, _valid);
		}
	}

	public UnityAction OnCancel {
		set {
			foreach (Button b in _cancel) {
				AddActionToButton (value, b);
			}
		}
	}
}

/*
 * Extends the wrong-word popup with an action button. Configure runs the inherited setup, stores a
 * click callback and picks the button label from useFreeJoker. A click runs the callback and then
 * the inherited close, and destroy drops the callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using wordox.game.util;
using wordox.globals;

internal class PopupFirstWrongWordController : PopupWrongWordController {

	public static readonly string KEY = "PopupFirstWrongWordController";

	private UnityAction _onClick;

	[SerializeField]
	private Text _textButton;

	public void Configure(UnityAction pOnClick, string wrongword, EPlayerColor color, bool useFreeJoker)
	{
		Configure(wrongword, color);

		_onClick = pOnClick;
		var key = useFreeJoker ? "Txt.Popup.FirstWrongWord.Button.FreeJoker" : "Txt.Popup.FirstWrongWord.Button";
		_textButton.text = Localization.Localize(key);
    }

	public void OnClick()
	{
		if(_onClick != null)
		{
			_onClick();
		}
		_OnClose();
	}

	private void OnDestroy()
	{
		_onClick = null;
	}
}

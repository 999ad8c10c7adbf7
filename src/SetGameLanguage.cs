/*
 * Shows the localized name of the game language, looked up by "Txt.LangName." plus the current
 * game locale.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGameLanguage : MonoBehaviour {

	[SerializeField]
	private Text _text;

	private void  Start (){
		// Falls back to a Text on the same object when none is assigned.
		if (_text == null) {
			_text = GetComponent<Text> ();
		}
		RefreshText ();
	}

	public void RefreshText(){
		if (_text != null) {
			_text.text = Localization.instance.Get("Txt.LangName."+wordox.model.AppContext.instance.userSettings.gameLocale);
		}
	}

}

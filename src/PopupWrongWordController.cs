/*
 * Shows a rejected word as a row of letter prefabs tinted by player color. It closes by the
 * instance key through the overridable _OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.globals;


public class PopupWrongWordController : CanvasPopupController {

	public static readonly string KEY = "PopupWrongWordController";

	[SerializeField]
	protected Transform _lettersParent;

	[SerializeField]
	protected GameObject _letterPrefab;

	protected void Configure(string wrongword, EPlayerColor color){
		// Spawns one letter prefab per character, in order. A null or empty word hides the letter
		// row instead.
		if (!string.IsNullOrEmpty (wrongword)) {
			_lettersParent.gameObject.SetActive (true);
			PopupWrongWordUseJokersLetterController c;
			foreach (char letter in wrongword) {
				c = GameObject.Instantiate (_letterPrefab).GetComponent<PopupWrongWordUseJokersLetterController> ();
				c.Configure (letter, color);
				c.gameObject.transform.SetParent (_lettersParent, false);
			}
		} else {
			_lettersParent.gameObject.SetActive (false);
		}
	}
		
	protected virtual void _OnClose(){
		Svc<SvcPopup>.Instance.ClosePopup(key);
	}
}

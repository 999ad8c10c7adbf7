/*
 * Switches the opponent header's button and icon together when clickAvailable changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetOpponentController : MonoBehaviour
{

	[SerializeField]
	private Button _button = null;
	[SerializeField]
	private GameObject _icon = null;

	private bool _clickAvailable = true;

	public bool clickAvailable {
		get {
			return _clickAvailable;
		}
		set {
			// Equal values return early, so setting true first keeps the scene's initial state.
			if (_clickAvailable == value) {
				return;
			}
			_button.interactable = value;
			_icon.SetActive (value);
			_clickAvailable = value;
		}
	}
}

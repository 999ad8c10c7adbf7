/*
 * Shows one letter tile, with its background sprite chosen by player color.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.globals;

public class PopupWrongWordUseJokersLetterController : MonoBehaviour {

	[SerializeField]
	private Image _background;
	[SerializeField]
	private Text  _letter;
	
	[SerializeField]
	private Sprite _blue;
	[SerializeField]
	private Sprite _green;
	[SerializeField]
	private Sprite _orange;
	[SerializeField]
	private Sprite _pink;

	public void Configure(char letter, EPlayerColor color){
		_letter.text = letter.ToString();
		// A color outside the four cases keeps the sprite already set.
		switch (color)
		{
			case EPlayerColor.BLUE:
				_background.sprite = _blue;
			                break;
			case EPlayerColor.GREEN:
				_background.sprite = _green;
			                break;
			case EPlayerColor.ORANGE:
				_background.sprite = _orange;
			                break;
			case EPlayerColor.PINK:
				_background.sprite = _pink;
			                break;
			
		}
}
}

/*
 * Writes the score popup text: a signed number whose sign follows the popup's iconPositivePoint
 * flag, or a localized victory string.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconScore : MonoBehaviour
{
	public Text scoreIcon;
	[SerializeField] private MovePopupIconOnLetter _isNegativeOrPositiv = null;
	
	public void Score(int score)
	{
		if(!_isNegativeOrPositiv.iconPositivePoint)
		{
			scoreIcon.text = "+ " + score;
		}
		else
		{
			scoreIcon.text = "- " + score;
		}
	}

	public void Victory()
	{
		scoreIcon.text = Localization.Localize("Txt.Popup.LiceScore.Victory");
	}
}

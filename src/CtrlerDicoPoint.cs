/*
 * Fills one dictionary point entry's Text with an already localized string.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class CtrlerDicoPoint : MonoBehaviour {
	[SerializeField]
	protected Text _paragraph;

	public void Init(string textPoint)
	{
		_paragraph.text = textPoint;
	}
}

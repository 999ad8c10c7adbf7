/*
 * Tints a required Image from a hex colour string, and sets the element's local X back to zero
 * while keeping its Y and Z.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;

[RequireComponent (typeof (Image))]
public class CtrlerSelector : MonoBehaviour {
	protected Image _image;
	protected RectTransform _recttrans;

	/// <summary>
	/// Both cached references come from Awake, so the two methods depend on it having run.
	/// </summary>
	protected void Awake() {
		_image = GetComponent<Image>();
		_recttrans = transform as RectTransform;
	}

	public void SetBgColor(string color) {
		_image.color = ColorUtil.ParseHex(color);
	}
		
	public void ResetPosX() {
		_recttrans.localPosition = new Vector3(0f, _recttrans.localPosition.y, _recttrans.localPosition.z);
	}
}

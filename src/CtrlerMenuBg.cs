using UnityEngine;
using UnityEngine.UI;

using wordox.game.util;

/// <summary>
/// Define a UI Image background
/// </summary>
[RequireComponent(typeof(Image))]
public class CtrlerMenuBg : MonoBehaviour
{
	protected Image _image;

	protected void Awake ()
	{
		// RequireComponent guarantees an Image is present, so this lookup is not null.
		_image = GetComponent<Image> ();
	}

	public void SetBgColor (string color)
	{
		// The string must be a hex colour that ParseHex accepts.
		_image.color = color.ParseHex ();
	}
}

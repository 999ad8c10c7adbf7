/*
 * Shows a texture in a circular raw image and asks the profile service to hide this wide view.
 */
using UnityEngine;


using UnityEngine.UI;


public class WidePictureController : MonoBehaviour {

	[SerializeField][Header("Image")] private CircleRawImage _wideImage = null;

	public void SetImage(Texture texture)
	{
		_wideImage.texture = texture;
	}

	public void Hide()
	{
		Svc<SvcProfile>.Instance.HideWidePicture();
	}
}

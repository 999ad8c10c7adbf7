/*
 * Keeps a RawImage showing the current profile picture by listening to the profile service's
 * change event from `Awake` until `OnDestroy`.
 */
using UnityEngine;
using UnityEngine.UI;
using com.selrilio.core.services;

public class ProfilePictureUpdater : MonoBehaviour
{
  [SerializeField]
  private RawImage _rawImage;

  private void Awake()
  {
    Svc<SvcProfile>.Instance.profilePictureChanged.AddListener(updatePicture);
  }

  private void OnDestroy()
  {
    Svc<SvcProfile>.Instance.profilePictureChanged.RemoveListener(updatePicture);
  }

  private void updatePicture(Texture2D tex, bool isUnknownProfilePicture)
  {
    // The unknown-picture flag is ignored; every change is shown if the image is assigned.
    if (_rawImage != null)
    {
      _rawImage.texture = tex;
    }
  }
}

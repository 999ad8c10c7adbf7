/*
 * Fills the login screen's guest area from saved preferences: a stored guest name replaces the
 * localized subtitle, and a stored avatar URL is loaded into the avatar image.
 */
using Parse;
using com.selrilio.core.services;
using UnityEngine;
using UnityEngine.UI;
using com.selrilio.core.preferences;

public class LoginFetchPlayerData : MonoBehaviour
{
    [SerializeField]
    private RawImageLoader _avatarImage;

    [SerializeField]
    private Text _guestSubText;

    void Start()
    {
        var preferences = ServiceRepository.GetService<UserPreferenceService>(true);
        var name = preferences.LoadValue("PlayerNameGuest");
        var avatar = preferences.LoadValue("PlayerPhotosGuest");

        if (!string.IsNullOrEmpty(name))
        {
            // The localizer on the text is disabled before the name is written, so the subtitle is
            // no longer driven by localization.
            _guestSubText.GetComponent<UGuiLocalize>().enabled = false;
            _guestSubText.text = name;
        }

        // With no saved avatar, the image is left unchanged.
        if (!string.IsNullOrEmpty(avatar))
        {
            _avatarImage.LoadFromUrl(avatar);
        }

    }
}

/*
 * At Start, shows its own GameObject only while the preference says the profile was not seen yet;
 * the public HideWarning deactivates it at any time.
 */
using UnityEngine;
using com.selrilio.core.services;
using wordox.model;
using wordox.utils;

public class ProfileWarningWidget : MonoBehaviour
{
    void Start()
    {
        if (!UserPreferenceUtils.haveSeenMyProfile())
        {
            ShowWarning();
        }
        else
        {
            HideWarning();
        }
    }

    void ShowWarning()
    {
        Debug.LogFormat("Profile Warning active");
        gameObject.SetActive(true);
    }

    public void HideWarning()
    {
        Debug.LogFormat("Profile Warning deactive");
        gameObject.SetActive(false);
    }
}

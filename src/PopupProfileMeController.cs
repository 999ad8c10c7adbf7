/*
 * Opens the local profile. The profile object stays hidden behind a spinner until
 * MyProfileController.Init reports both data sets loaded, and is then shown and ReadyProfil
 * raised; on failure the profile is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using wordox.model.dto;

public class PopupProfileMeController : MonoBehaviour
{
    public MyProfileController profileController;

    public void InitBeforeShow()
    {
        Svc<SvcSpinner>.Instance.showSpinner("ProfileCheck", false, false);
        // Kept inactive so its OnEnable runs only once the data is available.
        profileController.gameObject.SetActive(false);
        profileController.Init(
            (result) => {
                Svc<SvcSpinner>.Instance.hideSpinner("ProfileCheck", false, false);
                if (result)
                {
                    profileController.gameObject.SetActive(true);
                    Svc<SvcProfile>.Instance.ReadyProfil.Invoke();
                }
                else
                {
                    Svc<SvcProfile>.Instance.HideProfile();
                }
            }
        );
    }

    public void OnBackClick()
    {
        Svc<SvcProfile>.Instance.HideProfile();
    }
}

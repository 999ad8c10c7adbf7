/*
 * Popup presenting leagues, made visible once the current league rules have loaded. The static
 * IS_TUTORIAL_NEEDED flag is kept in user preferences and set to false when the rules arrive.
 * Configure stores the callback that OnQuit and HandleButtonContinue invoke, and OnDestroy drops
 * it.
 */
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using UnityEngine;
using UnityEngine.Events;
using wordox.model.dto;
using wordox.services;
using wordox.utils;

public class PopupLeaguesPresentationController : CanvasPopupController
{
    private UnityAction _onQuit;

    [SerializeField]
    private UGuiLocalize _presentation;

    private static string IS_TUTORIAL_NEEDED_KEY = "isMyFirstLeague";

    public static bool IS_TUTORIAL_NEEDED
    {
        get
        {
            // Reads true when no value is saved or when the saved value is anything but "2"; only
            // "2" reads as false.
            var value = true;
            var prefSvc = ServiceRepository.GetService<UserPreferenceService>(true);
            var hasBonusStr = prefSvc.LoadValue(IS_TUTORIAL_NEEDED_KEY);
            if (hasBonusStr != null)
            {
                value = !hasBonusStr.Equals("2");
            }
            return value;
        }
        private set
        {
            var prefSvc = ServiceRepository.GetService<UserPreferenceService>(true);
            // Stored as "1" for true and "2" for false.
            prefSvc.SaveValue(IS_TUTORIAL_NEEDED_KEY, value ? "1" : "2");
        }
    }

    void Start()
    {
        // Kept hidden until the rules arrive. If loading fails, the popup is turned on only so that
        // the quit callback can close it.
        gameObject.SetActive(false);
        Svc<SvcSpinner>.Instance.showSpinner("LoadPresentatin", true);
        Svc<SvcLeagues>.Instance.GetCurrentLeagueRulesNowOrLater(OnLeagueRulesObtained, () =>
        {
            Svc<SvcSpinner>.Instance.hideSpinner("LoadPresentatin", true, true);
            gameObject.SetActive(true);
            HandleButtonContinue();
        });

    }

    public void Configure(UnityAction OnQuit)
    {
        // Until this is set, OnQuit does nothing.
        _onQuit = OnQuit;
    }

    private void OnDestroy()
    {
        _onQuit = null;
    }

    public void OnQuit()
    {
        if (_onQuit != null)
        {
            _onQuit();
        }
    }

    void OnLeagueRulesObtained(LeagueClientRulesDto leagueInfo)
    {
        Svc<SvcSpinner>.Instance.hideSpinner("LoadPresentatin", true, true);
        // Saving false here makes the flag read false from now on.
        IS_TUTORIAL_NEEDED = false;
        gameObject.SetActive(true);

    }

    public void HandleButtonContinue()
    {
        OnQuit();
    }
}

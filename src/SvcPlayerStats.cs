/*
 * Caches the player's win and loss stats from the shared player-data base and decides when to show
 * the guest-account warning popup. The decision uses the total of won and lost games, two
 * configured thresholds and the game total last recorded in user preferences; the new total is
 * saved before the popup is shown. A level-up flag is kept in the same preferences as "1" or "0".
 */
using System;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using network;
using UnityEngine;
using UnityEngine.Events;
using wordox.model;
using wordox.model.dto;

// Service managing player STATS
public class SvcPlayerStats : SvcPlayerDataDtoBase<SvcPlayerStats, UserStatsResponseDto>
{
    protected override string GetLogColor() { return "#A000A0ff"; }

    public static void Refresh()
    {
        Svc<SvcPlayerStats>.Instance.LoadData();
    }

    // Long refresh time to prevent miss call with Win delta
    protected override double ExpirationTime { get { return Svc<SvcConfigManager>.Instance.PlayerStatsRefreshTime; }}

    protected override IRequest CreateRequest()
    {
        return Svc<SvcNetworkServices>.Instance.GetUserStats(new OnSuccess<UserStatsResponseDto>(OnDataDtoLoaded), new OnServiceError<ErrorResponseDto>(OnDefaultRetryError));
    }

    public int nbTotalGames
    {
        get { return (data == null) ? 0 : data.nbLostGames + data.nbWonGames; }
    }

    private static string HAS_LEVEL_UP_KEY = "hasLevelUp";
    public bool HAS_LEVEL_UP {
        get
        {
            bool hasLevelUp = false;

            var prefService = ServiceRepository.GetService<UserPreferenceService>();
            string result = prefService.LoadValue(HAS_LEVEL_UP_KEY);
            if(result != null)
            {
                // A missing key or any stored value other than "1" reads as false.
                hasLevelUp = result.Equals("1");
            }
            
            return hasLevelUp;
        }
        
        private set
        {
            var prefService = ServiceRepository.GetService<UserPreferenceService>();
            prefService.SaveValue(HAS_LEVEL_UP_KEY, value ? "1" : "0");
        }
    }

    private static readonly string HAS_SHOW_GUEST_WARNING_GAME_AMOUNT = "hasShowGuestWarningGameAmount";

    public int HasFinishedGame()
    {
        // Returns -1 when no stats are loaded, where nbTotalGames returns 0.
        return data == null ? -1 : data.nbWonGames + data.nbLostGames;
    }

    public bool ShowGuestWarningIfNeeded()
    {
        if (data == null)
        {
            return false;
        }
        
        // already saving data, no need to show
        if (AppContext.instance.localPlayer.hasIdAndFBToken())
        {
            return false;
        }

        int firstShowAmount = Svc<SvcConfigManager>.Instance.GuiPopupWarningGuestAccountFirst;
        int stepShowAmount  = Svc<SvcConfigManager>.Instance.GuiPopupWarningGuestAccountStep;
        
        // Zero or negative thresholds turn the warning off; a zero step would also make the
        // integer division below throw.
        if (firstShowAmount <= 0 || stepShowAmount <= 0)
        {
            LogWarning("[ShowGuestWarningIfNeeded] There is no right set value for GUI_POPUP_WARNING_GUEST_ACCOUNT. firstShowAmount = {0}, stepShowAmount = {1}", firstShowAmount, stepShowAmount);
            return false;
        }
        
        int hasShowValue = -1;
        var prefService = ServiceRepository.GetService<UserPreferenceService>();
        string result = prefService.LoadValue(HAS_SHOW_GUEST_WARNING_GAME_AMOUNT);
        if(result != null)
        {
            // A missing key keeps -1; a stored value that fails to parse becomes 0, since TryParse
            // sets its out value to zero on failure.
            int.TryParse(result, out hasShowValue);
        }

        // exit, has shown for the same amount of game
        if (nbTotalGames == hasShowValue)
        {
            return false;
        }
        
        // Rounds the total down to a multiple of the step. Example: first 3, step 5, stored 10: at
        // 12 games newShowValue is 10, not above 10, so nothing shows; at 15 games it is 15, above
        // 10, so the popup shows and 15 is saved.
        int stepCount = nbTotalGames / stepShowAmount;
        int newShowValue = stepCount * stepShowAmount;
        
        // Reaching exactly the first threshold shows the popup once and records that total.
        if (nbTotalGames == firstShowAmount && hasShowValue < nbTotalGames)
        {
            newShowValue = nbTotalGames;
        }
        else if (nbTotalGames > firstShowAmount && hasShowValue < newShowValue)
        {
            // nothing to do! just show it
        }
        else
        {
            // No rule to show, exit
            return false;
        }

        // Saved before the popup, so the total is recorded whichever button the player picks.
        prefService.SaveValue(HAS_SHOW_GUEST_WARNING_GAME_AMOUNT, newShowValue.ToString());
        
        // Dismissing does nothing; the other action starts the Facebook association check with
        // "Home".
        Svc<SvcPopup>.Instance.ShowAlertGuest(() => { },
            () => 
            {
                Svc<SvcFacebookAssociate>.Instance.CheckAssociate("Home");
            });

        return true;
    }
}

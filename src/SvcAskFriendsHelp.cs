/*
 * Player-data service that loads the local player's friend list from the network and turns it into
 * a gift-available flag. CanShowPopup combines that flag with player validity, connectivity, an
 * already open gift popup and a cooldown measured from a Unix timestamp kept in user preferences.
 * SaveLastShow writes that timestamp, and logging out resets it to zero.
 */
using com.selrilio.core.services;
using com.selrilio.core.preferences;
using com.selrilio.core.utils;
using network;
using System;
using System.Collections.Generic;
using wordox.model;
using wordox.model.dto;

public class SvcAskFriendsHelp : SvcPlayerDataDtoBase<SvcAskFriendsHelp, FacebookFriendsResponseDto>
{
    /// <summary>
    /// True only after a successful load returned at least one friend; false initially and after
    /// any error.
    /// </summary>
    private bool _giftAvailable;

    public SvcAskFriendsHelp() : base()
    {
    }

    protected override IRequest CreateRequest()
    {
        Dictionary<string, Object> containers = new Dictionary<string, Object>();
        containers.Add("playerId", AppContext.instance.localPlayerId);
        containers.Add("shortname", true);

        return Svc<SvcNetwork>.Instance.Send<FacebookFriendsResponseDto, ErrorResponseDto>("/facebook/friends", containers,
            dto =>
            {
                if (dto.friends != null && dto.friends.Count > 0)
                {
                    _giftAvailable = true;
                }
                else
                {
                    _giftAvailable = false;
                }
                OnDataDtoLoaded(dto);
            },
            error =>
            {
                _giftAvailable = false;
                OnDefaultRetryError(error);
            },
            true, true, false
        );
    }

    public bool IsGiftAvailable()
    {
        return _giftAvailable;
    }

    protected override string GetLogColor()
    {
        return "#FFFFFF";
    }

    private static string ASK_FRIENDS_LAST_SHOW_KEY = "tsPopupAskGiftShowed";

    /// <summary>
    /// Returns null when nothing is stored; the setter is private, so SaveLastShow and OnLoggedOut
    /// are the only writers.
    /// </summary>
    public static string ASK_FRIENDS_LAST_SHOW
    {
        get
        {
            string value = null;
            UserPreferenceService userPreferenceService = ServiceRepository.GetService<UserPreferenceService>(true);
            string tmpValue = userPreferenceService.LoadValue(ASK_FRIENDS_LAST_SHOW_KEY);
            if (tmpValue != null)
            {
                value = tmpValue;
            }
            return value;
        }
        private set
        {
            UserPreferenceService userPreferenceService = ServiceRepository.GetService<UserPreferenceService>(true);
            userPreferenceService.SaveValue(ASK_FRIENDS_LAST_SHOW_KEY, value);
        }
    }

    public void SaveLastShow()
    {
        ASK_FRIENDS_LAST_SHOW = DateTimeUtils.UnixTimeFromUtcNow().ToString();
    }

    protected override void OnLoggedOut()
    {
        // Zero makes the next cooldown check behave as if the popup was never shown.
        ASK_FRIENDS_LAST_SHOW = "0";
        base.OnLoggedOut();
    }

    public bool CanShowPopup()
    {
        if (!IsGiftAvailable())
        {
            return false;
        }

        Player player = AppContext.instance.localPlayer;
        if (!Player.isValid(player) || !player.hasIdAndFBToken())
        {
            return false;
        }

        if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
        {
            return false;
        }

        if (Svc<SvcPopup>.Instance.IsGiftPopupOpened())
        {
            return false;
        }

        long unixNow = DateTimeUtils.UnixTimeFromUtcNow();
        // Example: stored 1000, now 5000 and a cooldown of 3600 give diff 4000, which is greater
        // than 3600, so the popup is shown; a diff of exactly 3600 is not enough.
        long lastShowTime = ASK_FRIENDS_LAST_SHOW == null ? 0L : Convert.ToInt64(ASK_FRIENDS_LAST_SHOW);
        int unixCooldown = Svc<SvcConfigManager>.Instance.GuiCdPopupAskGiftFriend;

        long diff = unixNow - lastShowTime;
        if(diff > unixCooldown)
        {
            // The popup is shown here as a side effect; this method does not record the time, only
            // SaveLastShow does.
            Svc<SvcPopup>.Instance.ShowAskGiftPopup(true);
            return true;
        }
        return false;
    }

    protected override double ExpirationTime
    {
        get {
            return Svc<SvcConfigManager>.Instance.TimeRefreshAskFriendsHelp;
        }
    }

}

/*
 * Fetches the gift friends list from "/gifts/friends" through the shared player-data base class
 * and records whether any friend came back. CanShowPopup combines that flag with account and
 * network checks and a cooldown measured from a Unix timestamp kept in user preferences; when all
 * pass, it opens the send-gift popup itself. SaveLastShow records that timestamp, and logout
 * resets it to "0".
 */
using wordox.model.dto;
using network;
using UnityEngine;
using com.selrilio.core.services;
using wordox.model;
using System;
using com.selrilio.core.preferences;
using com.selrilio.core.utils;
using System.Collections.Generic;

public class SvcHelpFriends : SvcPlayerDataDtoBase<SvcHelpFriends, GiftFriendsListResponseDto>
{   
    const string NODE_GET_HELP_FRIENDS_LIST = "/gifts/friends";

    /// <summary>
    /// Stays false until a response lists at least one friend, and goes back to false on an empty
    /// list or an error.
    /// </summary>
    bool _giftAvailable = false;

    /*
     * Server request
     */
    //retrieve friend in game list
    protected override IRequest CreateRequest()
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("playerId", AppContext.instance.localPlayerId);

        // Each callback updates the gift flag before handing off to the base-class load or retry
        // handling.
        return Svc<SvcNetwork>.Instance.Send<GiftFriendsListResponseDto, ErrorResponseDto>(
            NODE_GET_HELP_FRIENDS_LIST,
            parameters,
            (dto) =>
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
            (error) =>
            {
                _giftAvailable = false;
                OnDefaultRetryError(error);
            },
            true, 
            true, 
            false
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

    /*
     * Keys
     */ 
    //timestamp of the last HLEP FRIENDS show
    static string HELP_FRIENDS_LAST_SHOW_KEY = "tsPopupHelpGiftShowed";
    /// <summary>
    /// Not prefixed by player id, so one timestamp is shared by every account on the device.
    /// Returns null when never saved.
    /// </summary>
    public static string HELP_FRIENDS_LAST_SHOW
    {
        get
        {
            string ts = null;
            var p = ServiceRepository.GetService<UserPreferenceService> ();
            var timestamp = p.LoadValue (HELP_FRIENDS_LAST_SHOW_KEY);
            if ( timestamp != null )
            {
                ts = timestamp;
            }
            return ts;
        }
        private set
        {
            var p = ServiceRepository.GetService<UserPreferenceService>();
            p.SaveValue(HELP_FRIENDS_LAST_SHOW_KEY, value);
        }
    }

    public void SaveLastShow()
    {
        // Stores the current UTC time as whole seconds since the Unix epoch, in text form.
        HELP_FRIENDS_LAST_SHOW = DateTimeUtils.UnixTimeFromUtcNow().ToString();
    }

    /*
     * Events
     */
    protected override void OnLoggedOut()
    {
        //show help friend again for any new account
        HELP_FRIENDS_LAST_SHOW = "0";
        // "0" makes the cooldown count from the epoch, so a new account passes the delay check at
        // once.
        base.OnLoggedOut();
    }

    //timestamp in seconds to refresh the data
    protected override double ExpirationTime
    {
        get
        {
            // Read from config on each access and cast to double.
            return (double)Svc<SvcConfigManager>.Instance.TimeRefreshHelpFriends;
        }
    }

    /// <summary>
    /// Requires a gift, a valid player with id and Facebook token, and network reach. It returns
    /// true only after opening the popup itself; SaveLastShow is not called here.
    /// </summary>
    public bool CanShowPopup()
    {
        bool isValidAccount = false;
        var p = AppContext.instance.localPlayer;
        if (Player.isValid(p) && p.hasIdAndFBToken() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            isValidAccount = true;
        }

        if(IsGiftAvailable() && isValidAccount)
        {
            long now = DateTimeUtils.UnixTimeFromUtcNow ();
            // Never saved counts as 0.
            long lastShow = ( HELP_FRIENDS_LAST_SHOW == null ) ? 0 : Convert.ToInt64( HELP_FRIENDS_LAST_SHOW );
            int cdBettweenPopup = Svc<SvcConfigManager>.Instance.GuiCdPopupHelpGiftFriend;
            long delay = now - lastShow;
            // check if popup can be show
            if(delay > cdBettweenPopup)
            {
				Svc<SvcPopup>.Instance.ShowSendGiftPopup(true);
                return true;
            }
        }
        return false;
    }
}

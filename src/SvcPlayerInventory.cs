/*
 * Caches the player's inventory of coins, jokers, rubies and ad-free state from the shared
 * player-data base and lets other services change it locally. Each setter ignores writes when
 * nothing is loaded or the value is unchanged; otherwise it sets _dirty, stores the value and
 * invokes _onDataChanged. FixedUpdate counts stopAdsUntil down in whole seconds. TryToChangeRuby
 * zeroes rubies locally and then asks the server to convert them, the response replacing the data
 * through OnDataDtoLoaded.
 */
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using network;
using wordox.utils;
using wordox.model;
using UnityEngine;
using UnityEngine.Events;
using wordox.game;
using wordox.game.util;
using wordox.model.dto;
using wordox.services;

// Service managing player's in game inventory
public class SvcPlayerInventory : SvcPlayerDataDtoBase<SvcPlayerInventory, UserInventoryResponseDto>
{
    protected override string GetLogColor() { return "teal"; }

    /// <summary>
    /// Fixed-step time gathered between whole-second decrements of stopAdsUntil.
    /// </summary>
    private float _lastFixedUpdate;
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if ( data != null && data.stopAdsUntil > 0L)
        {
            _lastFixedUpdate += Time.fixedDeltaTime;

            // Once at least one second has built up, its whole part is taken off stopAdsUntil and
            // the remainder is dropped. Example: 1.02 s takes off 1 and the 0.02 is lost when the
            // counter resets.
            if(_lastFixedUpdate >= 1)
            {
                data.stopAdsUntil -= (long)_lastFixedUpdate;

                // On reaching zero the value is clamped and stopAds is set false too, so the
                // stopAds getter then reads false.
                if(data.stopAdsUntil <= 0)
                {
                    data.stopAdsUntil = 0;
                    stopAds = false;
                    Debug.Log("NO MORE NO ADS");
                }

                _lastFixedUpdate = 0;
            }
        }
    }

    public static void Refresh()
    {
        Svc<SvcPlayerInventory>.Instance.LoadData();
    }

    protected override double ExpirationTime
    {
        get { return Svc<SvcConfigManager>.Instance.PlayerInventoryRefreshTimeNotif; }
    }

    protected override double ExpirationTimeNoNotif
    {
        get { return Svc<SvcConfigManager>.Instance.PlayerInventoryRefreshTimeNoNotif; }
    }

    public bool TryToChangeRuby()
    {
        // Needs IsAvailable and a positive ruby count; otherwise returns false and changes
        // nothing.
        if (IsAvailable)
        {
            int rubis = rubyCount;
            if(rubis > 0)
            {
                // Rubies are zeroed locally before the request, and the information popup shows
                // right away without waiting for the server.
                rubyCount = 0;
                ChangeRuby();
                WordoxAppRoot.root.showInformationCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.RubyConverter"), null);

                return true;
            }
        }

        return false;
    }

    public void ChangeRuby()
    {
        // A pending inventory request is cancelled before the ruby-change request takes its place
        // in _activeRequest.
        if(_activeRequest != null)
        {
            _activeRequest.Cancel();
        }

        _onDataUpdating.Invoke();//Set view be updated during request
        _activeRequest = Svc<SvcNetworkServices>.Instance.RubyChange(
            new OnSuccess<UserInventoryResponseDto>(OnDataDtoLoaded),
            new OnServiceError<ErrorResponseDto>(OnDefaultRetryError)
        );
        _dirty = true; //Force update data
    }

    // Credentials of the player that the inventory to load
    protected override IRequest CreateRequest()
    {
        return Svc<SvcNetworkServices>.Instance.GetUserInventory(new OnSuccess<UserInventoryResponseDto>(OnDataDtoLoaded), new OnServiceError<ErrorResponseDto>(OnDefaultRetryError));
    }

    public int jokerCount
    {
        get { return (data != null) ? data.jokerCount : 0; }
        set
        {
            if (data == null)
            {
                LogError("try to set data to inexistant inventory");
                return;
            }

            // Equal values return early, so a no-op write sets neither _dirty nor a change event;
            // the other setters follow the same pattern.
            if (value == data.jokerCount)
                return;

            _dirty = true;
            data.jokerCount = value;
            _onDataChanged.Invoke();
        }
    }

    public int coinsCount
    {
        get { return (data != null) ? data.coinsCount : 0; }
        set
        {
            if (data == null)
            {
                LogError("try to set data to inexistant inventory");
                return;
            }

            if (value == data.coinsCount)
                return;

            _dirty = true;
            data.coinsCount = value;
            _onDataChanged.Invoke();
        }
    }

    public int rubyCount
    {
        get { return (data != null) ? data.rubyCount : 0; }
        set
        {
            if (data == null)
            {
                LogError("try to set data to inexistant inventory");
                return;
            }

            if (value == data.rubyCount)
                return;

            _dirty = true;
            data.rubyCount = value;
            _onDataChanged.Invoke();
        }
    }

    public long stopAdsUntil
    {
        get { return (data != null) ? data.stopAdsUntil : 0; }
        set
        {
            if (data == null)
            {
                LogError("try to set data to inexistant inventory");
                return;
            }

            if (value == data.stopAdsUntil)
                return;

            _dirty = true;
            data.stopAdsUntil = value;
            _onDataChanged.Invoke();
        }
    }

    public bool stopAds
    {
        // True when either the stopAds flag is set or stopAdsUntil is still positive.
        get { return (data != null) && (data.stopAds || data.stopAdsUntil > 0); }
        set
        {
            if (data == null)
            {
                LogError("try to set data to inexistant inventory");
                return;
            }

            // Compares with the stored flag only, not with the combined value the getter returns.
            if (value == data.stopAds)
                return;

            _dirty = true;
            data.stopAds = value;
            _onDataChanged.Invoke();
        }
    }
}

/// <summary>
/// Subscribes to login and logout; both call ClearData, and login then calls LoadData with the
/// player's id.
/// </summary>
public class SvcPlayerNativeInformations : Svc<SvcPlayerNativeInformations>
{
    public virtual void Init(AuthService auth)
    {
        auth.onLoginSuccess += OnLoggedIn;
        auth.onLogoutSuccess += OnLoggedOut;

        ClearData();
    }

    protected virtual void OnLoggedIn(Player player)
    {
        ClearData();
        LoadData(player.playerId);
    }

    protected virtual void OnLoggedOut()
    {
        ClearData();
    }

    protected void LoadData(long playerId)
    {
    }

    protected void ClearData()
    {
    }

}

/*
 * Holds the player's free gifts list, loaded only for players with an id and a Facebook token, and
 * batches gift acceptance. AcceptGift credits the coins and jokers to the inventory at once and
 * queues the gift id; FixedUpdate counts the buffer delay down and, at zero, removes the queued
 * gifts from the local list and sends them in one AcceptGifts call. While ids are queued the base
 * FixedUpdate is skipped, and count subtracts the queue so accepted gifts stop counting before the
 * server call.
 */
using System;
using System.Collections.Generic;
using network;
using UnityEngine;
using wordox.model;
using wordox.model.dto;
using wordox.services;
using Object = System.Object;

// Service managing player's list of free gifts
public class SvcPlayerGifts : SvcPlayerDataDtoBase<SvcPlayerGifts, FreeGiftingResponseDto>
{
    protected override string GetLogColor() { return "#028280ff"; }

    public static void Refresh()
    {
        Svc<SvcPlayerGifts>.Instance.LoadData();
    }

    // Gifts are only accessible to players with a Facebook account
    protected override void OnLoggedIn(Player player)
    {
        // Without an id and Facebook token the base login handling is skipped and _accessible
        // becomes false, which makes ForceAcceptGifts return early.
        if (player.hasIdAndFBToken())
            base.OnLoggedIn(player);
        else
            _accessible = false;
    }

    /// <summary>
    /// Seconds left before the queued gifts are sent; reset to the configured buffer time on each
    /// new AcceptGift, so the batch goes out only after that long with no new gift.
    /// </summary>
    private double _acceptingGitDelay = 0;
    private readonly List<string> _acceptingGiftList = new List<string>();

    public override void FixedUpdate()
    {
        if (_acceptingGiftList.Count > 0)
        {
            _acceptingGitDelay -= Time.deltaTime;
            if (_acceptingGitDelay <= 0)
            {
                AcceptGifts(_acceptingGiftList);
                _acceptingGiftList.Clear();
                _onDataChanged.Invoke(); // refresh to display accepting gifts
            }
        }
        else
        {
            // The base FixedUpdate runs only while no gift is queued.
            base.FixedUpdate();
        }
    }

    public override void OnApplicationPause(bool isPaused)
    {
        // Resuming the app zeroes the delay so queued gifts are sent on the next FixedUpdate.
        if (!isPaused)
            ForceAcceptGifts();
    }

    // Limit the number of successful network calls ("RESULT" result status, but httstatus could be 200 or 0)
    protected override double ExpirationTime { get { return Svc<SvcConfigManager>.Instance.PlayerGiftsRefreshTime; }}

    // Credentials of the player that the gifts to load
    protected override IRequest CreateRequest()
    {
        return Svc<SvcNetworkServices>.Instance.GetFreeGiftList(new OnSuccess<FreeGiftingResponseDto>(OnDataDtoLoaded), new OnServiceError<ErrorResponseDto>(OnDefaultRetryError));
    }

    private void AcceptGifts(List<string> ids)
    {
        if ((ids == null) || (ids.Count <= 0))
            return;

        // Gifts leave the local list before the server call; success refreshes the inventory,
        // failure goes to the app-wide handler.
        foreach(string id in ids)
            RemoveGift(id);
        
        _onDataChanged.Invoke(); // refresh to display accepting gifts

        Svc<SvcNetworkServices>.Instance.AcceptGifts(
            AppContext.instance.localPlayerId, ids,
            new OnSuccess<AcceptGiftResponseDto>(HandleOnAcceptGiftSuccess),
            new OnServiceError<ErrorResponseDto>(HandleOnResponseError));
    }

    private void HandleOnAcceptGiftSuccess(AcceptGiftResponseDto response)
    {
        SvcPlayerInventory.Refresh();
    }

    private void HandleOnResponseError(ErrorResponseDto errRespDto)// handle gift service call failed
    {
        WordoxAppRoot.root.errorResponseHandler.handleError(errRespDto);
    }

    public int count
    {
        // Example: 5 loaded gifts with 2 queued gives 3; Mathf.Max keeps the result at 0 or above.
        get { return (((data != null) && (data.gifts != null)) ? Mathf.Max(0, data.gifts.Count - _acceptingGiftList.Count) : 0); }
    }

    public List<MessageDto> gifts
    {
        get { return (data != null) ? data.gifts : null; }
    }

    public void AcceptGift(GiftMessageDto dto)
    {
        // A second accept of the same id is ignored, so its coins and jokers are credited only
        // once.
        if (_acceptingGiftList.Contains(dto.id))
            return;
        _acceptingGiftList.Add(dto.id);
        _acceptingGitDelay = Svc<SvcConfigManager>.Instance.AcceptingGiftBufferTime; // Force network call later
        _onDataChanged.Invoke(); // refresh to display accepting state
        Svc<SvcPlayerInventory>.Instance.coinsCount += dto.coins;
        Svc<SvcPlayerInventory>.Instance.jokerCount += dto.jokers;
        Svc<SvcPlayerInventory>.Instance.AcceptErrors(); // After increasing coins amount, for correct order in push notifications
    }

    public void ForceAcceptGifts()
    {
        if (!_accessible || _acceptingGiftList.Count == 0)
            return;

        _acceptingGitDelay = 0;
    }

    private void RemoveGift(string id)
    {
        if ((data != null) && (data.gifts != null))
        {
            GiftMessageDto dto = null;
            foreach (var it in data.gifts)
            {
                // Only GiftMessageDto entries can match; other MessageDto types become null
                // through the as cast and are skipped.
                GiftMessageDto gf = it as GiftMessageDto;
                if ((gf != null) && gf.id == id)
                {
                    dto = gf;
                    break;
                }
            }

            if (dto != null)
                data.gifts.Remove(dto);
            else
                LogWarning("cannot remove gift {0}", id);
        }
    }
}

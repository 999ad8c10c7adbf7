/*
 * Keeps the cached list of the player's friends with their stats, loaded through the shared
 * player-data base with the request built in CreateRequest, and wraps the add, remove and block
 * network calls. Each call takes success and failure callbacks from the caller. On success, or on
 * error codes that count as success, the cached list is brought in line: a full reload through
 * LoadData after adding, or deletion of the single local entry after removing. Blocking a player
 * triggers reloads of the game list, this list and the player stats, and leaves the game board for
 * Home when it is open.
 */
using System;
using System.Collections.Generic;
using network;
using UnityEngine;
using UnityEngine.Events;
using wordox.game.util;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.services;

// Service managing player FRIENDS stats
public class SvcPlayerFriendsStats : SvcPlayerDataDtoBase<SvcPlayerFriendsStats, FriendsStatsListResponseDto>
{
    protected override string GetLogColor() { return "#D000D0ff"; }

    public static void Refresh()
    {
        // Static entry point other services use, for example after a resigned game, to reload
        // through the singleton instance; unlike SvcPlayerGames.Refresh it does not zero
        // _lastGoodResultTime first.
        Svc<SvcPlayerFriendsStats>.Instance.LoadData();
    }

    // Limit the number of successful network calls ("RESULT" result status, but httstatus could be 200 or 0)
    protected override double ExpirationTime
    {
        // Read from remote config on each access, so a changed config value applies at the next
        // check.
        get { return Svc<SvcConfigManager>.Instance.PlayerFriendsStatsRefreshTime; }
    }

    protected override IRequest CreateRequest()
    {
        // Both callbacks are base-class handlers: the loaded DTO goes to OnDataDtoLoaded and any
        // failure to OnDefaultRetryError.
        return Svc<SvcNetworkServices>.Instance.GetFriendsUserStats(new OnSuccess<FriendsStatsListResponseDto>(OnDataDtoLoaded), new OnServiceError<ErrorResponseDto>(OnDefaultRetryError));
    }

    public FriendsStatsListItemDto GetFriend(string publicId)
    {
        if ((data != null) && (data.items != null))
        {
            // Scans from the end, so if a publicId appeared twice the later entry is returned;
            // null when nothing is loaded or no entry matches.
            for (int i = data.items.Count-1; i >= 0; --i)
            {
                FriendsStatsListItemDto dto = data.items[i];
                if (dto.publicId == publicId)
                    return dto;
            }
        }
        return null;
    }

    public void AddFriend(string publicId, UnityAction OnAdded, UnityAction OnFail)
    {
        Svc<SvcNetworkServices>.Instance.NewFriend(publicId,
            new OnSuccess<AddFriendResponseDto>(response =>
            {
                // The caller is notified before the reload is started, so it does not wait for the
                // new list.
                OnAdded();

                LoadData();
            }),
            new OnServiceError<ErrorResponseDto>(error =>
            {
                // These two codes still count as added for the caller, and the list is then
                // reloaded.
                if (error.code.Equals("FR0001") || error.code.Equals("FR0002"))
                {
                    OnAdded();
                    // Reloads the list so the cached data matches the server.
                    LoadData();
                }
                else if (error.code.Equals("FR0000"))
                {
                    // The popup is keyed "CantAddFriend" so its close action removes that same
                    // popup; FR0000 and PB0000 differ only in the message text.
                    Svc<SvcPopup>.Instance.ShowErrorMesagePopup("CantAddFriend", LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"), LocaleUtils.Get("Txt.Popup.Message.TooManyFriends.CantAddFriend"), () => Svc<SvcPopup>.Instance.ClosePopupImmediatly("CantAddFriend"));
                    OnFail();
                }
                else if (error.code.Equals("PB0000"))
                {
                    Svc<SvcPopup>.Instance.ShowErrorMesagePopup("CantAddFriend", LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"), LocaleUtils.Get("Txt.Popup.Message.BlockedPlayer.CantAddFriend"), () => Svc<SvcPopup>.Instance.ClosePopupImmediatly("CantAddFriend"));
                    OnFail();
                }
                else
                {
                    // Any other code goes to the app-wide handler, and the caller still gets
                    // OnFail.
                    WordoxAppRoot.root.errorResponseHandler.handleError(error);
                    OnFail();
                }
            })
        );
    }

    public void RemoveFriend(string publicId, UnityAction OnRemoved, UnityAction OnFail)
    {
        Svc<SvcNetworkServices>.Instance.DeleteFriend(publicId,
            new OnSuccess<DeleteFriendResponseDto>(response =>
            {
                OnRemoved();

                // Uses the id returned by the server, not the argument, and drops the entry
                // locally instead of reloading the whole list.
                RemoveFriend(response.friendId);
            }),
            new OnServiceError<ErrorResponseDto>(error =>
            {
                // FR0003 is handled like success: the caller is told the friend was removed and
                // the local entry is dropped using the requested publicId.
                if (error.code.Equals("FR0003"))
                {
                    OnRemoved();
                    RemoveFriend(publicId);
                }
                else
                {
                    WordoxAppRoot.root.errorResponseHandler.handleError(error);
                    OnFail();
                }
            })
        );
    }

    /// <summary>
    /// Private overload, picked by its single argument. Needs data and data.items to be loaded;
    /// Find returns only the first match, and FireDataChanged is raised only when an entry was
    /// actually removed.
    /// </summary>
    private void RemoveFriend(string publicId)
    {
        FriendsStatsListItemDto dto = data.items.Find(it => { return it.publicId == publicId; });
        if (dto != null)
        {
            data.items.Remove(dto);
            FireDataChanged();
        }
        else
            LogWarning("Cannot find remove warning");
    }

    public void BlackListFriend(string publicId, UnityAction OnBlackList, UnityAction OnFail)
    {
        Svc<SvcNetworkServices>.Instance.BlackListFriend(publicId,
            new OnSuccess<BlockPlayerResponseDto>(
                (dto) =>
                {
                    // OnBlackList runs whether or not the server reports success; success false
                    // only shows the already-blocked popup.
                    OnBlackList();
                    if (dto.success)
                    {
                        // Game list, this friends list and player stats are all reloaded, and an
                        // open game board is left for Home with a forced reload.
                        SvcPlayerGames.Refresh();
                        Refresh();
                        SvcPlayerStats.Refresh();
                        if (WordoxAppRoot.root.getCurrentLevelName().Equals("Gameboard"))
                        {
                            WordoxAppRoot.root.switchToLevel("Home", ViewConstants.ForceReload);
                        }
                    }
                    else
                    {
                        Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup("AlreadyBlackList", LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"), LocaleUtils.Get("Txt.Popup.BlackList.Block.AlreadyBlock"), () => Svc<SvcPopup>.Instance.ClosePopupImmediatly("AlreadyBlackList"));
                    }
                }),
            new OnServiceError<ErrorResponseDto>(
                (error) =>
                {
                    // Errors only notify the caller; no popup or app-wide handler runs here.
                    OnFail();
                }));
    }
}

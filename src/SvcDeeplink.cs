/*
 * Handles incoming deeplinks and turns an invite link into a friend game request. DeeplinkManager
 * passes URLs to deeplinkReceived, which stores the URL and calls ConsumeLaunchUrl right away.
 * ConsumeLaunchUrl only acts once AuthService reports a login; until then the URL stays pending.
 * It parses the URL with a regex, starts a game through the app root's game launcher, and clears
 * the URL. Game creation errors come back to onCreateGameError, which may retry using the opponent
 * and bet stored by the last parse.
 */
using System;
using UnityEngine;
using com.selrilio.core.services;
using wordox.model.dto;
using wordox.services;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using wordox.model;
using wordox.game.util;
using network;


public class SvcDeeplink : Svc<SvcDeeplink>
{
    /// <summary>
    /// Pending deeplink. It stays set while the user is logged out so it can be consumed later, and
    /// it is cleared once it is parsed or rejected.
    /// </summary>
    private string _launchUrl;
    /// <summary>
    /// Opponent and bet from the last invite. They outlive the game request so the coin-shop retry
    /// in onCreateGameError can reuse them, and each ConsumeLaunchUrl resets them first.
    /// </summary>
    private string _opponentId;
    private string _betId;
    /// <summary>
    /// Mirrors AuthService login and logout; ConsumeLaunchUrl processes nothing while it is false.
    /// </summary>
    private bool _accessible;

    public SvcDeeplink()
    {

    }   

    public void Init(AuthService auth)
    {
        
        // Login tracking is wired before the DeeplinkManager lookup, so it still works when that
        // object or its component is missing.
        auth.onLoginSuccess += new Action<Player>(this.OnLoggedIn);
        auth.onLogoutSuccess += new Action(this.OnLoggedOut);
        GameObject deeplinkManagerParam = GameObject.Find("DeeplinkManager");
        if (deeplinkManagerParam == null)
        {
            this.LogWarning("cannot find DeeplinkManager", new object[0]);
            return;
        }

        DeeplinkManager deeplinkManager = deeplinkManagerParam.GetComponent<DeeplinkManager>();
        if(deeplinkManager == null)
        {
            this.LogWarning("cannot find DeeplinkManager component on deeplinkManagerObject", new object[0]);
            return;
        }

        deeplinkManager.onDeeplinkReceived.AddListener(deeplinkReceived);

        // A URL the app was launched with is processed now. If nobody has logged in yet, it simply
        // stays pending in _launchUrl.
        if(!String.IsNullOrEmpty(deeplinkManager.launchUrl))
        {
            this.deeplinkReceived(deeplinkManager.launchUrl);
        }
    }

    public void deeplinkReceived(string launchUrl)
    {
        _launchUrl = launchUrl;
        ConsumeLaunchUrl();
    }

    public bool HasLaunchUrlToConsume()
    {
        return !String.IsNullOrEmpty(_launchUrl);
    }

    public void ConsumeLaunchUrl()
    {
        _opponentId = _betId = null;

        // Returning here leaves _launchUrl untouched, so HasLaunchUrlToConsume stays true and a
        // later call can still process the link.
        if(!_accessible)
        {
            this.LogWarning("ignored deeplink : user not logged", new object[0]);
            return;
        }

        if (String.IsNullOrEmpty(_launchUrl))
        {
            this.LogWarning("ignored deeplink : empty data", new object[0]);
            return;
        }

        //wordox://invite/?659284024
        Regex regex = new Regex(@"wordox://(?<method>[\w]*)(\?((?<params>[\w]*)&?)*)?");
        if(!regex.IsMatch(_launchUrl))
        {
            this.LogWarning("ignored deeplink : incorrect data {0}", _launchUrl);
            _launchUrl = null;
            return;
        }

        Match match = regex.Match(_launchUrl);
        string method = match.Groups["method"].Value;
        List<string> parameters = new List<string>();
        foreach (Capture parameter in match.Groups["params"].Captures)
        {
            // Empty captures and values starting with "adjust" are dropped. The positional reads
            // below therefore count only the values that remain.
            if(!String.IsNullOrEmpty(parameter.Value) && !parameter.Value.StartsWith("adjust"))
            {
                parameters.Add(parameter.Value);
            }
        }

        // Only "invite" is acted on. Any other method falls through, and the URL is still cleared
        // below.
        switch(method)
        {
            case "invite":
                // The first value is the opponent and an optional second value is the bet. With
                // "invite?123", the opponent is "123" and the bet is null.
                if(parameters.Count > 0)
                {
                    _opponentId = parameters[0];
                    if(parameters.Count > 1)
                    {
                        _betId = parameters[1];
                    }
                    else
                    {
                        _betId = null;
                    }
                    WordoxAppRoot.root.gameLauncher.createGameAndStart(GameType.FRIEND_CODE, _opponentId, _betId, true,onCreateGameError);
                }
                else
                {
                    this.LogWarning("ignored invite deeplink : incorrect parameters {0}", _launchUrl);
                }
                break;
        }
        // The URL is cleared for both handled and ignored methods, so the same link is not
        // processed twice.
        _launchUrl = null;
    }

    /// <summary>
    /// Handles three server error codes with their own responses. Any other code, and a null
    /// response, falls through to a generic localized error popup.
    /// </summary>
    void onCreateGameError(ErrorResponseDto errRespDto)
    {
        bool handled = false;
        if (errRespDto != null)
        {
            handled = true;
            // Refreshes the inventory and offers the coin shop. Confirming there resends the same
            // game request from the stored _opponentId and _betId; cancelling only logs.
            if ("GA0003".Equals(errRespDto.code))
            {
                SvcPlayerInventory.Refresh();
                Svc<SvcSpecialShop>.Instance.ShowNoMoreCoinsPopup(() =>
                {
                    WordoxAppRoot.root.gameLauncher.createGameAndStart(GameType.FRIEND_CODE, _opponentId, _betId, true,onCreateGameError);
                }, () =>
                {
                    Debug.LogWarningFormat("failed payment : cancel");
                });
            }
            else if ("ID1007".Equals(errRespDto.code))
            {
                WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.FriendCodeSearchError"), () => { });
            }
            else if ("PB0001".Equals(errRespDto.code))
            {
                // Friend stats are refreshed before the blocked-player message is shown.
                SvcPlayerFriendsStats.Refresh();
                WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.Get("Txt.Popop.Message.BlockedPlayer"), () => { });
            }
            else
            {
                handled = false;
            }
        }

        if (!handled)
        {
            string message = LocaleUtils.GetError(errRespDto, 200, string.Empty);
            WordoxAppRoot.root.showErrorCanvasPopup(message);
        }
    }

    protected virtual void OnLoggedIn(Player player)
    {
        _accessible = true;
    }

    protected virtual void OnLoggedOut()
    {
        _accessible = false;
    }
}

/*
 * A menu for starting a new game. Each button handler logs a NewGame event with a mode label, then
 * opens that mode's screen unless TutorialView.ShowTutoIfNeeded returns true for the mode's key.
 * The Facebook-only menu entries are shown or hidden in OnAwake, from whether the local player
 * holds a Facebook token. Pass-and-play adds a warning popup on first use and then starts the game
 * directly instead of switching level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.utils;
using wordox.game.util;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewGameView : WordoxViewManager
{
#pragma warning disable 649
    [SerializeField]
    List<GameObject> _facebookMenuEntries;
#pragma warning restore 649

    protected override void OnStart()
    {
        setInitialized(true);
    }

    protected override void OnAwake()
    {
        // Read only here, so the entries keep this visibility until OnAwake runs again.
        bool hasToken = AppContext.instance.localPlayer.hasFBToken();
        _facebookMenuEntries.ForEach(e => e.SetActive(hasToken));
    }

    public void HandleBtnPlayRandom()
    {
        WordoxEvents.NewGame("RandomOpponent");
        // A true result means the tutorial took over, so the level switch is skipped; every
        // handler below follows the same pattern.
        if (!TutorialView.ShowTutoIfNeeded("PlayRandom", null))
        {
            WordoxAppRoot.root.switchToLevel(ViewConstants.LevelName.BetChoice, BetChoiceView.CreateInitMatchmakingParam());
        }
    }

    public void HandleBtnPlayFriendCode()
    {
        WordoxEvents.NewGame("FriendCode");
        if (!TutorialView.ShowTutoIfNeeded("PlayFriendCode", null))
        {
            WordoxAppRoot.root.switchToLevel(ViewConstants.LevelName.AddWordoxFriend);
        }
    }

    public void HandleBtnPlayFbFriends()
    {
        // Needs both a player id and a Facebook token; if either is missing, the press does
        // nothing, not even the NewGame event.
        if (AppContext.instance.localPlayer != null && AppContext.instance.localPlayer.hasIdAndFBToken())
        {
            WordoxEvents.NewGame("FacebookFriends");
            if (!TutorialView.ShowTutoIfNeeded("PlayFbFriends", null))
            {
                WordoxAppRoot.root.switchToLevel(ViewConstants.LevelName.PartyWithFbFriends);
            }
        }
    }

    public void HandleBtnPlayFavoriteOpponents()
    {
        WordoxEvents.NewGame("FavoritesOpponents");
        if (!TutorialView.ShowTutoIfNeeded("PlayFavoriteOpponents", null))
        {
            WordoxAppRoot.root.switchToLevel(ViewConstants.LevelName.PartyWithFavoriteOrLastOpponents, PartyWithFavoriteOrLastOpponentsView.CreateInitFavoriteOpponentsParam());
        }
    }

    public void HandleBtnPlayLastOpponents()
    {
        WordoxEvents.NewGame("LastOpponents");
        if (!TutorialView.ShowTutoIfNeeded("PlayLastOpponents", null))
        {
            WordoxAppRoot.root.switchToLevel(ViewConstants.LevelName.PartyWithFavoriteOrLastOpponents, PartyWithFavoriteOrLastOpponentsView.CreateInitLastOpponentsParam());
        }
    }


    public void HandleBtnPlayLocal()
    {

        WordoxEvents.NewGame("PassAndPlay");


        // The flag is stored only on confirm, so cancelling leaves it unset and the warning
        // appears again on the next press.
        if (!UserPreferenceUtils.isWarnPopupAboutLocalGameShowed())
        {
            string popupName = "warnPopupAboutLocalGame";
            Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(popupName,
                                                            LocaleUtils.Get("Txt.Popup.WarnAboutLocalGame.Title"),
                                                            LocaleUtils.Get("Txt.Popup.WarnAboutLocalGame.Message"),
                                                            () =>
                                                            {
                                                                // Confirm path: close the popup, save that the
                                                                // warning was seen, then continue the same way as
                                                                // the already-warned branch.
                                                                Svc<SvcPopup>.Instance.ClosePopup(popupName, true);
                                                                UserPreferenceUtils.setWarnPopupAboutLocalGameShowed();
                                                                PlayLocal();
                                                            },
                                                            LocaleUtils.Get("Txt.Popup.WarnAboutLocalGame.Valid"),
                                                            () =>
                                                            {
                                                                // Cancel only closes the popup; no game is started.
                                                                Svc<SvcPopup>.Instance.ClosePopup(popupName, false);
                                                            },
                                                            LocaleUtils.Get("Txt.Popup.WarnAboutLocalGame.Cancel")
                                                            );
        }
        else
        {
            PlayLocal();

        }
    }


    private void PlayLocal()
    {
    
       // Both the confirm path and the already-warned path end here, so the tutorial check always
       // comes after the warning.
       if (!TutorialView.ShowTutoIfNeeded("PlayLocal", null))
       {
            // Unlike the other modes, no level switch happens: the game launcher creates and
            // starts a pass-and-play game at once.
            WordoxAppRoot.root.gameLauncher.createGameAndStart (wordox.model.GameType.PASS_AND_PLAY, null, null, false, null);
       }
    }
}

/*
 * Profile screen for another player, built on the shared profile base. Init fills everything from
 * one PlayerProfileResponseDto: level and medal, name, stats, picture, the score against the local
 * player, and the state of the play button, block option and favorite flag. Init also keeps the
 * friend code, picture URL and level in the base's fields, which OnPlayClick and the block and
 * report actions read later. Most actions raise a WordoxEvents call before doing their work.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model.dto;
using System;
using DG.Tweening;
using wordox.model;
using wordox.game.util;

public class PopupProfileOtherController : CommonProfileController
{
    #region // animator
    [Header("animator")]
    public Animator _animator;
    #endregion


    #region // favorite
    [Header("favorite")]
    public FavoriteController _favoriteController;
    #endregion


    #region // against stats

    [Header("against stats")]
    public StatsHistoryController _statsHistoryController;

    #endregion against stats


    #region //level
    [Header("")]
    public ApplyLevelImage _theirLevel;

    public ApplyMedalImage _theirMedal;
    #endregion


    #region // blacklist
    [Header("blacklist")]
    public GameObject _blackListProfile;

    #endregion


    #region // playable
    [Header("playable")]
    public GameObject _playButton;
    #endregion


    #region // sounds
    [Header("sounds")]
    [SerializeField]
    AudioSource _favoriteAudio;

    [SerializeField]
    AudioSource _unfavoriteAudio;

    private byte _playFavoriteSoundValue;
    #endregion


    #region // actions
    private bool _isUserAction;
    private bool _playButtonVisible;
    private bool _isAutoAddAvailable;
    #endregion


    public void Init(string friendCode, string name, PlayerProfileResponseDto playerProfile, bool isPlayVisible, bool isAutoAddAvailable)
    {
		WordoxEvents.OpponentProfile ();

        // The medal is looked up once by friend code and reused for both the header and the
        // head-to-head panel.
        _theirLevel.Init(playerProfile.level);
        MedalTypeDto opponentMedal = Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(friendCode);
        _theirMedal.medalType = opponentMedal;

        _level = playerProfile.level;

        _isAutoAddAvailable = isAutoAddAvailable;

        _playButtonVisible = isPlayVisible;

        _friendCode = friendCode;

        SetName(name);

        UpdateStats(playerProfile.nbWonGames, playerProfile.nbLostGames, playerProfile.nbWonCoins, playerProfile.leagueLevel, playerProfile.leagueCups, playerProfile.medals);

        _pictureUrl = playerProfile.opponentPictureUrl;
        LoadPicture(_pictureUrl);

        _statsHistoryController.SetScore(playerProfile.nbWonGamesAgainstHim, playerProfile.nbLostGamesAgainstHim);
        // The local player's level falls back to 0 while SvcPlayerStats has no data.
        _statsHistoryController.SetPlayerInfos(AppContext.instance.localPlayer.pictureUrl, (Svc<SvcPlayerStats>.Instance.data != null) ? Svc<SvcPlayerStats>.Instance.data.level : 0, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(AppContext.instance.localPlayer.publicId));
        _statsHistoryController.SetOpponentInfos(playerProfile.opponentPictureUrl, playerProfile.level, opponentMedal);

        // Visibility of the block option comes from the config service, not from the profile.
        _blackListProfile.SetActive(Svc<SvcConfigManager>.Instance.BlackList);

        // The animator's Playable flag and the button's active state both follow isPlayVisible.
        _animator.SetBool("Playable", _playButtonVisible);
        _playButton.SetActive(_playButtonVisible);

        bool isFriend = playerProfile.areAlreadyFriends;

        _favoriteController.Init(isFriend, friendCode);
        // The friend state drives the animator's isFavorite flag.
        setOpponentRelationship(isFriend);
    }

    private void SetName(string name)
    {
        base.SetName(false, name);
    }

    /// <summary>
    /// Adds the zoom event on top of the base behaviour, which shows the overlay and registers
    /// back-button closing.
    /// </summary>
    public override void OpenWidePicture()
    {
        base.OpenWidePicture();
        WordoxEvents.OpponentProfileZoom();
    }

    public void OpenReport()
    {
        WordoxEvents.OpponentProfileProblem();
    }

    #region // friends managements

    /// <summary>
    /// Blocking needs two confirmations: a first popup keyed BlackListProfileCoinsLose, then a
    /// second keyed BlackListProfile. Each popup is closed by its key before the next step, and
    /// cancelling either one closes it and stops. Only after both does SvcPlayerFriendsStats block
    /// the friend code; success closes the profile, and failure shows an error popup that closes
    /// itself when dismissed.
    /// </summary>
    public void BlackListProfile()
    {
        WordoxEvents.OpponentProfileBlock();

        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(
            "BlackListProfileCoinsLose",
            LocaleUtils.Get("Txt.Popup.BlackList.LoseCoin.Title"),
            LocaleUtils.Get("Txt.Popup.BlackList.LoseCoin.Message"),
            () => {
                Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfileCoinsLose");

                Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(
                    "BlackListProfile",
                    LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"),
                    LocaleUtils.Get("Txt.Popup.BlackList.Block.Message"),
                    () => {
                        Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfile");

                        Svc<SvcPlayerFriendsStats>.Instance.BlackListFriend(_friendCode,
                            () => {
                                OnBackClick();
                            },
                            () => {
                                Svc<SvcPopup>.Instance.ShowErrorMesagePopup("noBlackList",
                                    LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"),
                                    LocaleUtils.Get("Txt.Popup.BlackList.Block.MessageError"),
                                    () => {
                                        Svc<SvcPopup>.Instance.ClosePopupImmediatly("noBlackList");
                                    }
                                );
                            }
                        );
                    },
                    null,
                    () => {
                        Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfile");
                    }
                );
            },
            null,
            () => {
                Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfileCoinsLose");
            }
        );
    }

    public void ReportProfile()
    {
        WordoxEvents.OpponentProfileReport();
        // Reports go through the support service using the friend code stored by Init.
        Svc<SvcSupport>.Instance.ReportProfile(_friendCode);
    }
    /// <summary>
    /// Public, so other code can update the favorite flag after Init.
    /// </summary>
    public void setOpponentRelationship(bool isFriend)
    {
        _animator.SetBool("isFavorite", isFriend);
    }

    #endregion

    public void OnBackClick()
    {
        Svc<SvcProfile>.Instance.HideProfile();
    }

    #region //playnow
    public void OnPlayClick()
    {
		WordoxEvents.OpponentProfilePlay();

        // Switches to the BetChoice level with the stored friend code, the displayed name, the
        // picture URL and level from Init, and the auto-add flag.
        WordoxAppRoot.root.switchToLevel("BetChoice", BetChoiceView.CreateInitFriendCodeParam(_friendCode, _avatarName.text, _pictureUrl, _level, true, _isAutoAddAvailable));
    }

    #endregion
}

/*
 * Profile screen for the local player, built on the shared profile base. It shows name, friend
 * code, level, medal, win/loss stats and a graph of results against friends, and lets a player for
 * whom hasIdAndFBToken is false edit name and picture. Init waits for two service data sets, then
 * OnEnable and Start choose edit mode and which picture to show. Saving runs as a chain: SaveName,
 * then SavePicture, then an upload, a removal or nothing. Each path ends in EndSaveEditingProfile,
 * which hides the spinner opened by SaveEditingProfile and leaves edit mode. Pending edits live in
 * SvcProfile's tempName, tempPicture and deletingPicture.
 */
using UnityEngine;
using UnityEngine.Events;
using wordox.utils;
using UnityEngine.UI;
using System;
using wordox.model;
using wordox.model.dto;
using network;
using System.Collections.Generic;
using wordox.game.util;

public class MyProfileController : CommonProfileController
{

    #region // friendCode
    [Header("friendCode")]
    [SerializeField]
    protected Text _friendCodeText;

    #endregion friendCode


    #region // statsGraph

    [Header("statsGraph")]
    [SerializeField]
    private StatGraphController _statGraph = null;

    [SerializeField]
    private GameObject _noStatGraph = null;

    [SerializeField]
    private GameObject _statsRoot;

    #endregion statsGraph

    #region // lvl
    [Header("Level")]
    [SerializeField]
    protected EloController _eloController;

    [SerializeField]
    protected ApplyLevelImage _applyLevel;

    [SerializeField]
    protected ApplyMedalImage _applyMedal;

    #endregion


    #region // edit
    [Header("edit")]
    
    [SerializeField]
    private GameObject _updateProfileBtnRoot;

    [SerializeField]
    protected Texture2D _unknownPicture;

    /// <summary>
    /// Raised with true when edit mode starts and with false when it ends; as a serialized
    /// UnityEvent its listeners are set in the inspector.
    /// </summary>
    [SerializeField]
    protected ProfileEvent Editing;

    /// <summary>
    /// Raised on each enable with the result of hasIdAndFBToken.
    /// </summary>
    [SerializeField]
    protected ProfileEvent UserWithFacebook;

    /// <summary>
    /// Last texture shown as the avatar, set by SetPicture and DispatchPicture and handed to
    /// SvcProfile.ShowWidePicture.
    /// </summary>
    Texture _profilePicture;
    
    [SerializeField]
    private UnityEngine.UI.InputField _inputEditName;

    #endregion


    /// <summary>
    /// Calls cb(true) once both player stats and friends stats are available, tracked as bit 1 and
    /// bit 2 of ready. If stats arrive first, ready becomes 1, and friends stats then make it 1|2 =
    /// 3, which fires the callback; the order of arrival does not matter. A failure sets ready to
    /// -1 and calls cb(false), and any later success is then ignored.
    /// </summary>
    public void Init(Action<bool> cb)
    {
        int ready = 0;

        Svc<SvcPlayerStats>.Instance.GetDataNowOrLater(
            (data) => {
                // this == null is Unity's destroyed-object test, so data arriving after the screen
                // is gone is dropped.
                if (this == null || ready < 0)
                {
                    return; // ondestroy realized
                }
                ready |= 1;
                UpdateStats();
                if (3 == ready)
                {
                    cb(true);
                }
            },
            () => {
                ready = -1;
                cb(false);
            },
            false
        );

        Svc<SvcPlayerFriendsStats>.Instance.GetDataNowOrLater(
            (data) => {
                if (this == null || ready < 0)
                {
                    return; // ondestroy realized
                }
                ready |= 2;
                UpdateStatsGraph();
                if (3 == ready)
                {
                    cb(true);
                }
            },
            () => {
                ready = -1;
                cb(false);
            },
            false
        );
    }

    public void Clear()
    {
        _statGraph.Clear();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        Player currentPlayer = AppContext.instance.localPlayer;

        if (currentPlayer.hasIdAndFBToken())
        {
            // Both branches hide the update button. Only accounts without hasIdAndFBToken can
            // re-enter edit mode here, and only when a picture or name is still pending in
            // SvcProfile.
            SetEditingActive(false);
            UserWithFacebook.Invoke(true);
            _updateProfileBtnRoot.SetActive(false);
        }
        else
        {
            _updateProfileBtnRoot.SetActive(false);
            SetEditingActive(null != Svc<SvcProfile>.Instance.tempPicture || !String.IsNullOrEmpty(Svc<SvcProfile>.Instance.tempName));
            UserWithFacebook.Invoke(false);
        }

        // Level, ring and medal come from the player stats data. They are filled immediately when
        // the data is available, or later when it loads; a failure leaves them unchanged.
        Svc<SvcPlayerStats>.Instance.GetDataNowOrLater(
            (d) => {
                _eloController.Init(d);
                _applyLevel.Init(d.level);
                _applyMedal.medalType = Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(currentPlayer.publicId);
            },
            () => { },
            false
        );       
    }

    void Start()
    {
        Player localPlayer = AppContext.instance.localPlayer;

        SetName(localPlayer.name);
        _friendCodeText.text = localPlayer.publicId;
        
        // The name input uses the same character filter as the name-editing popup.
        _inputEditName.onValidateInput = PopupEditNameController.OnNameValidateInput;
        
        // Accounts with hasIdAndFBToken always load their stored URL. For other accounts, a
        // picture still pending in SvcProfile is shown instead of the stored one.
        if (localPlayer.hasIdAndFBToken())
        {
            LoadPicture(localPlayer.pictureLargeUrl);
        }
        else if (null != Svc<SvcProfile>.Instance.tempPicture)
        {
            SetPicture(Svc<SvcProfile>.Instance.tempPicture);
        }
        else
        {
            LoadPicture(localPlayer.pictureLargeUrl);
        }
    }

    public void ShowWidePicture()
    {
        Debug.LogFormat("ShowWidePicture with texture : {0}", _profilePicture);
        Svc<SvcProfile>.Instance.ShowWidePicture(_profilePicture);
    }

    /// <summary>
    /// Applies a local texture to every avatar target that is assigned and skips missing ones. It
    /// is used for the pending picture and the unknown-picture fallback, where no download happens.
    /// </summary>
    public void SetPicture(Texture2D tex)
    {
        _profilePicture = tex;
        if (_avatarPicture != null)
        {
            _avatarPicture.GetComponent<RawImage>().texture = tex;
        }
        if (_avatarPictureLarge != null)
        {
            _avatarPictureLarge.texture = tex;
        }
        if (null != _avatarWidePicture)
        {
            _avatarWidePicture.texture = tex;
        }
        if (null != _avatarPictureLargeRatio)
        {
            _avatarPictureLargeRatio.Recalculate();
        }
        if (_eloController != null && _eloController.playerImage != null)
        {
            _eloController.playerImage.texture = tex;
        }
    }

    /// <summary>
    /// A downloaded picture also goes to the level widget's player image and is remembered for
    /// ShowWidePicture before the base fills the large and wide images.
    /// </summary>
    protected override void DispatchPicture(Texture t)
    {
        _eloController.playerImage.texture = t;
        _profilePicture = t;

        base.DispatchPicture(t);
    }

    /// <summary>
    /// Shows the current name as the input's placeholder, so an empty input still displays it, and
    /// passes the name on as the main player's name.
    /// </summary>
    private void SetName(string name)
    {
        (_inputEditName.placeholder as Text).text = name;

        base.SetName(true, name);
    }

    public void UpdatingName(string name)
    {
        // Only stores the trimmed text as pending; nothing is sent until SaveEditingProfile.
        Svc<SvcProfile>.Instance.tempName = name.Trim();
    }

    /// <summary>
    /// Rebuilds the friends graph from SvcPlayerFriendsStats. When there are no real items, it adds
    /// five placeholder entries, shows the message object and dims the panel to alpha 0.1.
    /// </summary>
    private void UpdateStatsGraph()
    {
        WordoxEvents.MyProfile();

        FriendsStatsListResponseDto data = Svc<SvcPlayerFriendsStats>.Instance.data;

        // test : populate fake
        List<FriendsStatsListItemDto> statsData;
        if (data.items.Count == 0)
        {
            // A fresh list is used when there are no items, so the placeholder entries added below
            // never enter the service's own list.
            statsData = new List<FriendsStatsListItemDto>();
        }
        else
        {
            statsData = data.items;
        }
        bool hasStatsToDisplay = statsData.Count > 0;

        // display intermediate message or not
        _noStatGraph.SetActive(!hasStatsToDisplay);
        
        // turn ON/OFF horizontal scroll on the back graph
        _statGraph.scrollEnable(hasStatsToDisplay);

        // test populate fake
        if (!hasStatsToDisplay)
        {
            for (int i = 0; i < 5; i++)
            {
                FriendsStatsListItemDto fake = new FriendsStatsListItemDto();
                fake.opponentName = "Name";
                // UnityEngine.Random.Range with ints excludes its upper bound, so player scores
                // fall in 5–14, opponent scores in 2–14 and levels in 0–3.
                fake.playerScore = UnityEngine.Random.Range(5, 15);
                fake.opponentScore = UnityEngine.Random.Range(2, 15);
                fake.opponentLevel = UnityEngine.Random.Range(0, 4);
                fake.opponentPictureUrl = "textures/fakeStats/avatar_" + i;

                statsData.Add(fake);
            }
        }

        // adapt graph container with blur or not depending of fake or real data
        CanvasGroup group = _statsRoot.GetComponent<CanvasGroup>();
        {
            group.alpha = hasStatsToDisplay ? 1 : 0.1f;
        }

        // populate or not the graph
        _statGraph.Clear();
        // The list is walked from last to first, so the graph receives the items in reverse
        // service order; the final argument marks placeholder entries.
        for (int i = statsData.Count - 1; i >= 0; i--)
        {
            FriendsStatsListItemDto stats = statsData[i];

            _statGraph.AddScore(stats.playerScore, stats.opponentScore, stats.opponentName, stats.publicId, stats.opponentPictureUrl, stats.opponentLevel, !hasStatsToDisplay);
        }
    }

    #region // score view

    private void UpdateStats()
    {
        UserStatsResponseDto data = Svc<SvcPlayerStats>.Instance.data;
        // Forwards the stats payload to the base, using nbWonCoins as the gain.
        UpdateStats(data.nbWonGames, data.nbLostGames, data.nbWonCoins, data.leagueLevel, data.leagueCups, data.medals);
    }

    #endregion score view

    #region // edit part

    private void OnDestroy()
    {
        // Unregisters CancelEditingProfile from the back-button layer so it does not stay
        // registered for a destroyed screen.
        BackButtonOnSetEditingActive(false);
    }   

    /// <summary>
    /// While editing, the back button cancels the edit. Entering edit mode also refills the input
    /// with the pending name, or empties it when there is none.
    /// </summary>
    public void BackButtonOnSetEditingActive(bool isActive)
    {
        if (isActive)
        {
            Svc<SvcBackButton>.Instance.AddActionToLayer(CancelEditingProfile, "Profile");

            _inputEditName.text = Svc<SvcProfile>.Instance.tempName == null ? String.Empty : Svc<SvcProfile>.Instance.tempName;
        }
        else
        {
            Svc<SvcBackButton>.Instance.RemoveActionFromLayer(CancelEditingProfile, "Profile");
        }
    }

    public void SetEditingActive(bool isActive)
    {
        if (isActive)
        {
            WordoxEvents.MyProfileChangeInfos();
        }

        BackButtonOnSetEditingActive(isActive);
        
        Editing.Invoke(isActive);
    }

    /// <summary>
    /// Start of the save chain. The spinner keyed SaveEditingProfile stays up until
    /// EndSaveEditingProfile or a name error hides it.
    /// </summary>
    public void SaveEditingProfile()
    {
        Svc<SvcSpinner>.Instance.showSpinner("SaveEditingProfile", false, false);
        SaveName();
    }

    public void EndSaveEditingProfile()
    {
        Svc<SvcSpinner>.Instance.hideSpinner("SaveEditingProfile", true, true);
        SetEditingActive(false);
    }

    /// <summary>
    /// Runs after the name step. A pending picture takes priority over a pending removal, and with
    /// neither, editing ends here. The upload and the removal finish asynchronously, but the
    /// pending state is reset right away, after ApplyNewPicture has already read tempPicture.
    /// </summary>
    private void SavePicture()
    {
        if (null != Svc<SvcProfile>.Instance.tempPicture)
        {
            ApplyNewPicture();
        }
        else if (Svc<SvcProfile>.Instance.deletingPicture)
        {
            ApplyRemovePicture();
        }
        else
        {
            EndSaveEditingProfile();
        }
        Svc<SvcProfile>.Instance.ResetTempPicture();
        AppContext.instance.localPlayer.SaveLocalPlayerImgName();
    }

    /// <summary>
    /// An empty name, or one equal to the current name, skips the network call and goes straight to
    /// the picture step. On failure the spinner is hidden, edit mode stays on and the picture step
    /// is skipped.
    /// </summary>
    private void SaveName()
    {
        String name = _inputEditName.text.Trim();
        if (!String.IsNullOrEmpty(name) && !name.Equals(AppContext.instance.localPlayer.name))
        {
            Svc<SvcNetworkServices>.Instance.UpdatePlayerName(name,
                (response) => {
                    SetName(name);

                    // The local player's name changes only after the server has accepted the new
                    // one.
                    AppContext.instance.localPlayer.name = name;
                    Svc<SvcProfile>.Instance.profileNameChanged.Invoke(name);

                    //Parse
                    Svc<SvcParse>.Instance.ChangeName();

                    UserPreferenceUtils.setDoneEditNickName();

                    WordoxEvents.MyProfileUpdatedName();

                    SavePicture();
                },
                (errResponse) => {
                    Svc<SvcSpinner>.Instance.hideSpinner("SaveEditingProfile", true, true);
                    WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.UpdatePlayerNameError"));
                }
            );
        }
        else
        {
            SavePicture();
        }
    }

    /// <summary>
    /// The picture is reloaded only when a pending picture or removal may have replaced the one on
    /// screen.
    /// </summary>
    public void CancelEditingProfile()
    {
        if (null != Svc<SvcProfile>.Instance.tempPicture || Svc<SvcProfile>.Instance.deletingPicture)
        {
            RevertPicture();
        }

        SetEditingActive(false);
        Svc<SvcProfile>.Instance.ResetTempPicture();
    }

    /// <summary>
    /// Restores the stored picture: it downloads the URL when the player has one, and otherwise
    /// shows the unknown-picture texture.
    /// </summary>
    public void RevertPicture()
    {
        string pictureUrl = AppContext.instance.localPlayer.pictureLargeUrl;

        if (!String.IsNullOrEmpty(pictureUrl))
        {
            LoadPicture(pictureUrl);
        }
        else
        {
            SetPicture(_unknownPicture);
        }
    }

    public void EditPicture()
    {
    
    }
    /// <summary>
    /// Apply New Picture.
    /// </summary>
    public void ApplyNewPicture()
    {
        // Uploads SvcProfile's pending picture; the outcome arrives in OnSendPictureSuccess or
        // OnSendPictureError.
        Svc<SvcNetworkServices>.Instance.UpdatePlayerPicture(
            Svc<SvcProfile>.Instance.tempPicture,
            OnSendPictureSuccess,
            OnSendPictureError
        );
        // Listeners learn of the new picture as soon as the upload starts, without waiting for the
        // result.
        Svc<SvcProfile>.Instance.profilePictureChanged.Invoke(Svc<SvcProfile>.Instance.tempPicture, false);
    }
    public void OnSendPictureSuccess(PlayerPictureDto response)
    {
        WordoxEvents.MyProfileUpdatedPicture();

        Player localPlayer = AppContext.instance.localPlayer;
        // Stores the new URLs on the local player. When a game is open, they are also stored on
        // that game's entry for the local player, chosen by playerIndex: 0 means player1 and any
        // other value means player2.
        localPlayer.SetPictureUrl(response.picture, response.pictureMedium);

        if (AppContext.instance.gameContext != null)
        {
            if (AppContext.instance.gameContext.gameDto.info.playerIndex == 0)
            {
                AppContext.instance.gameContext.gameDto.info.player1.picture = response.picture;
                AppContext.instance.gameContext.gameDto.info.player1.pictureMedium = response.pictureMedium;
            }
            else
            {
                AppContext.instance.gameContext.gameDto.info.player2.picture = response.picture;
                AppContext.instance.gameContext.gameDto.info.player2.pictureMedium = response.pictureMedium;
            }
        }

        EndSaveEditingProfile();
    }


    public void OnSendPictureError(ErrorResponseDto errResponse)
    {

        // One specific error code gets its own localized message, and every other error gets the
        // general one. In both cases the shown picture is reverted and editing ends.
        if (errResponse.code == "PH1000")
        {
            WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.UpdatePlayerPictureError.TooMuch"), () => { });
        }
        else
        {
            WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.UpdatePlayerPictureError.General"), () => { });
        }

        RevertPicture();

        EndSaveEditingProfile();
    }

    public void OnClickEditPicture()
    {
        Svc<SvcProfile>.Instance.ShowEditPicture();
    }

    public void ApplyRemovePicture()
    {
        // On success, the picture URLs are cleared on the local player and in the open game, just
        // as after an upload. Listeners then receive the unknown picture with true as the second
        // argument.
        Svc<SvcNetworkServices>.Instance.RemovePlayerPicture(
            (response) => {
                AppContext.instance.localPlayer.SetPictureUrl(string.Empty, string.Empty);

                if (AppContext.instance.gameContext != null)
                {
                    if (AppContext.instance.gameContext.gameDto.info.playerIndex == 0)
                    {
                        AppContext.instance.gameContext.gameDto.info.player1.picture = string.Empty;
                        AppContext.instance.gameContext.gameDto.info.player1.pictureMedium = string.Empty;
                    }
                    else
                    {
                        AppContext.instance.gameContext.gameDto.info.player2.picture = string.Empty;
                        AppContext.instance.gameContext.gameDto.info.player2.pictureMedium = string.Empty;
                    }
                }

                Svc<SvcProfile>.Instance.profilePictureChanged.Invoke(_unknownPicture, true);

                EndSaveEditingProfile();
            },
            OnRemovePictureError
        );
    }

    public void SetUnknownPicture()
    {
        SetPicture(_unknownPicture);
    }

    public void OnRemovePictureError(ErrorResponseDto errResponse)
    {
        // RevertPicture is handed to the error popup as its callback, while editing ends
        // immediately.
        WordoxAppRoot.root.showErrorCanvasPopup(LocaleUtils.Get("Txt.Popup.Message.RemovePlayerPictureError"), RevertPicture);

        EndSaveEditingProfile();
    }
    #endregion
    /// <summary>
    /// Serializable, so a bool-carrying event can be set up in the inspector.
    /// </summary>
    [Serializable]
    public class ProfileEvent : UnityEvent<bool> { }
}

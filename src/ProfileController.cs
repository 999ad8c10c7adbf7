/*
 * Shows a player profile, either the local player's or another player's identified by friend code.
 * Init hides the object and requests stats from the network. handleOnOpponentStat then fills the
 * text fields, picks which buttons appear from the friendship flags, re-activates the object,
 * raises Ready and sets the Animator booleans. Start loads the avatar picture and copies its
 * texture to the other picture views. Favorite toggling, blacklisting and reporting go through
 * service calls whose callbacks update the toggle, the animator and, when it is open, the
 * Opponents view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using network;
using wordox.game.util;

using UnityEngine.Events;

public class ProfileController : MonoBehaviour {

    [SerializeField]
    [Header("avatar")]
    RawImageLoader _avatarPicture;
    [SerializeField]
    RawImage _avatarPictureLarge;
    /// <summary>
    /// Not serialized: Init looks it up on _avatarPictureLarge, and Start calls Recalculate on it
    /// after swapping the texture.
    /// </summary>
    UVRectMaintainRatio _avatarPictureLargeRatio;
    [SerializeField]
    CircleRawImage _avatarWidePicture;
    [SerializeField]
    Text _avatarName;
    [Header("stats")]
    [SerializeField]
    UGuiLocalize _statsLbl;
    [SerializeField]
    Text _victory;
    [SerializeField]
    Text _games;
    [SerializeField]
    Text _gain;
    [SerializeField]
    Text _friendsNb;
    [SerializeField]
    Text _friendCodeText;
    [SerializeField]
    UGuiLocalize _shareFriendCode;
    [Header("stats against me")]
    [SerializeField]
    RawImage _opponentScorePicture;
    [SerializeField]
    Text _statsOpponentScore;
    [SerializeField]
    Text _statsMeScore;
    [SerializeField]
    RawImageLoader _meScorePicture;
    [SerializeField]
    UGuiLocalize _statsWithMeLbl;
    [Header("interaction")]
    [SerializeField]
    RectTransform _zoomPicture;
    [SerializeField]
    Button _playButton;
    [SerializeField]
    Toggle _favoriteButton;
    [SerializeField]
    RectTransform _inventory;
    [SerializeField]
    RectTransform _reportProfile;
    [SerializeField]
    RectTransform _blackListProfile;
    [SerializeField]
    GameObject[] _meExclusionList;
    [SerializeField]
    protected Button _profilePictureButton;
    [SerializeField]
    [Header("sounds")]
    AudioSource _favoriteAudio;
    [SerializeField]
    AudioSource _unfavoriteAudio;

    /// <summary>
    /// Invoked from handleOnOpponentStat once the stats response has been applied and the object is
    /// active again.
    /// </summary>
    [SerializeField]
    UnityEvent _ready = new UnityEvent();
    public UnityEvent Ready {
        get { return _ready; }
        set { _ready = value; }
    }
    Animator _animator;
    string _friendCode;
    string _pictureUrl;
    bool _playButtonVisible;
    bool _initialised;
    int _level;
    /// <summary>
    /// Cleared while setOpponentRelationship sets the toggle from code, so OnFriendsToggle returns
    /// early instead of sending an add or remove request.
    /// </summary>
    bool _isUserAction = true;
    bool _isAutoAddAvailable;
    /// <summary>
    /// Pending sound request for Update: 0 means none, 1 the favorite sound and 2 the unfavorite
    /// sound. OnFriendsToggle sets it.
    /// </summary>
    byte _playFavoriteSoundValue = 0;

    /// <summary>
    /// True when the profile shown is the local player's. getInfo sets it, and it decides which
    /// controls appear.
    /// </summary>
    bool _me = true;

    /// <summary>
    /// A null friendCode or avatarName means the local player. The object stays hidden until the
    /// stats response arrives and handleOnOpponentStat re-activates it.
    /// </summary>
    public void Init(string friendCode, string avatarName, bool isPlayVisible, bool isAutoAddAvailable) {
        gameObject.SetActive(false);
        _animator = GetComponent<Animator>();
        _avatarPictureLargeRatio = _avatarPictureLarge.GetComponent<UVRectMaintainRatio>();
        getInfo(friendCode);
        setName(avatarName);
        _isAutoAddAvailable = isAutoAddAvailable;
        setPlayButtonVisibility(isPlayVisible);
        // The profile picture button is usable only on the local player's profile (friendCode
        // null) when that player lacks an id and Facebook token.
        if(friendCode == null && !AppContext.instance.localPlayer.hasIdAndFBToken())
            _profilePictureButton.interactable = true;
        else
            _profilePictureButton.interactable = false;
    }

    void Start() {
        // _pictureUrl comes from the stats response. If it is still empty, no picture is loaded
        // and the other views keep their textures.
        if (string.IsNullOrEmpty(_pictureUrl))
            return;
        _avatarPicture.LoadFromUrl(_pictureUrl, (done) => {
            // The download callback can arrive after the component is destroyed, when Unity's
            // overloaded == makes this compare equal to null; the zoom control is then hidden.
            if(this == null || _avatarPicture == null) {
                _zoomPicture.gameObject.SetActive(false);
                return;
            }
            // One download feeds every picture view: the loaded texture is shared with the
            // opponent score, large and wide pictures.
            Texture texture = _avatarPicture.GetComponent<RawImage>().texture;
            if (_opponentScorePicture != null)
                _opponentScorePicture.texture = texture;
            if (_avatarPictureLarge != null)
                _avatarPictureLarge.texture = texture;
            if (_avatarWidePicture != null)
                _avatarWidePicture.texture = texture;
            if (_avatarPictureLargeRatio != null)
                _avatarPictureLargeRatio.Recalculate();
        });
    }

    void Update() {
        // Sounds are played here rather than in the toggle callback. The request is cleared only
        // while sound effects are enabled, so with them off the pending value stays set.
        if (SoundUtils.getInstance().isSoundEffectEnabled) {
            if(_playFavoriteSoundValue == 1) {
                Svc<SvcSound>.Instance.Play(_favoriteAudio, 0.5f);
            } else if(_playFavoriteSoundValue == 2) {
                Svc<SvcSound>.Instance.Play(_unfavoriteAudio, 0.3f);
            }
            _playFavoriteSoundValue = 0;
        }
    }

    void getInfo(string friendCode) {
        // A null or empty friendCode selects the local player's public id. Either way the same
        // stats request is made, with handleOnOpponentStat on success and onRequestError on
        // failure.
        if (string.IsNullOrEmpty(friendCode)) {
            _friendCode = AppContext.instance.localPlayer.publicId;
            _me = true;
        } else {
            _friendCode = friendCode;
            _me = false;
        }
        Svc<SvcNetworkServices>.Instance.GetOpponentStats(_friendCode, handleOnOpponentStat, onRequestError);
    }

    void setName(string avatarName) {
        bool isMe = false;
        // A null name means the local player. The statistics label then uses the "Me" key, with
        // the upper-cased name as its argument.
        if (avatarName == null) {
            isMe = true;
            avatarName = AppContext.instance.localPlayer.name;
        }
        _avatarName.text = avatarName;
        _statsLbl.key = isMe ? "Txt.Profile.Statistics.Me" : "Txt.Profile.Statistics";
        _statsLbl.Localize(avatarName.ToUpper());
        _statsWithMeLbl.Localize(avatarName);
    }

    void setPlayButtonVisibility(bool isVisible) {
        _playButtonVisible = isVisible;
    }

    /// <summary>
    /// Network success callback for getInfo; nothing is visible until it runs.
    /// </summary>
    void handleOnOpponentStat(PlayerProfileResponseDto response) {

        int nbWonGames = response.nbWonGames;
        int nbLostGames = response.nbLostGames;

        int totalGames = nbWonGames + nbLostGames;
        _games.text = LocaleUtils.GetNumberFormatted(totalGames, 0);
        // The percentage is an integer and is truncated: 7 won and 3 lost gives 700 / 10 = 70%,
        // and 2 won and 1 lost gives 200 / 3 = 66%. With no games, the zero check avoids dividing
        // by zero and shows 0%.
        _victory.text = ((totalGames == 0) ? 0 : ((nbWonGames * 100) / totalGames)) + "%";

        _gain.text = LocaleUtils.GetNumberFormatted(response.nbWonCoins, 0);

        _friendsNb.text = response.nbFriends.ToString();
        _pictureUrl = response.opponentPictureUrl;
        _friendCodeText.text = _friendCode;
        _shareFriendCode.Localize(_friendCode);
        // Without a picture URL the zoom control is hidden. Its active state later feeds the
        // hasPicture animator flag.
        if(response.opponentPictureUrl != null) {
            _avatarPictureLarge.texture = null;
        } else
            _zoomPicture.gameObject.SetActive(false);
        // Objects in _meExclusionList appear only on other players' profiles.
        for(int iLe = _meExclusionList.Length - 1; iLe >= 0; iLe--) {
            _meExclusionList[iLe].SetActive(!_me);
        }
        _favoriteButton.interactable = !_me;
        if (!_me) {
            _meScorePicture.LoadFromUrl(AppContext.instance.localPlayer.pictureUrl);
            setScore(response.nbWonGamesAgainstHim, response.nbLostGamesAgainstHim);
            bool canBeFriends = response.canBeFriends;
            bool areAlreadyFriends = response.areAlreadyFriends;
            // A player counts as blocked when they can neither be added nor are already friends.
            // Then the play and blacklist buttons are hidden and the favorite toggle is disabled.
            bool canAddFriend = canBeFriends || areAlreadyFriends;
            bool isBlocked = !canBeFriends && !areAlreadyFriends;
            Debug.Log("Can be friend : " + canBeFriends + "; already friend : " + areAlreadyFriends);
            _playButton.gameObject.SetActive(isBlocked ? false : _playButtonVisible);
            _favoriteButton.interactable = canAddFriend;
            // The blacklist button also needs the BlackList flag from SvcConfigManager.
            _blackListProfile.gameObject.SetActive(!_me && Svc<SvcConfigManager>.Instance.BlackList && !isBlocked);
            if (canAddFriend) {
                // Sets the toggle from code, without triggering an add or remove request.
                setOpponentRelationship(areAlreadyFriends);
            }
        }
        _inventory.gameObject.SetActive(_me);
        _reportProfile.gameObject.SetActive(!_me);
        gameObject.SetActive(true);
        _initialised = true;
        Ready.Invoke();
        _animator.SetBool("IsMe", _me);
        _animator.SetBool("IsFb", _me && AppContext.instance.localPlayer.hasIdAndFBToken());
        // isFavorite reads the toggle after setOpponentRelationship may have changed it.
        _animator.SetBool("isFavorite", _favoriteButton.isOn);
        _animator.SetBool("Inited", true);
        _animator.SetBool("hasPicture", _zoomPicture.gameObject.activeSelf);
        _animator.SetBool("isBlocked", !response.canBeFriends && !response.areAlreadyFriends);

    }

    /// <summary>
    /// Keeps the toggle and the animator in step. _isUserAction is false only for the duration of
    /// the isOn assignment.
    /// </summary>
    void setOpponentRelationship(bool isFriend) {
        _animator.SetBool("isFavorite", isFriend);
        _isUserAction = false;
        _favoriteButton.isOn = isFriend;
        _isUserAction = true;
    }

    /// <summary>
    /// Bolds the higher score with rich-text tags. A tie bolds the player's own score: 4 to 4 shows
    /// &lt;b&gt;4&lt;/b&gt; on the player side.
    /// </summary>
    void setScore(int playerScore, int opponentScore) {
        Text bestScore = _statsOpponentScore;
        if (playerScore >= opponentScore) {
            bestScore = _statsMeScore;
        }
        _statsMeScore.text = playerScore.ToString();
        _statsOpponentScore.text = opponentScore.ToString();
        bestScore.text = "<b>" + bestScore.text +  "</b>";
    }

    public void OnBackClick() {
        Svc<SvcProfile>.Instance.HideProfile();
    }

    public void OnPlayClick() {
        // Opens the BetChoice level preloaded with this opponent's code, name and picture URL.
        WordoxAppRoot.root.switchToLevel("BetChoice", BetChoiceView.CreateInitFriendCodeParam(_friendCode, _avatarName.text, _pictureUrl, 1, true, _isAutoAddAvailable));
    }

    /// <summary>
    /// Bound to the favorite toggle and ignored while _isUserAction is false. The toggle stays
    /// disabled until the add or remove request returns, and a failure closes the profile.
    /// </summary>
    public void OnFriendsToggle(bool isFriend) {
        if (_isUserAction == false) {
            return;
        }
        _playFavoriteSoundValue = (byte)(isFriend == true ? 1 : 2);
        _favoriteButton.interactable = false;
        if (isFriend) {
            Svc<SvcPlayerFriendsStats>.Instance.AddFriend(_friendCode, onAddFriendSuccess, Svc<SvcProfile>.Instance.HideProfile);
        } else {
            Svc<SvcPlayerFriendsStats>.Instance.RemoveFriend(_friendCode, onDeleteFriendSuccess, Svc<SvcProfile>.Instance.HideProfile);
        }
    }

    /// <summary>
    /// Any stats request failure goes through the app's error handler and then closes the profile.
    /// </summary>
    void onRequestError(ErrorResponseDto errResponse) {
        WordoxAppRoot.root.errorResponseHandler.handleError(errResponse);
        Svc<SvcProfile>.Instance.HideProfile();
    }

    /// <summary>
    /// Re-enables the toggle that OnFriendsToggle disabled. When the Opponents level is current, it
    /// tells that view about the new favorite and refreshes its tab.
    /// </summary>
    void onAddFriendSuccess() {
        _favoriteButton.interactable = true;
        setOpponentRelationship(true);
        WordoxAppRoot appRoot = WordoxAppRoot.root;
        if (appRoot.getCurrentLevelName().Equals("Opponents")) {
            GameObject view = appRoot.currentViewGameObject;
            if (view != null) {
                OpponentsView opponentsView = view.GetComponent<OpponentsView>();
                opponentsView.OnOpponentFavoriteStatusChanged(_friendCode, true);
                opponentsView.RefreshCurrentTab();
            }
        }
    }

    /// <summary>
    /// Mirror of onAddFriendSuccess for removal: it re-enables the toggle, clears the favorite and
    /// notifies the Opponents view with false.
    /// </summary>
    void onDeleteFriendSuccess() {
        _favoriteButton.interactable = true;
        setOpponentRelationship(false);
        WordoxAppRoot appRoot = WordoxAppRoot.root;
        if (appRoot.getCurrentLevelName().Equals("Opponents")) {
            GameObject view = appRoot.currentViewGameObject;
            if (view != null) {
                OpponentsView opponentsView = view.GetComponent<OpponentsView>();
                opponentsView.OnOpponentFavoriteStatusChanged(_friendCode, false);
                opponentsView.RefreshCurrentTab();
            }
        }
    }

    /// <summary>
    /// Registers the close action on the "WidePicture" back-button layer so that back closes the
    /// wide picture; OnCloseWidePicture removes the same action.
    /// </summary>
    public void OnOpenWidePicture() {
        _animator.SetTrigger("WideOpen");
        Svc<SvcBackButton>.Instance.AddActionToLayer(OnCloseWidePicture, "WidePicture");
    }

    public void OnCloseWidePicture() {
        _animator.SetTrigger("WideClose");
        Svc<SvcBackButton>.Instance.RemoveActionFromLayer(OnCloseWidePicture, "WidePicture");
    }

    public void OpenReport() {

    }

    public void ReportProfile() {
        // Reports using the displayed friend code text, which handleOnOpponentStat set to
        // _friendCode.
        Svc<SvcSupport>.Instance.ReportProfile(_friendCodeText.text);
    }

    /// <summary>
    /// Two confirmations are needed. The first popup warns about coin loss, and its confirm runs
    /// checkOneMoreTime, which closes it and asks again. Only the second confirm sends the
    /// blacklist request.
    /// </summary>
    public void BlackListProfile() {
        Action checkOneMoreTime = () => {
            Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfileCoinsLose");
            Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("BlackListProfile", LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"),
                LocaleUtils.Get("Txt.Popup.BlackList.Block.Message"),
                () => {
                    Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfile");
                    Svc<SvcPlayerFriendsStats>.Instance.BlackListFriend(_friendCode,
                        () => {
                            // On success the profile takes its blocked look: no play or blacklist
                            // button, favorite off and isBlocked set.
                            _playButton.gameObject.SetActive(false);
                            _blackListProfile.gameObject.SetActive(false);
                            _favoriteButton.isOn = false;
                            _animator.SetBool("isBlocked", true);
                        }, () => {
                            // On failure an error popup is shown, and it closes itself on confirm.
                            Svc<SvcPopup>.Instance.ShowErrorMesagePopup("noBlackList", LocaleUtils.Get("Txt.Popup.BlackList.Block.Title"), LocaleUtils.Get("Txt.Popup.BlackList.Block.MessageError"), () => {
                                Svc<SvcPopup>.Instance.ClosePopupImmediatly("noBlackList");
                            });
                        });
                }, null, () => {
                    Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfile");
                }, null, null, false);
        };

        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup("BlackListProfileCoinsLose", LocaleUtils.Get("Txt.Popup.BlackList.LoseCoin.Title"),
            LocaleUtils.Get("Txt.Popup.BlackList.LoseCoin.Message"), () => checkOneMoreTime(), null, () => {
               Svc<SvcPopup>.Instance.ClosePopupImmediatly("BlackListProfileCoinsLose");
            }, null, null, false);
    }
}

/*
 * Drives the in-game side menu: an animator bool opens and closes it, buttons route to resign,
 * help, missing-word and profile services, and online games also show both portraits and a move
 * timer. Awake decides once whether the game is local or against a remote AI; in that case the
 * timer and profile section stay hidden and FixedUpdate does nothing. Otherwise FixedUpdate keeps
 * retrying UpdateOpponentInfo until a named opponent appears, and recomputes the remaining move
 * time from the synced clock on every physics tick.
 */
using UnityEngine;
using UnityEngine.UI;
using com.selrilio.core.utils;
using wordox.model;
using System;

public class CtrlerPanelGameBoardMenu : MonoBehaviour, ISidePanel
{
    private const string SHARE_POPUP_KEY = "shareFriendCode";

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private UGuiLocalize _locBtnOpponentProfile;
    [SerializeField]
    private Button _btnOpponentProfile;
    [SerializeField]
    private RectTransform _containerProfileSection;
    [SerializeField]
    private GameObject _arrowOpponent;
    [SerializeField]
    private GameObject _timeLeftPanel;
    [SerializeField]
    private UGuiLocalize _timeLeftValue;

    [SerializeField]
    protected IceHDragAnimated _openDragManager;

    [SerializeField]
    protected IceHDragAnimated _closeDragManager;

    [SerializeField]
    private PlayerImageController _imageMe;

    [SerializeField]
    private PlayerImageController _imageOther;


    /// <summary>
    /// Set once a named opponent has been shown; from then on UpdateOpponentInfo returns
    /// immediately, so the portrait and label are filled only once.
    /// </summary>
    private bool _opponentSetted = false;

    protected void Awake()
    {
        if (AppContext.instance.gameContext.gameIsLocal || AppContext.instance.gameContext.gameIsRemoteAi)
        {
            _timeLeftPanel.SetActive(false);
            if(_containerProfileSection != null)
            {
                _containerProfileSection.gameObject.SetActive(false);
            }
        }
        else
        {
            // Online game: start with the opponent button disabled and a placeholder label, which
            // UpdateOpponentInfo replaces as soon as an opponent is known.
            _containerProfileSection.gameObject.SetActive(true);

            _imageMe.SetWithUrlLevelMedal(AppContext.instance.gameContext.playerPictureUrl, AppContext.instance.gameContext.playerLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(AppContext.instance.gameContext.playerPublicId));

            _arrowOpponent.SetActive(false);

            _btnOpponentProfile.interactable = false;

            _locBtnOpponentProfile.GetComponent<Text>().text = wordox.game.util.LocaleUtils.Get("Txt.Gameboard.OpponentTurn.NoOpponent");
            UpdateOpponentInfo();
        }
    }

    private void UpdateOpponentInfo()
    {
        if (_opponentSetted)
        {
            return;
        }

        wordox.model.dto.GameInfo gameInfo = AppContext.instance.gameContext.gameDto.info;
        // The opponent is whichever slot the local player is not in: playerIndex 0 means player2,
        // any other index means player1.
        wordox.model.dto.PlayerInfoDto opponentInfo = (gameInfo.playerIndex == 0 ? gameInfo.player2 : gameInfo.player1);
                                                                                                                                                               
        // An opponent without a name counts as not yet joined, so nothing changes and the next
        // FixedUpdate tries again.
        if (_locBtnOpponentProfile != null && opponentInfo != null && !string.IsNullOrEmpty(opponentInfo.name))
        {
            _opponentSetted = true;
            _btnOpponentProfile.interactable = true;

            // The localized label takes the opponent name as its format argument.
            _locBtnOpponentProfile.Localize(new object[] { opponentInfo.name });
            _arrowOpponent.SetActive(true);

            _imageOther.SetWithUrlLevelMedal(opponentInfo.picture, opponentInfo.level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(opponentInfo.publicId));
        }
    }

    private void FixedUpdate()
    {
        if (!AppContext.instance.gameContext.gameIsLocal && !AppContext.instance.gameContext.gameIsRemoteAi)
        {
            UpdateOpponentInfo();

            // Time Left
            long unixEndTime = AppContext.instance.gameContext.gameDto.newState.playMoveTimeLimitUtcUnixTimestamp;
            // A deadline of zero or less means no timer, so the panel is hidden.
            _timeLeftPanel.SetActive(unixEndTime > 0);
            if (unixEndTime > 0)
            {
                long unixTimeNow = DateTimeUtils.UnixUtcTimeFromDateTimeUtc(Svc<SvcTimeSync>.Instance.UtcNow);
                long timeLeft = unixEndTime - unixTimeNow;
                // Past the deadline the display stays at zero instead of going negative.
                if (timeLeft < 0)
                    timeLeft = 0;
                if (AppContext.instance.gameContext.gameIsWithFriend) // hide counter while time left is above the configured limit
                    _timeLeftPanel.SetActive(timeLeft < Svc<SvcConfigManager>.Instance.timeLeftLimitWithFriend);

                // Splits seconds into hours, minutes and seconds, e.g. 3725 gives 1 hour, leaving
                // 125, then 2 minutes and 5 seconds.
                long hours = timeLeft / 3600;
                timeLeft = timeLeft - (hours * 3600);
                long minutes = timeLeft / 60;
                timeLeft = timeLeft - (minutes * 60);
                long seconds = timeLeft;

                _timeLeftValue.Localize(new object[] { hours, minutes, seconds });
            }
        }
    }

    #region ISidePanel implementation

    public bool IsShowed
    {
        get
        {
            // The open state lives only in this animator parameter; Show and Hide write the same
            // bool this reads.
            return _animator.GetBool("isMenuActive");
        }
    }

    public void Hide()
    {
        _animator.SetBool("isMenuActive", false);
    }

    public void Show()
    {
        WordoxEvents.GameboardBurgerMenu();
        _animator.SetBool("isMenuActive", true);
    }

    #endregion

    #region BUTTON HANDLERS

    public void HandleButtonResign()
    {
        // The switch to the Home level runs in the service callback, so the board stays loaded
        // until the resign or decline request completes.
        Svc<SvcPlayerGames>.Instance.ResignOrDeclineGame(AppContext.instance.gameContext.gameId, () => {
            WordoxAppRoot.root.switchToLevel("Home", new wordox.globals.ViewConstants.LoadOption[]  {
                new wordox.globals.ViewConstants.TransitionDirectionOption (wordox.globals.ViewTransitionDirection.LeftToRight),
            });
        });
    }

    public void HandleButtonProblem()
    {
        WordoxEvents.GameBurgerMenuHelp();
        Svc<SvcSupport>.Instance.ShowFAQ();
    }

    public void HandleButtonMissingWord()
    {
        Svc<SvcSupport>.Instance.ReportMissingWord();
    }

    public void HandleButtonMyProfile()
    {
        Svc<SvcProfile>.Instance.ShowMyProfile();
        WordoxEvents.GameBurgerMenuMyProfile();
    }

    public void HandleButtonOpponentProfile()
    {
        // Reads the opponent id from the game context rather than from the game DTO; with no id
        // the button does nothing.
        string opponentPublicId = AppContext.instance.gameContext.opponentPublicId;
        if (string.IsNullOrEmpty(opponentPublicId))
        {
            return;
        }
        Svc<SvcProfile>.Instance.ShowProfile(opponentPublicId, AppContext.instance.gameContext.opponentName, false, true);
        WordoxEvents.GameBurgerMenuOpponentProfile();
    }

    #endregion

}

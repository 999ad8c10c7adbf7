/*
 * Shows the ranking of one past league from the league history service, navigating between leagues
 * by index into that history list. OnStart loads index 0; OnPrevious moves to the next higher
 * index and OnNext to the next lower one. Each navigation first takes a screenshot shown in the
 * front and back images while the old rows are destroyed and the new league loads, then fires an
 * animator trigger when loading ends. The base list view drives BeforeLoad, AfterLoad, FailLoad,
 * ObtainColors and IsMe. Errors report a service error and show a popup that goes back.
 */
using Parse;
using SimpleJSON;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using com.selrilio.core.utils;
using wordox.game.util;
using wordox.globals;
using wordox.model.dto;
using wordox.services;
using wordox.utils;

public class Leagues_RankingsView : Leagues_ListView
{
    private const string ScreenShotKey = "Ranking_View_";

    /// <summary>
    /// Created by IsMe only when the local player has a reward; destroyed and set back to null by
    /// CleanData.
    /// </summary>
    private Leagues_PlayerReward _reward;

    [SerializeField]
    [Header("Ranking parameters")]
    private GameObject _playerRewardPrefab;

    [SerializeField]
    private UGuiLocalize _leagueTitleUGui;

    [SerializeField]
    private Text _leagueTitle;

    [SerializeField]
    private GameObject _NavToRight;

    [SerializeField]
    private GameObject _NavToLeft;

    [SerializeField]
    private Button _Right;

    [SerializeField]
    private Button _Left;

    [SerializeField]
    private Animator _anim;

    [SerializeField]
    private RawImage _frontImg;

    [SerializeField]
    private RawImage _backImg;

    /// <summary>
    /// Index into _leagueIds of the league on screen; 0 is the first one loaded.
    /// </summary>
    private int _currentId;

    //Colors of the current player
    private Color _listme;

    /// <summary>
    /// Both colors are filled by ObtainColors and reused when IsMe builds the reward row.
    /// </summary>
    private Color _listmetexts;

    //Liste of league
    private List<LeagueClientLeagueInfoDto> _leagueIds
    {
        get
        {
            // Read from the history service on every access rather than cached here.
            return Svc<SvcLeagueHistory>.Instance.data.leagues;
        }
    }

    //Handle navigation to previous and next league
    private bool AvailableNavigation
    {
        set
        {
            // Both arrows share one setting, so one cannot be shown without the other.
            _NavToLeft.SetActive(value);
            _NavToRight.SetActive(value);
        }
    }


    protected override void OnStart()
    {
        _currentId = 0;
        LoadLeague(_currentId);
    }

    protected override void OnAwake()
    {
    }

    //Load the league data
    protected void LoadLeague(int nb, UnityAction endLoad = null)
    {
        // The same spinner key is hidden in AfterLoad on success and in the failure callback
        // below.
        Svc<SvcSpinner>.Instance.showSpinner("Leagues_RankingView", false);
        // On success the data goes to OnLeagueDataObtained, then the optional endLoad callback
        // runs; the navigation methods use it to start their closing animation.
        Svc<SvcLeagueHistory>.Instance.GetLeagueRankingInfoNowOrLater(_leagueIds[nb].leagueId, dto => {
            OnLeagueDataObtained(dto);
            if (endLoad != null)
            {
                endLoad();
            }
        } , () =>
        {
            // On failure the spinner is hidden, the league is flagged as errored in the history
            // service, and the error popup is shown with code UK0000.
            Svc<SvcSpinner>.Instance.hideSpinner("Leagues_RankingView", false, true);
            Svc<SvcLeagueHistory>.Instance.LeagueInfoError(_leagueIds[nb].leagueId);
            ErrorBackToHome("UK0000");
        });
    }

    //Initialize list me colors 
    protected override void ObtainColors(string colorsJSON,out Color ListMe,out Color ListMeTexts)
    {
        JSONNode jsonNode = JSON.Parse(colorsJSON);
        // The JSON keys come from the service's ElementsColors, and the parsed colors go both to
        // the out parameters and to the fields.
        ListMe = ColorUtil.HexToColor(jsonNode[Svc<SvcLeagueHistory>.Instance.ElementsColors.bck_me_info]);
        ListMeTexts = ColorUtil.HexToColor(jsonNode[Svc<SvcLeagueHistory>.Instance.ElementsColors.txt_me_info]);
        _listme = ListMe;
        _listmetexts = ListMeTexts;
    }

    protected override void BeforeLoad()
    {
        // Both buttons are enabled first, then _Right is disabled at index 0 and _Left at the last
        // index; with a single league both end up disabled.
        _Right.interactable = true;
        _Left.interactable = true;
        if (_currentId == 0)
        {
            _Right.interactable = false;
        }
        if (_currentId == _leagueIds.Count - 1)
        {
            _Left.interactable = false;
        }

    }

    protected override void AfterLoad()
    {
        LeagueClientLeagueInfoDto leagueInfo = Svc<SvcLeagueHistory>.Instance.GetLeagueInfoById(_leagueIds[_currentId].leagueId);
        // Turns a language code with an underscore, such as fr_FR, into fr-FR for
        // CreateSpecificCulture.
        string lang = Localization.instance.currentLanguage.Replace('_', '-');
        CultureInfo culture = CultureInfo.CreateSpecificCulture(lang);
        if (leagueInfo != null)
        {
            // Start and end dates are Unix milliseconds, converted to UTC and formatted as short
            // dates ("d") in that culture; if the league is not found, the title is left as it is.
            _leagueTitleUGui.Localize(new object[] { DateTimeUtils.DateTimeUtcFromUnixUtcTimeMillis(leagueInfo.startDate).ToString("d", culture), DateTimeUtils.DateTimeUtcFromUnixUtcTimeMillis(leagueInfo.endDate).ToString("d", culture) });
        }
        Svc<SvcSpinner>.Instance.hideSpinner("Leagues_RankingView", false, true);
        setInitialized(true);
    }

    protected override void FailLoad()
    {
        Svc<SvcLeagueHistory>.Instance.LeagueInfoError(_leagueIds[_currentId].leagueId);
        // The code -409 is passed as the string "-409".
        ErrorBackToHome((-409).ToString());
        Svc<SvcSpinner>.Instance.hideSpinner("Leagues_RankingView", false, true);
    }

    protected override void IsMe(Leagues_MainView_PlayerInstance entry, LeagueClientPlayerRankDto me, LeagueClientRewardDto reward,Color LeftDivider)
    {
        // Activate reward only if it exists
        if (reward != null)
        {
            // Parented with worldPositionStays false so that it takes the layout of the scrolled
            // content; since GetShowLeftDivider is false, its divider is hidden.
            _reward = Instantiate(_playerRewardPrefab).GetComponent<Leagues_PlayerReward>();
            _reward.transform.SetParent(_scrolledTransform, false);
            _reward.Init(reward.nbCoins, reward.nbJoker, _listmetexts, _listme, LeftDivider, GetShowLeftDivider);
        }
    }

    //No left divider in the rankings view
    protected override bool GetShowLeftDivider
    {
        get
        {
            return false;
        }
    }

    //ability to disable navigation
    protected override bool parseInitParam(string key, string val)
    {
        // The key Nav returns true even when the value does not parse, in which case the arrows
        // are left as they are; any other key returns false.
        if (key == "Nav")
        {
            bool tmp = true;
            if (bool.TryParse(val, out tmp))
            {
                AvailableNavigation = tmp;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    // Handle errors
    private void ErrorBackToHome(string errorCode)
    {
        // The error is reported under the LeagueHistory service name before the popup appears; the
        // popup's confirm action goes back one screen.
        WordoxEvents.serviceError(errorCode, "LeagueHistory");
        //Popup Explaining the error and go back to home click
        Svc<SvcPopup>.Instance.ShowErrorMesagePopup(
            "HistoryFail",
            LocaleUtils.Get("Txt.Popup.Title.GenericError"),
            LocaleUtils.Get("Txt.League.RequestFail"),
            () => { WordoxAppRoot.root.GoBack(); });
    }

    //Clear players and reward
    private void CleanData()
    {
        // Every row, the reward row and every separator are destroyed, then both lists are emptied
        // so that the next league starts from nothing.
        foreach(Leagues_MainView_PlayerInstance pi in _players)
        {
            Destroy(pi.gameObject);
        }
        if(_reward!=null)
        {
            Destroy(_reward.gameObject);
            _reward = null;
        }
        foreach(Leagues_ListSeparatorPlayers sp in _separators)
        {
            Destroy(sp.gameObject);
        }
        _separators.Clear();
        _players.Clear();
    }


    /*Previous and next 
    *Take a screenshot of the current league info,then display two pictures, one in front other behind to assume to load before displaying the current league
    *Once the data are obtained, move in depth the screenshot
    *Finally clear the back ground, load the league info
    */

    public void OnPrevious()
    {
        Debug.Log("OnPrevious");
        Svc<SvcSpinner>.Instance.showSpinner("League_Historic_Load", false);
        // The rest runs only after the capture completes, so the old rows are destroyed once the
        // screenshot images are in place to cover the list during the swap.
        StartCoroutine(Screenshots.TakeScreenshot(null, (tex) =>
        {
            _frontImg.texture = tex;
            _backImg.texture = tex;
            _anim.SetTrigger("OnLoad");
            CleanData();

            // Moves to the next higher index in _leagueIds.
            _currentId++;
            // The navigation spinner is hidden right away, because LoadLeague shows its own
            // spinner.
            Svc<SvcSpinner>.Instance.hideSpinner("League_Historic_Load", false, false);
            LoadLeague(_currentId, () =>
                {
                    _anim.SetTrigger("OnPrevious");
                });

        }));
    }

    public void OnNext()
    {
        Debug.Log("OnNext");
        Svc<SvcSpinner>.Instance.showSpinner("League_Historic_Load", false);
        StartCoroutine(Screenshots.TakeScreenshot(null, (tex) =>
        {
            _backImg.texture = tex;
            _frontImg.texture = tex;
            _anim.SetTrigger("OnLoad");
            CleanData();

            // Moves to the next lower index; otherwise the steps match OnPrevious, ending with the
            // OnNext trigger.
            _currentId--;
            Svc<SvcSpinner>.Instance.hideSpinner("League_Historic_Load", false, false);
            LoadLeague(_currentId, () =>
                {
                    _anim.SetTrigger("OnNext");
                });

        }));
    }

    public void OnBackPressed()
    {
        WordoxAppRoot.root.GoBack();
    }
}

/*
 * Builds the league ranking list from a ranking DTO and leaves view-specific steps to subclasses.
 * OnLeagueDataObtained calls BeforeLoad, fails through FailLoad when there is no ranking, and
 * otherwise instantiates rows under the scrolled panel. A separator row is inserted at the
 * promotion, maintain and relegation zones, and the zone color goes to each player row and to
 * IsMe. Each row gets a two-color slice of a top-to-bottom gradient. The row whose public id
 * matches the local player is marked and handed to IsMe, and AfterLoad runs last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.model.dto;
using wordox.globals;

public abstract class Leagues_ListView : WordoxViewManager 
{
    [SerializeField] [Header("List parameters")]
    protected GameObject _playerEntryPrefab; // prefab to instantiate
    [SerializeField]
    protected RectTransform _scrolledTransform; // RectTransform to scroll on : The panel
    [SerializeField]
    protected Color _topList;
    [SerializeField]
    protected Color _bottomList;
    [SerializeField]
    protected GameObject _listSeparator;
    [SerializeField]
    protected Color _promote;
    [SerializeField]
    protected Color _maintien;
    [SerializeField]
    protected Color _relagate;
    [SerializeField]
    protected string _promoteKey;
    [SerializeField]
    protected string _maintienKey;
    [SerializeField]
    protected string _relagateKey;
    [SerializeField]
    protected Image _upImg;
    [SerializeField]
    protected Image _downImg;
    /// <summary>
    /// Number of rows the top-to-bottom gradient spans. Rows past it all take the bottom color.
    /// </summary>
    [SerializeField]
    protected int _gradientNbr;

    protected List<Leagues_MainView_PlayerInstance> _players;
    protected List<Leagues_ListSeparatorPlayers> _separators;

    /// <summary>
    /// League level of the last loaded ranking, exposed through GetLevelLeague.
    /// </summary>
    int _levelLeague;


    protected abstract override void OnStart();

    protected abstract override void OnAwake();

    protected abstract  void ObtainColors(string colorsJSON, out Color ListMe, out Color ListMeTexts);

    protected abstract void BeforeLoad();
    
    protected abstract void AfterLoad();

    protected abstract void FailLoad();

    protected abstract void IsMe(Leagues_MainView_PlayerInstance entry, LeagueClientPlayerRankDto me, LeagueClientRewardDto reward, Color LeftDivider);
    
    protected abstract bool GetShowLeftDivider { get; }

    public int GetLevelLeague
    {
        get { return _levelLeague; }
    }
    
    protected void OnLeagueDataObtained(wordox.model.dto.LeagueClientRankingDto league) 
    {
        // A destroyed view compares equal to null in Unity, so a ranking that arrives after
        // destruction only reports failure.
        if (this == null)
        {
            FailLoad();
            return;
        }
        BeforeLoad();

        // An empty ranking ends here, which guarantees _players has at least one row when
        // _players[0] is used below.
        if (league.ranking == null || league.ranking.Count == 0)
        {
            FailLoad();
            return;
        }
        _levelLeague = league.level;

        _players = new List<Leagues_MainView_PlayerInstance>();
        _separators = new List<Leagues_ListSeparatorPlayers>();

        Leagues_MainView_PlayerInstance entry;

        string publicIDMe = AppContext.instance.localPlayer.publicId;

        // Mettre la couleur

        // Start color
        Gradient g = new Gradient();
        // The gradient runs from _topList at time 0 to _bottomList at time 1, fully opaque at both
        // ends.
        GradientColorKey[] gck = new GradientColorKey[2];
        gck[0].color = _topList;
        gck[0].time = 0;
        gck[1].color = _bottomList;
        gck[1].time = 1;
        GradientAlphaKey[] gak = new GradientAlphaKey[2];
        gak[0].alpha = 1F;
        gak[0].time = 0F;
        gak[1].alpha = 1F;
        gak[1].time = 1F;
        g.SetKeys(gck, gak);

        Color c = g.Evaluate(0);
        Color next = c;

        if (_upImg != null)
            _upImg.color = c;

        // -- Players
        Color sColor = _promote;
        Color sTxtColor, sTxtAnimColor;


        // The color JSON comes from the league theme if there is one. Otherwise it comes from the
        // "Default" skin for this level, then from the plain "Default" skin.
        var skinLeagueJSON = league.theme != null ? league.theme.colors : null;
        if (skinLeagueJSON == null)
        {
            Svc<SvcSkinManager>.Instance.GetSkinLeagueJSON("Default" + league.level, out skinLeagueJSON);
            if (skinLeagueJSON == null)
                Svc<SvcSkinManager>.Instance.GetSkinLeagueJSON("Default", out skinLeagueJSON);
        }
        ObtainColors(skinLeagueJSON, out sTxtColor, out sTxtAnimColor);

        // The left divider appears only if the league promotes or relegates anyone and the
        // subclass allows it.
        bool showLeftDivider = (league.rules.nbRankPromoted > 0 || league.rules.nbRankRelegate > 0) && GetShowLeftDivider;
        bool addedRelegate = false;
        // With neither promotion nor relegation there is no maintain zone, so hasLeft starts true
        // and that separator is never added.
        bool hasLeft = !(league.rules.nbRankPromoted > 0 || league.rules.nbRankRelegate > 0);
        // First relegated rank. With 30 max players and 5 relegated it is 26, so ranks 26 to 30
        // follow the relegate separator. With 0 relegated it is maxPlayers + 1, which no rank up
        // to maxPlayers reaches.
        int relegateIdx = league.rules.maxPlayers - league.rules.nbRankRelegate + 1;
        // First rank in the maintain zone. With 3 promoted it is 4.
        int leftIdx = league.rules.nbRankPromoted + 1;
        
        Leagues_ListSeparatorPlayers separator;
        // This is the promote ! Display separator
        if (league.rules.nbRankPromoted > 0)
        {
            separator = Instantiate(_listSeparator).GetComponent<Leagues_ListSeparatorPlayers>();
            separator.transform.SetParent(_scrolledTransform, false);
            // The promote separator comes before every row and names the next league level up.
            separator.Init(_promoteKey, league.level + 1, separatorPlayerArrow.ArrowUp, _promote, Color.white);
            _separators.Add(separator);
        }

        // Let's create our players
        for (int i = 0; i < league.ranking.Count; i++)
        {
            // We are in maintien stage! Display separator
            if (league.ranking[i].rank >= leftIdx && !hasLeft)
            {
                hasLeft = true;
                separator = Instantiate(_listSeparator).GetComponent<Leagues_ListSeparatorPlayers>();
                separator.transform.SetParent(_scrolledTransform, false);
                separator.Init(_maintienKey, league.level, separatorPlayerArrow.ArrowRight, sTxtAnimColor, sTxtColor);
                _separators.Add(separator);
                sColor = sTxtAnimColor;
            }

            // This is the relegate line ! Display
            if (league.ranking[i].rank >= relegateIdx && !addedRelegate)
            {
                separator = Instantiate(_listSeparator).GetComponent<Leagues_ListSeparatorPlayers>();
                separator.transform.SetParent(_scrolledTransform, false);
                separator.Init(_relagateKey, league.level - 1, separatorPlayerArrow.ArrowDown, _relagate, Color.white);
                _separators.Add(separator);
                sColor = _relagate;
                addedRelegate = true;
            }

            // Each row spans from c to next. With _gradientNbr 4 the rows get 0 to 0.25, 0.25 to
            // 0.5, 0.5 to 0.75 and 0.75 to 1, and later rows keep the color at 1.
            if (i < _gradientNbr)
                next = g.Evaluate((i + 1f) / _gradientNbr);
            // Common mecanics
            entry = Instantiate(_playerEntryPrefab).GetComponent<Leagues_MainView_PlayerInstance>();
            entry.transform.SetParent(_scrolledTransform, false);
            entry.Init(league.ranking[i].rank, league.ranking[i].publicId, league.ranking[i].name,
                    league.ranking[i].picture, league.ranking[i].playerLevel, league.ranking[i].score, 
                    c, next, sColor, showLeftDivider);
            // The local player's row gets the finished league's reward if there is one, otherwise
            // null, along with the current zone color.
            if (league.ranking[i].publicId == publicIDMe)
            {
                entry.SetAsMe(sTxtAnimColor, sTxtColor);
                if (league.finishedDto != null)
                {
                    IsMe(entry, league.ranking[i], league.finishedDto.reward, sColor);
                }
                else
                {
                    IsMe(entry, league.ranking[i], null, sColor);
                }
            }
            _players.Add(entry);

            // The next row starts where this one ended, so the gradient is continuous down the
            // list.
            c = next;
        }
        
        // Limit picture indicators
        _players[0].SetAsFirst();
        
        // The bottom image takes the last row's ending color.
        _downImg.color = c;

        AfterLoad();
    }
}

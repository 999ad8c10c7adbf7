/*
 * Builds the statistics section of a profile. Awake instantiates the title, camembert, league,
 * coins and trophies prefabs as children, plus one cup slot per league level and one medal slot
 * per medal type, then renders whatever stats are stored. UpdateStats stores new values and
 * re-renders them. _DisplayStats pushes the values to each child controller and totals the cups
 * and medals that found a matching slot into the trophy count.
 */
using UnityEngine;
using System.Collections.Generic;
using wordox.model.dto;
using wordox.globals;
using wordox.game.util;

public class ProfileStatsController : MonoBehaviour {
    [SerializeField]
    [Header("Prefab")]
    GameObject _prefabCamembert;

    // Trophies
    [SerializeField]
    GameObject _prefabLeague;
    [SerializeField]
    GameObject _prefabCoins;
    [SerializeField]
    GameObject _prefabTrophies;
    [SerializeField]
    GameObject _prefabCup;
    [SerializeField]
    GameObject _prefabMedal;
    [SerializeField]
    GameObject _prefabTitle;

    [SerializeField]
    [Header("Trophies Container")]
    GameObject _cupsContainer;
    [SerializeField]
    GameObject _medalsContainer;

    GameObject _coinsStats;

    GameObject _trophiesStats;

    GameObject _leagueStats;

    GameObject _camembert;

    GameObject _title;

    int _nbWonGames;
    int _nbLostGames;
    int _gain;
    int _leagueLevel;
    List<LeagueCupDto> _leagueCups;
    List<MedalDto> _medals;

    /// <summary>
    /// Guards _DisplayStats. UpdateStats may run before Awake has created the children; in that
    /// case the values are only stored, and Awake renders them.
    /// </summary>
    bool _initIsDone = false;

    void Awake() {
        _coinsStats = Instantiate(_prefabCoins) as GameObject;
        _leagueStats = Instantiate(_prefabLeague) as GameObject;
        _trophiesStats = Instantiate(_prefabTrophies) as GameObject;
        _camembert = Instantiate(_prefabCamembert) as GameObject;
        _title = Instantiate(_prefabTitle) as GameObject;

        // Each SetAsFirstSibling pushes the earlier ones down. The final order from the top is
        // title, camembert, league, coins, trophies, then the prefab's existing children.
        _trophiesStats.transform.SetParent(gameObject.transform);
        _trophiesStats.transform.SetAsFirstSibling();

        _coinsStats.transform.SetParent(gameObject.transform);
        _coinsStats.transform.SetAsFirstSibling();

        _leagueStats.transform.SetParent(gameObject.transform);
        _leagueStats.transform.SetAsFirstSibling();

        _camembert.transform.SetParent(gameObject.transform);
        _camembert.transform.SetAsFirstSibling();

        _title.transform.SetParent(gameObject.transform);
        _title.transform.SetAsFirstSibling();

        // The slots are created before _DisplayStats so the lookup methods can find them.
        _InstanciateMedals();
        _InstanciateCups();

        _initIsDone = true;

        _DisplayStats();
    }

    public void SetName(bool isMainPlayer, string name) {
        var container = _title.gameObject.GetComponent<ProfileContainerTitle>();
        string textKey = isMainPlayer ? "Txt.Profile.Statistics.Me" : "Txt.Profile.Statistics";
        container.text = LocaleUtils.Get(textKey, name);
    }

    public void UpdateStats(int nbWonGames, int nbLostGames, int gain, int leagueLevel, List<LeagueCupDto> leagueCups, List<MedalDto> medals) {
        _nbWonGames = nbWonGames;
        _nbLostGames = nbLostGames;
        _gain = gain;
        _leagueLevel = leagueLevel;
        _leagueCups = leagueCups;
        _medals = medals;

        _DisplayStats();
    }

    void _DisplayStats() {
        if (!_initIsDone) {
            return;
        }

        // League
        _leagueStats.GetComponent<StatsLeagueController>().leagueLevel = _leagueLevel;

        // coins
        _coinsStats.GetComponent<StatsValueController>().Value = _gain;

        // Trophy total example: cups with amounts 2 and 0 and one medal with 3 give 2 + 3 = 5.
        // Entries without a matching slot are not counted.
        int nbTrophys = 0;
        nbTrophys += _DisplayCups(_leagueCups);
        nbTrophys += _DisplayMedals(_medals);

        _trophiesStats.GetComponent<StatsValueController>().Value = nbTrophys;
        _camembert.GetComponent<ProfileCamembertController>().UpdateStats(_nbWonGames, _nbLostGames);
    }

    int _DisplayCups(List<LeagueCupDto> cups) {
        if (cups == null) {
            return 0;
        }

        int nbTrophys = 0;

        foreach (LeagueCupDto leagueCupDto in cups) {
            // Null entries and non-positive amounts are skipped and leave their slot as it was.
            if (leagueCupDto == null || leagueCupDto.amount <= 0) {
                continue;
            }

            ProfileCupController cupController = _FindCupDisplayerByLevel(leagueCupDto.level);
            if (cupController != null) {

                cupController.Init(leagueCupDto.amount);
                nbTrophys += leagueCupDto.amount;
            }
        }

        return nbTrophys;
    }

    int _DisplayMedals(List<MedalDto> medals) {
        if(medals == null) {
            return 0;
        }
        int nbTrophys = 0;

        foreach (MedalDto medalDto in medals) {
            if (medalDto == null || medalDto.amount <= 0) {
                continue;
            }

            ProfileMedalController profileMedalController = _FindMedalDisplayerByType(medalDto.type);
            if (profileMedalController != null) {

                profileMedalController.Init(medalDto.amount);
                nbTrophys += medalDto.amount;
            }
        }

        return nbTrophys;
    }

    ProfileCupController _FindCupDisplayerByLevel(int level) {
        // Linear search over the slots under _cupsContainer, where the first slot with the
        // requested level wins. A miss is logged and returns null.
        ProfileCupController[] cups = _cupsContainer.GetComponentsInChildren<ProfileCupController>();
        if(cups == null) {
            Debug.LogErrorFormat("[_FindCupDisplayerByLevel] we don't have any cup displayer. Ask check for level {0}", level);
            return null;
        }
        for (int iCup = 0, nbCups = cups.Length; iCup < nbCups; iCup++) {
            ProfileCupController profileCupController = cups[iCup];
            if (profileCupController == null) {
                continue;
            }

            if (profileCupController.cupLevel == level) {
                return profileCupController;
            }
        }
        Debug.LogErrorFormat("[_FindCupDisplayerByLevel] we don't have cup displayer for level {0}", level);
        return null;
    }

    ProfileMedalController _FindMedalDisplayerByType(MedalTypeDto type) {
        ProfileMedalController[] medals = _medalsContainer.GetComponentsInChildren<ProfileMedalController>();
        if (medals == null) {
            Debug.LogErrorFormat("[_FindMedalDisplayerByType] we don't have any medal displayer. Ask check for type {0}", type);
            return null;
        }
        for (int i = 0, nbCups = medals.Length; i < nbCups; i++) {
            ProfileMedalController profileMedalController = medals[i];
            if (profileMedalController == null) {
                continue;
            }

            // Compared as ints because medalType holds the integer value of MedalTypeDto.
            if ((int)(profileMedalController.medalType) == (int)type) {
                return profileMedalController;
            }
        }
        Debug.LogErrorFormat("[FindMedalDisplayerByType] we don't have medal displayer for type {0}", type);
        return null;
    }

    void _InstanciateCups() {
        // Creates five cup slots, for levels 0 to 4 inclusive.
        for (int i = 0; i <= 4; i++) {
            GameObject goCup = Instantiate(_prefabCup) as GameObject;
            goCup.transform.SetParent(_cupsContainer.transform);

            ProfileCupController cupController = goCup.GetComponent<ProfileCupController>();
            cupController.cupLevel = i;
        }
    }

    void _InstanciateMedals() {
        // One medal slot per listed type, in this order; each slot stores its type as an int.
        MedalTypeDto[] types = {
            MedalTypeDto.BEST_PLAYER,
            MedalTypeDto.MOST_ACTIVE
        };
        for (int i = 0, nbMedals = types.Length; i < nbMedals; i++) {
            MedalTypeDto type = types[i];
            GameObject goMedal = Instantiate(_prefabMedal) as GameObject;
            goMedal.transform.SetParent(_medalsContainer.transform);

            ProfileMedalController medalController = goMedal.GetComponent<ProfileMedalController>();
            medalController.medalType = (int)type;
        }
    }
}

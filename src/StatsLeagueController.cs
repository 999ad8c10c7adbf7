/*
 * Shows a league's localized name and icon. Setting leagueLevel updates both at once, OnEnable
 * reapplies the stored level, and OnDestroy unloads the icon sprite held at that time.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsLeagueController : MonoBehaviour {
    [SerializeField]
    [Header("League Ico")]
    Image _leagueLevelIco;

    Sprite _spriteLeagueIco;

    [SerializeField]
    [Header("League Name")]
    Text _txtLeagueName;

    int _leagueLevel;

    public int leagueLevel {
        get { return _leagueLevel; }
        set {
            _leagueLevel = value;
            _UpdateLeagueLevelIcon(_leagueLevel);
        }
    }

    void OnEnable() {
        _UpdateLeagueLevelIcon(_leagueLevel);
    }

    void OnDestroy() {
        if (_spriteLeagueIco != null) {
            Resources.UnloadAsset(_spriteLeagueIco);
            _spriteLeagueIco = null;
        }
    }

    void _UpdateLeagueLevelIcon(int leagueLevel) {
        if (_txtLeagueName != null) {
            _txtLeagueName.text = Localization.Localize(LabelKeyConstants.GetLeagueLabelKeyByLevel(leagueLevel, true));
        }
        // Path example: level 3 gives "textures/league/stats/ico_league_3". A missing asset is
        // logged, and the image keeps its previous sprite.
        string spritePath = string.Format ("{0}ico_league_{1}", "textures/league/stats/", leagueLevel);
        _spriteLeagueIco = Resources.Load<Sprite>(spritePath);
        if (_spriteLeagueIco != null) {
            _leagueLevelIco.sprite = _spriteLeagueIco;
        } else {
            Debug.LogErrorFormat("Fail to load asset at with path: {0}", spritePath);
        }
    }
}

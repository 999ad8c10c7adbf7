/*
 * Shows the end-of-league window. ParseInitParam writes the texts at once and loads the previous
 * and next league blazons from Resources as their keys arrive. It stores type, picture URL and
 * level for AfterSetInitParameters. That method uses _type to choose between the champion layout,
 * with two side avatars and a cup, and the single middle-avatar layout, and only then loads the
 * picture and level image into the chosen avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfLeagueWindow : AbstractWindow
{
    [SerializeField]
    protected RawImageLoader _pictureProfilePlayer;
    [SerializeField]
    protected RawImageLoader _pictureProfilePlayerChampion;
    [SerializeField]
    protected ApplyLevelImage _levelImage;
    [SerializeField]
    protected ApplyLevelImage _levelImageChampion;
    [SerializeField]
    protected Text _iconLeagueText;
    [SerializeField]
    protected Text _upText;
    [SerializeField]
    protected Text _zone;
    [SerializeField]
    protected Text _leagueText;

    [SerializeField]
    [Header("Gestion affichage")]
    protected GameObject _corners;
    [SerializeField]
    private GameObject _rightAvatar;
    [SerializeField]
    private GameObject _leftAvatar;
    [SerializeField]
    private GameObject _middleAvatar;
    [SerializeField]
    private Image _cup;

    [SerializeField]
    private Image _previousLeagueImage;
    [SerializeField]
    private Image _nextLeagueImage;

    /// <summary>
    /// Level parsed from the "level" key and applied to whichever level image the layout uses.
    /// </summary>
    protected int _level;
    /// <summary>
    /// Kept rather than loaded at once, because the loader that receives it depends on _type, which
    /// may be parsed after "picture".
    /// </summary>
    protected string _urlPicture; 
    protected int _type; // 0 == new rank; 1 == down rank; 2 == end of league

    /// <summary>
    /// Also used by type 0 to pick the cup sprite. It stays 0 when "previousLeague" is absent,
    /// which gives the path "coupe_0".
    /// </summary>
    protected int _previousLevel;
    protected int _nextLevel;

    /// <summary>
    /// Returns false for an unknown key or any integer field that does not parse. A blazon sprite
    /// that fails to load only logs an error, keeps the current sprite and still returns true.
    /// </summary>
    protected override bool ParseInitParam(string key, string val)
    {
        switch (key)
        {
            case "type":
                int type;
                if (int.TryParse(val, out type))
                {
                    _type = type;
                }
                else
                {
                    return false;
                }
                break;
            case "picture":
                _urlPicture = val;
                break;
            case "iconLeagueText":
                _iconLeagueText.text = val;
                break;
            case "upText":
                _upText.text = val;
                break;
            case "zone":
                _zone.text = val;
                break;
            case "leagueText":
                _leagueText.text = val;
                break;
            case "level":
                int leagueType;                
                if (int.TryParse(val, out leagueType))
                {
                    _level = leagueType;
                }
                else
                {
                    return false;
                }
                break;
            case "previousLeague":
                int previousLeague;
                if (int.TryParse(val, out previousLeague))
                {
                    _previousLevel = previousLeague;
                    // Example: previousLeague "3" loads "textures/league/blazons/champ_3".
                    string path = "textures/league/blazons/" + "champ_" + _previousLevel;
                    Sprite sprite = Resources.Load<Sprite>(path);
                    if (sprite != null)
                    {
                        _previousLeagueImage.sprite = sprite;
                    }
                    else
                    {
                        UnityEngine.Debug.LogErrorFormat("Fail to load asset at with path: {0}", path);
                    }
                }
                else
                {
                    return false;
                }
                break;
            case "nextLeague":
                int nextLeague;
                if (int.TryParse(val, out nextLeague))
                {
                    _nextLevel = nextLeague;
                    string path = "textures/league/blazons/" + "champ_" + _nextLevel;
                    Sprite sprite = Resources.Load<Sprite>(path);
                    if (sprite != null)
                    {
                        _nextLeagueImage.sprite = sprite;
                    }
                    else
                    {
                        UnityEngine.Debug.LogErrorFormat("Fail to load asset at with path: {0}", path);
                    }
                }
                else
                {
                    return false;
                }
                break;
            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Relies on the values stored by ParseInitParam. Types outside 0 to 4 return without changing
    /// visibility or loading the picture.
    /// </summary>
    protected override void AfterSetInitParameters()
    {

        switch (_type)
        {
            // Champion layout: corners plus left and right avatars. The picture and level go to
            // the champion widgets, and the cup comes from the previous league number.
            case 0:
                _corners.SetActive(true);
                _leftAvatar.SetActive(true);
                _rightAvatar.SetActive(true);
                _middleAvatar.SetActive(false);
                _pictureProfilePlayerChampion.LoadFromUrl(_urlPicture);
                _levelImageChampion.Init(_level);

                string path0 = "textures/league/cups/" + "coupe_" + _previousLevel;
                Sprite sprite0 = Resources.Load<Sprite>(path0);
                if (sprite0 != null)
                {
                    _cup.sprite = sprite0;
                }
                else
                {
                    UnityEngine.Debug.LogErrorFormat("Fail to load asset at with path: {0}", path0);
                }

                break;
            // Single middle avatar with corners shown.
            case 1:
                _corners.SetActive(true);
                _leftAvatar.SetActive(false);
                _rightAvatar.SetActive(false);
                _middleAvatar.SetActive(true);
                _pictureProfilePlayer.LoadFromUrl(_urlPicture);
                _levelImage.Init(_level);
                break;
            // Types 2, 3 and 4 share the middle-avatar layout without corners.
            case 2:
            case 3:
            case 4:
                _corners.SetActive(false);
                _leftAvatar.SetActive(false);
                _rightAvatar.SetActive(false);
                _middleAvatar.SetActive(true); 
                _pictureProfilePlayer.LoadFromUrl(_urlPicture);
                _levelImage.Init(_level);
                break;
            default:
                return;
        }
    }
}

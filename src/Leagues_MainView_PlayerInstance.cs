/*
 * Displays one row of a league ranking list: rank, truncated name, score, level badge, background
 * gradient and left divider, filled by one of two Init overloads. The row whose SetAsMe is called
 * becomes the static Me instance, recolors its texts, hides the gradient and subscribes to profile
 * name and picture changes, so the local player's row follows profile edits. The avatar is fetched
 * from the stored URL only when the culling base class reports the picture visible. Tapping the
 * picture opens either the local profile or another player's profile by public id.
 */
using Parse;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;
using wordox.services;

public class Leagues_MainView_PlayerInstance : CullTesterBehavior
{
    [SerializeField]
    private Image _img_Background;

    [SerializeField]
    private Text _lbl_Rank;

    [SerializeField]
    private Text _lbl_Name;

    [SerializeField]
    private Text _lbl_Score;

    [SerializeField]
    private RawImageLoader _imageLoader;

    [SerializeField]
    private CircleRawImage _picture;

    [SerializeField]
    private GradientFill _gradient;

    [SerializeField]
    private Image _leftDivider;

    [SerializeField]
    private ApplyLevelImage _levelImgLoader;

    /// <summary>
    /// Kept from Init for the profile opened by OnPicturePressed; _pictureUrl below likewise feeds
    /// the lazy picture load in OnCullChanged.
    /// </summary>
    private string _playerPublicId;

    private string _pictureUrl;

    private string _playerName;

    private int _rank;

    /// <summary>
    /// Set only by SetAsMe; if several rows call it, the last one wins.
    /// </summary>
    private static Leagues_MainView_PlayerInstance _me;

    public static Leagues_MainView_PlayerInstance Me
    {
        get
        {
            return _me;
        }
    }

    /// <summary>
    /// Both listeners are removed even when SetAsMe never added them for this row.
    /// </summary>
    private void OnDestroy()
    {
        var profileSvc = Svc<SvcProfile>.Instance;
        profileSvc.profileNameChanged.RemoveListener(updateName);
        profileSvc.profilePictureChanged.RemoveListener(updatePicture);
    }

    //Initialisation of a Player Class View
    public void Init(int rank, string playerPublicId, string name, string pictureUrl, int level, int score, Color topGradient, Color bottomGradient, Color leftDivider, bool diplayLeftDivider = true)
    {
        // Rank and score are formatted with zero decimals through LocaleUtils.
        _lbl_Rank.text = LocaleUtils.GetNumberFormatted(rank, 0);
        _lbl_Name.text = truncateName(name);
        _lbl_Score.text = LocaleUtils.GetNumberFormatted(score, 0);
        if (_gradient != null)
        {
            _gradient.color = bottomGradient;
            _gradient.colorTopLeft = topGradient;
            _gradient.colorTopRight = topGradient;
            _gradient.colorBottomRight = bottomGradient;
        }
        _leftDivider.color = leftDivider;
        _leftDivider.gameObject.SetActive(diplayLeftDivider);
        _playerPublicId = playerPublicId;
        _pictureUrl = pictureUrl;
        _playerName = name;
        // _rank feeds GetRank; the other overload stores 0 here instead.
        _rank = rank;
        _levelImgLoader.Init(level);
    }

    //Initialisation of a Player Class View for players with no points this week (late connection)
    public void Init(string playerPublicId, string name, string pictureUrl, int level, Color topGradient, Color bottomGradient, Color leftDivider, bool diplayLeftDivider = true)
    {
        // The rank column shows a localized absence text and the score column shows "--", since
        // these players have neither rank nor score.
        _lbl_Rank.text = Localization.Localize("Txt.Leagues.EndOfLeague.Absence.Score");
        _lbl_Name.text = truncateName(name);
        _lbl_Score.text = "--";
        if (_gradient != null)
        {
            _gradient.color = bottomGradient;
            _gradient.colorTopLeft = topGradient;
            _gradient.colorTopRight = topGradient;
            _gradient.colorBottomRight = bottomGradient;
        }
        _leftDivider.color = leftDivider;
        _leftDivider.gameObject.SetActive(diplayLeftDivider);
        _playerPublicId = playerPublicId;
        _pictureUrl = pictureUrl;
        _playerName = name;
        // 0 marks rows without a rank, and GetRank returns it for them.
        _rank = 0;
        _levelImgLoader.Init(level);
    }

    public void SetAsFirst()
    {
        // Only the score font size changes for the first row; no other styling differs.
        _lbl_Score.fontSize = 40;
    }

    //Highlight the entry of the local player
    public void SetAsMe(Color texts, Color cBackground)
    {
        _lbl_Rank.color = texts;
        _lbl_Name.color = texts;
        _lbl_Score.color = texts;
        if (_gradient != null)
        {
            _gradient.gameObject.SetActive(false);
        }
        _img_Background.color = cBackground;
        var profileSvc = Svc<SvcProfile>.Instance;
        profileSvc.profileNameChanged.AddListener(updateName);
        profileSvc.profilePictureChanged.AddListener(updatePicture);
        // Enables the background image tinted with cBackground above.
        _img_Background.enabled = true;
        _me = this;
    }

    protected override UnityEngine.UI.MaskableGraphic GetCullTester()
    {
        return _picture;
    }

    // If the element is displayed 
    protected override bool OnCullChanged(bool invisible)
    {
        // Each time the row becomes visible again, the avatar is requested again from _pictureUrl;
        // rows without a URL keep their current picture. The return value equals invisible.
        if (!invisible)
        {
            if (!string.IsNullOrEmpty(_pictureUrl))
            {
                _imageLoader.LoadFromUrl(_pictureUrl);
            }
            return false;
        }
        else
        {
            return true;
        }
    }


    /* PROFILE CHANGED */

    // Update the new name
    private void updateName(string username)
    {
        if (_lbl_Name != null)
        {
            // Uses the same 15-character truncation as Init.
            _lbl_Name.text = truncateName(username);
        }
    }

    // update the new picture
    private void updatePicture(Texture2D tex, bool isUnknownProfilePicture)
    {
        if(_picture!=null)
        {
            // isUnknownProfilePicture is ignored; the texture is applied as given.
            _picture.texture = tex;
        }
    }

    public int GetRank()
    {
        return _rank;
    }

    // Tool to truncate the name if it is too long
    private string truncateName(string name)
    {
        // Example: a 20-character name becomes its first 15 characters plus "...", 18 characters
        // in all; names of 15 characters or fewer are returned unchanged.
        if (name.Length > 15)
        {
            string tmp = name.Substring(0, 15);
            tmp += "...";
            return tmp;
        }
        return name;
    }

    public void OnPicturePressed()
    {
        // Compares with the local player's public id to choose between the own-profile screen and
        // another player's profile.
        if(_playerPublicId== AppContext.instance.localPlayer.publicId)
        {
            Svc<SvcProfile>.Instance.ShowMyProfile();
        }
        else
        {
            Svc<SvcProfile>.Instance.ShowProfile(_playerPublicId, _playerName, true);
        }
    }
}

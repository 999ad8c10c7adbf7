/*
 * End-of-league result popup. Each Configure overload stores the quit callback, sets the previous
 * and next league, and fills the zone, ranking and league texts and the profile picture. Start
 * then copies the leagues and result type into animator parameters, so Configure has to run before
 * Start, and PopupShown fires the "Run" trigger. Share gathers the shown texts and state into a
 * parameter dictionary for the end-of-league window. The quit callback runs at most once, either
 * from OnQuit or on destroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.utils;

using System.Collections.Generic;
using wordox.model;
using wordox.game.util;
using wordox.globals;

public class PopupEndOfLeagueController : CanvasPopupController {
    /// <summary>
    /// Order matters, because Start passes the type's numeric value to the animator's "Type"
    /// parameter and Share sends the same value as "type".
    /// </summary>
    public enum EndOfLeagueType
    {
        CHAMPION,
        PROMOTION,
        MAINTAIN,
        RELEGATION,
        ABSENCE,
    }

    [SerializeField]
    [Header("Avatar and text")]
    private RawImageLoader _pictureProfilePlayer;

    [SerializeField]
    private RawImageLoader _pictureProfilePlayerChampion;

	[SerializeField]
	private ApplyLevelImage _levelImage;

    [SerializeField]
    private ApplyLevelImage _levelImageChampion;

    [SerializeField]
    private Text _iconLeagueText;
    [SerializeField]
    private Text _upText;
    [SerializeField]
    private UGuiLocalize _absenceText;
    [SerializeField]
    protected Text _zone;
    [SerializeField]
    private Text _leagueText;

    [SerializeField]
    [Header("Animation")]
    private Animator _animator;

    [SerializeField]
    protected EndOfLeagueWindowController _eolwc;

    private UnityAction _onQuit;

    private int _previousLeague;
    private int _nextLeague;
    private int _level;
    private EndOfLeagueType _type;

	/// <summary>
	/// Declared with new, so it hides the inherited Start. It reads fields set by Configure, so
	/// values configured afterwards are not pushed to the animator by it.
	/// </summary>
	public new void Start(){
		_animator.SetInteger("Previous", _previousLeague);
		_animator.SetInteger("Next", _nextLeague);
		_animator.SetInteger("Type", (int)_type);
	}

	/// <summary>
	/// Does not call the base, so no show event is raised for this popup.
	/// </summary>
	public override void PopupShown ()
	{
		_animator.SetTrigger("Run");
	}

	
	/// <summary>
	/// Shared setup for the public overloads; it keeps the callback and the level that Share later
	/// sends.
	/// </summary>
	private void Configure(UnityAction OnQuit, int levelPlayer){
		_onQuit = OnQuit;
		_level = levelPlayer;
	}

	public void Configure(UnityAction OnQuit, int levelPlayer, int levelLeague, int rank, int pool, int coins, int jokers, EndOfLeagueType type){

		Configure(OnQuit, levelPlayer);

        _previousLeague = levelLeague;

        switch (type)
        {
            case EndOfLeagueType.CHAMPION:
                _zone.text = Localization.Localize("Txt.League.Popup.EndOfLeague.Champion"); ;

                // Leagues are capped at 4 going up: previous 3 gives next 4, and previous 4 stays
                // 4.
                if (_previousLeague < 4) {
                    _nextLeague = (_previousLeague +1);
                } else {
                    _nextLeague = _previousLeague;
                }
                 
                // The champion layout uses the champion level image, and the champion picture is
                // loaded instead of the regular profile picture.
                _levelImageChampion.Init(levelPlayer);
                SetProfilePictureChampion();
                
                SetUpText(coins, jokers, rank, pool, true);
                break;
            case EndOfLeagueType.PROMOTION:
                _zone.text = Localization.Localize("Txt.League.Popup.EndOfLeague.Promotion"); ;

                if (_previousLeague < 4) {
                    _nextLeague = (_previousLeague +1);
                }
                else {
                    _nextLeague = _previousLeague;
                }
                
                _levelImage.Init(levelPlayer);
               
                SetProfilePicture();
                SetUpText(coins, jokers, rank, pool, true);
                break;
            case EndOfLeagueType.MAINTAIN:
                _zone.text = Localization.Localize("Txt.League.Popup.EndOfLeague.Stay"); ;

                _nextLeague = _previousLeague;
                
                _levelImage.Init(levelPlayer);
                SetProfilePicture();

                SetUpText(coins, jokers, rank, pool);
                break;
            case EndOfLeagueType.RELEGATION:
                _zone.text = Localization.Localize("Txt.League.Popup.EndOfLeague.Relegation"); ;

                // League 0 is the floor: previous 1 gives 0, and previous 0 stays 0.
                if (_previousLeague > 0){
                    _nextLeague = (_previousLeague - 1);
                }
                else {
                    _nextLeague = _previousLeague;
                }
                 
                _levelImage.Init(levelPlayer);
                SetProfilePicture();
                SetUpText(coins, jokers, rank, pool);
                break;
            // ABSENCE or any unlisted value returns here with _previousLeague already set, but
            // _type and the league texts are left untouched.
            default:
                return;
        }

		_type = type;

        SetLeagueText();
    }

    /// <summary>
    /// Absence with a ranking: the leagues come from the caller instead of being derived, and the
    /// zone always shows the relegation text.
    /// </summary>
    public void Configure(UnityAction OnQuit, int levelPlayer, int rank, int pool, int coins, int jokers, int previousLevelLeague, int nextLevelLeague)
    {
		Configure(OnQuit, levelPlayer);

		_levelImage.Init(levelPlayer);
        _previousLeague = previousLevelLeague;
        _nextLeague = nextLevelLeague;
      
        _type = EndOfLeagueType.ABSENCE;
        SetProfilePicture();
        SetLeagueText();
        SetUpText(coins, jokers, rank, pool);

        // Both placeholders get the size of the league drop, so previous 3 and next 1 pass 2 and
        // 2.
        _absenceText.Localize(_previousLeague - _nextLeague, _previousLeague - _nextLeague);
        _zone.text = Localization.Localize("Txt.League.Popup.EndOfLeague.Relegation"); ;
    }

    /// <summary>
    /// Absence without a ranking: this works like the overload above, except the rank line is
    /// replaced by the no-rank text.
    /// </summary>
    public void Configure(UnityAction OnQuit, int levelPlayer, int previousLevelLeague, int nextLevelLeague)
    {
		Configure(OnQuit, levelPlayer);
		_levelImage.Init(levelPlayer);
        _previousLeague = previousLevelLeague;
        _nextLeague = nextLevelLeague;
       
        _type = EndOfLeagueType.ABSENCE;
        SetProfilePicture();
        SetLeagueText();

        _upText.text = Localization.Localize("Txt.League.Popup.EndOfLeague.NoRank");

        _absenceText.Localize(_previousLeague - _nextLeague, _previousLeague - _nextLeague);
        _zone.text = Localization.Localize("Txt.League.Popup.EndOfLeague.Relegation"); ;
    }
	
	/// <summary>
	/// _onQuit also runs on destroy when the popup was not already quit with OnQuit.
	/// </summary>
	private void OnDestroy()
	{
		if(_onQuit != null)
		{
			_onQuit();
		}
	}

	protected override void OnBackPressed()
	{
		OnQuit();
	}
	
	public void OnQuit()
	{
		if(_onQuit != null)
		{
			// The callback is cleared before it runs, so a later OnDestroy or a second click does
			// not run it again.
			UnityAction onQuit = _onQuit;
			_onQuit = null;
			onQuit();
		}
	}

    /// <summary>
    /// Sends the texts as they are currently displayed, so the result reflects whichever Configure
    /// overload ran last.
    /// </summary>
    public void Share()
    {
        Dictionary<string, string>  parameters = new Dictionary<string, string>();

        parameters.Add("type", ((int)_type).ToString());
        parameters.Add("picture", AppContext.instance.localPlayer.pictureLargeUrl);
        parameters.Add("iconLeagueText", _iconLeagueText.text);
        parameters.Add("upText", _upText.text);
        parameters.Add("zone", _zone.text);
        parameters.Add("leagueText", _leagueText.text);
        parameters.Add("level", _level.ToString());
        parameters.Add("previousLeague", _previousLeague.ToString());
        parameters.Add("nextLeague", _nextLeague.ToString());

        _eolwc.Launch(parameters, null);
    }

    private void SetProfilePicture()
    {
        // Both picture methods load the local player's large picture URL; only the target image
        // differs.
        _pictureProfilePlayer.LoadFromUrl(AppContext.instance.localPlayer.pictureLargeUrl, null);
    }

    private void SetProfilePictureChampion()
    {
        _pictureProfilePlayerChampion.LoadFromUrl(AppContext.instance.localPlayer.pictureLargeUrl, null);
    }

    private void SetUpText(int coins, int jokers, int rank, int pool, bool promote = false)
    {
        string result = "";
        // When there are gains, the rank line is followed by the coins and jokers line, and
        // promote then wraps the whole text in the congratulation string.
        if (coins > 0 || jokers > 0) // Gain Coins
        {
            result = LocaleUtils.Get("Txt.League.Popup.EndOfLeague.Rank", rank, pool) +
                     LocaleUtils.Get("Txt.League.Popup.EndOfLeague.Gain", LabelKeyConstants.GetCoinsJokersText(coins, jokers));
        }
        else
        {
            result = LocaleUtils.Get("Txt.League.Popup.EndOfLeague.Rank", rank, pool);
        }

        if (promote)
            result = LocaleUtils.Get("Txt.League.Popup.EndOfLeague.Congrats", result);

        _upText.text = result;
    }

    private void SetLeagueText()
    {
        
        // The icon shows the previous league and the main text shows the next one, each with its
        // own label variant.
        _iconLeagueText.text = Localization.Localize(LabelKeyConstants.GetLeagueLabelKeyByLevel(_previousLeague, true));      
        _leagueText.text = Localization.Localize(LabelKeyConstants.GetLeagueLabelKeyByLevel(_nextLeague, false));
    }

}

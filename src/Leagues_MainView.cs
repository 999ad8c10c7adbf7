/*
 * Main league screen: it loads the current league's ranking into the inherited list and adds a
 * skin logo animation, a countdown overlay and a floating copy of the local player's row. OnStart
 * instantiates the logo, collects the tagged label texts, shows a spinner and requests the
 * ranking. AfterLoad, FailLoad and the request's failure callback each hide that spinner. IsMe
 * attaches a visibility tracker to the player's row so that the overlay copy appears only while
 * the real row is out of view below. OnClickOnMe computes a target scroll position for that row,
 * and Update lerps the scroll rect toward it while the animation flag is set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using wordox.globals;
using wordox.model;
using wordox.model.dto;

public class Leagues_MainView : Leagues_ListView
{
    [Header("Main parameters")]
    [SerializeField]
    private Leagues_MainView_PlayerInstance _overlay_PlayerMe;
    [SerializeField]
    private GameObject _overlay_ScrollHeader;
    [SerializeField]
    private ScrollRect _scrollRect;
    [SerializeField]
    private Image _background;
    [SerializeField]
    private GameObject _animationPlace;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Text _animationTextOverlay;
    [SerializeField]
    private UGuiLocalize _animationTextOverlayLocalize;
    [SerializeField]
    private Animator _animationTextOverlayAnimator;

    private Animator _animLogo;
    private GameObject _logo;

    /// <summary>
    /// The local player's list row, set by IsMe and read by GetBounds.
    /// </summary>
    private Leagues_MainView_PlayerInstance _entry;

    private readonly List<Text> _txtAnim = new List<Text>();

    /// <summary>
    /// Blend factor from the start to the target scroll position. It is reset to 0 by OnClickOnMe
    /// and read each frame by Update while onAnimation is set.
    /// </summary>
    [Range(0, 1)]
    public float lerpValue;

    /// <summary>
    /// Stays true while the end-date countdown still has text. FixedUpdate clears it once the date
    /// string is empty.
    /// </summary>
    private bool _onUpdateTextOverlay = true;

    private bool onAnimation;
    private float _after;
    private float _before;
    private readonly Vector3[] m_Corners = new Vector3[4];
    private readonly Vector3[] m_CornersEntry = new Vector3[4];
    private readonly Vector3[] m_CornersOverlay = new Vector3[4];
    private Bounds m_ContentBounds;
    private Bounds m_ViewBounds;

    protected override void OnStart()
    {
        _onUpdateTextOverlay = true;

        // The logo must exist before loading, because AfterLoad ends by triggering its animator.
        _logo = Instantiate(Svc<SvcLeagues>.Instance.CurrentSkinLeague.animation);
        _logo.transform.SetParent(_animationPlace.transform, false);
        _animLogo = _logo.GetComponent<Animator>();

        _animationTextOverlay.color = Svc<SvcLeagues>.Instance.CurrentSkinLeague.txt_anim;

        // Every Text found under the "LeaguesTextAnim" tag later receives the league's short level
        // label in AfterLoad.
        GameObject[] texts = GameObject.FindGameObjectsWithTag("LeaguesTextAnim");
        foreach(GameObject textGO in texts)
        {
            Text t = textGO.GetComponent<Text>();
            if (t != null)
                _txtAnim.Add(t);
        }

        Svc<SvcSpinner>.Instance.showSpinner("Leagues_MainView", false, false);

        LoadLeague(Svc<SvcLeagues>.Instance.data.currentLeagueId);
    }

    protected override void OnAwake()
    {
    }

    protected void LoadLeague(long idLeague, UnityEngine.Events.UnityAction endLoad = null) 
    {
        Svc<SvcLeagueHistory>.Instance.GetLeagueRankingInfoNowOrLater(idLeague,
            new UnityEngine.Events.UnityAction<wordox.model.dto.LeagueClientRankingDto>(OnLeagueDataObtained),
            delegate {
                Svc<SvcSpinner>.Instance.hideSpinner("Leagues_MainView", false, true);
                setInitialized(false);
            });
    }
    
    /// <summary>
    /// The JSON argument is not read here. Both colors come from the current league skin.
    /// </summary>
    protected override void ObtainColors(string colorsJSON, out Color ListMe, out Color ListMeTexts)
    {
        ListMe = Svc<SvcLeagues>.Instance.CurrentSkinLeague.bck_me_info;
        ListMeTexts = Svc<SvcLeagues>.Instance.CurrentSkinLeague.txt_me_info;
    }

    protected override void BeforeLoad()
    {
        // Nothing ....
    }

    protected override void AfterLoad()
    {
        // Each tagged text gets the short label of the loaded league level.
        for (int i = _txtAnim.Count - 1; i >= 0; i--)
        {
            _txtAnim[i].text = Localization.Localize("Txt.League.Level.Short." + GetLevelLeague);
        }
        Svc<SvcSpinner>.Instance.hideSpinner("Leagues_MainView", false, true);
        setInitialized(true);
        StartLogoAnim();
    }

    protected override void FailLoad()
    {
        Svc<SvcSpinner>.Instance.hideSpinner("Leagues_MainView", false, true);
        setInitialized(false);
    }

    protected override void IsMe(Leagues_MainView_PlayerInstance entry, LeagueClientPlayerRankDto me, LeagueClientRewardDto reward, Color LeftDivider)
    {
        _entry = entry;
        // The tracker on the player's row drives the overlay: fully visible hides the copy, and
        // partly visible or invisible hands the position to OnPartialVisiblePlayerMe.
        ScrollRectInclusion inclusion = entry.gameObject.AddComponent<ScrollRectInclusion>();
        inclusion._scroller = _scrollRect;
        inclusion._onVisible.AddListener(OnVisiblePlayerMe);
        inclusion._onPartialVisible.AddListener(OnPartialVisiblePlayerMe);
        inclusion._onInvisible.AddListener(OnPartialVisiblePlayerMe);

        _overlay_PlayerMe.SetAsMe(Svc<SvcLeagues>.Instance.CurrentSkinLeague.txt_me_info,
            Svc<SvcLeagues>.Instance.CurrentSkinLeague.bck_me_info);

        // The overlay copy shows the same rank, identity and score as the real row, with a plain
        // white gradient and the zone color as its divider.
        _overlay_PlayerMe.Init(me.rank, me.publicId, me.name, me.picture, me.playerLevel,
            me.score, Color.white, Color.white, LeftDivider, true);

        if (me.rank == 1)
        {
            _overlay_PlayerMe.SetAsFirst();
        }
    }
    
    protected override bool GetShowLeftDivider
    {
        get { return true; }
    }

    private void StartLogoAnim()
    {
        // Start logo animation
        _animLogo.SetTrigger(Animator.StringToHash("StartAnim"));
    }

    // -- EVENTS
    public void OnBackPressed()
    {
        WordoxAppRoot.root.GoBack();
    }

    public void OnRewardPressed()
    {
        WordoxEvents.LeaguesRewards();
        WordoxAppRoot.root.switchToLevel("Leagues_Rewards", new ViewConstants.LoadOption[0]);
    }

    public void OnRulesPressed()
    {
        WordoxEvents.LeaguesRules();
        WordoxAppRoot.root.switchToLevel("Leagues_Rules", new ViewConstants.LoadOption[0]);
    }

    public void OnVisibleScrollHeader()
    {
        _overlay_ScrollHeader.SetActive(false);        
    }

    public void OnPartialVisibleScrollHeader(InvisiblePosition IP)
    {
        _overlay_ScrollHeader.SetActive(true);
    }

    public void OnVisiblePlayerMe()
    {
        _overlay_PlayerMe.gameObject.SetActive(false);        
    }

    public void OnPartialVisiblePlayerMe(InvisiblePosition IP)
    {
        // The pinned copy is shown only when the real row is out of view below, and hidden when it
        // is out of view above.
        if (IP == InvisiblePosition.DOWN)
            _overlay_PlayerMe.gameObject.SetActive(true);
        else
            _overlay_PlayerMe.gameObject.SetActive(false);        
    }

    /// <summary>
    /// Scrubs both animations by scroll position. The logo's layer 1 gets the inverse of the value
    /// and the overlay text's layer 0 gets the value, so 0.25 puts the logo at 0.75 and the text at
    /// 0.25. The logo's "scroll" flag is true for any value below 1.
    /// </summary>
    public void OnVoidScroll(float value)
    {
        float v = 1 - value;
        _animLogo.SetBool(Animator.StringToHash("scroll"), v > 0);
        AnimatorStateInfo a = _animLogo.GetCurrentAnimatorStateInfo(1);
        _animLogo.Play(a.fullPathHash, 1, v);
        _animationTextOverlayAnimator.Play(_animationTextOverlayAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, value);
    }
    
    public void OnClickOnMe()
    {
        // Needs _entry from IsMe, because GetBounds measures the content relative to that row.
        UpdateBounds();

        if (m_ContentBounds.size.y <= m_ViewBounds.size.y)
        {
            // When the content fits within the view there is nothing to scroll, so the target is
            // just the top or the bottom.
            _after = m_ViewBounds.min.y > m_ContentBounds.min.y ? 1 : 0;
        }
        else
        {
            // Normalized position that puts the player's row where the overlay sits. For example,
            // content 2000 high, a view 800 high and an offset of 600 give 600 / 1200 = 0.5.
            _after = (m_ViewBounds.min.y - m_ContentBounds.min.y) / (m_ContentBounds.size.y - m_ViewBounds.size.y);
        }
        _before = _scrollRect.verticalNormalizedPosition;
        // The animator speed is clamped between 1 and 5, and it rises with content height and with
        // shorter scroll distances.
        animator.speed = Mathf.Clamp(1500 / Mathf.Abs(_before - _after) * m_ContentBounds.size.y, 1, 5);
        lerpValue = 0;
        onAnimation = true;
        animator.SetTrigger("ScrollToMe");
    }

    private void UpdateBounds()
    {
        m_ViewBounds = new Bounds(((RectTransform)_scrollRect.transform).rect.center, ((RectTransform)_scrollRect.transform).rect.size);
        m_ContentBounds = GetBounds();

        if (((RectTransform)_scrollRect.content.transform) == null)
            return;

        Vector3 contentSize = m_ContentBounds.size;
        Vector3 contentPos = m_ContentBounds.center;
        // Content smaller than the view is grown to the view's size and shifted by its pivot. With
        // a view 800 high, content 600 high and pivot.y 1, the excess is 200, the center moves
        // down by 100 and the height becomes 800.
        Vector3 excess = m_ViewBounds.size - contentSize;
        if (excess.x > 0)
        {
            contentPos.x -= excess.x * (((RectTransform)_scrollRect.content.transform).pivot.x - 0.5f);
            contentSize.x = m_ViewBounds.size.x;
        }
        if (excess.y > 0)
        {
            contentPos.y -= excess.y * (((RectTransform)_scrollRect.content.transform).pivot.y - 0.5f);
            contentSize.y = m_ViewBounds.size.y;
        }

        m_ContentBounds.size = contentSize;
        m_ContentBounds.center = contentPos;
    }

    private Bounds GetBounds()
    {
        if (((RectTransform)_scrollRect.content.transform) == null)
            return new Bounds();

        Vector3 vectorMax = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vectorMin = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        Matrix4x4 matrix = ((RectTransform)_scrollRect.transform).worldToLocalMatrix;

        ((RectTransform)_scrollRect.content.transform).GetWorldCorners(m_Corners);
        ((RectTransform)_entry.transform).GetWorldCorners(m_CornersEntry);
        ((RectTransform)_overlay_PlayerMe.transform).GetWorldCorners(m_CornersOverlay);
        // The content corners are shifted by the vertical gap between the player's row and the
        // overlay, so the bounds show where the content would be with that row under the overlay.
        float diff = -(m_CornersEntry[0].y - m_CornersOverlay[0].y);
        for (int i = 0; i < 4; ++i)
        {
            m_Corners[i].y += diff;
        }
        for (int j = 0; j < 4; ++j)
        {
            // The corners go into the scroll rect's local space. The first accumulator gathers the
            // smallest coordinates and the second the largest, and the box below spans both.
            Vector3 v = matrix.MultiplyPoint3x4(m_Corners[j]);
            vectorMax = Vector3.Min(v, vectorMax);
            vectorMin = Vector3.Max(v, vectorMin);
        }

        Bounds bounds = new Bounds(vectorMax, Vector3.zero);
        bounds.Encapsulate(vectorMin);

        return bounds;
    }

    public void OnEndAnimation()
    {
        onAnimation = false;
    }

    private void Update()
    {
        if (onAnimation)
        {
            // The scroll position follows lerpValue each frame until OnEndAnimation clears
            // onAnimation.
            _scrollRect.verticalNormalizedPosition = Mathf.Lerp(_before, _after, lerpValue);
        }
    }

    protected override void FixedUpdate()
    {
        if (_onUpdateTextOverlay)
        {
            // The localized countdown is refreshed every fixed step. The first empty date string
            // hides the overlay and stops further refreshes.
            string date = Svc<SvcLeagues>.Instance.EndDateLeagueStr;
            if (string.IsNullOrEmpty(date))
            {
                _onUpdateTextOverlay = false;
                _animationTextOverlay.gameObject.SetActive(false);
            }
            else
            {
                _animationTextOverlayLocalize.Localize(date);
            }
        }
    }
}

/*
 * One column of a games-played graph against one opponent. The controller supplies the score, the
 * player data and a pixels-per-game scale. Calculate then turns the defeat share into heights for
 * a back/front pair of images, split between a picture-sized top part and a bottom part below it.
 * Toggle selection is forwarded to the owning StatGraphController unless the bar is fake, and the
 * picture loads from a URL, or locally for fake bars.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class StatBarBehaviour : ItemInScrollableList {

    [Header("Value")] public bool isFake;
    public int victory = 0;
    public int defeat = 0;
    public int index = 0;

    [Header("Picture")] public RawImageLoader picture = null;
    public RectTransform pictureTransform = null;
    public int pictureMargin = 0;

	[SerializeField] public ApplyLevelImage level;
	[SerializeField] public ApplyMedalImage medal;

	string _pictureUrl;
	string _name;
	string _friendCode;

	/// <summary>
	/// AddBar and AddScore refuse a zero total, which keeps Calculate's division defined for the
	/// bars they create.
	/// </summary>
	public int nbParty { get { return victory + defeat; } }
	public string playerName { get { return _name; } }
	public string friendCode { get { return _friendCode; } }

    /// <summary>
    /// Share of defeats in 0..1, set by Calculate and read both by SetBarHeight and by the
    /// controller's percentage texts.
    /// </summary>
    [Range(0, 1), Header("Size")] public float percent = 0;

    /// <summary>
    /// Bar height in pixels: nbParty times the scale given by the controller.
    /// </summary>
    public float value = 0;
    public float minBackHeight = 0;
    public float minFrontHeight = 0;


    [Header("topBar")]
    public Image top1;
    public Image bottom1;

    [Header("BottomBar")]
    public Image top2;
    public Image bottom2;

    StatGraphController _container;
	public StatGraphController statGraphController { set { _container = value; } }

    [Header("Toggle")]
    public Toggle toggle;
    public Animator toggleAnimator;
	public ToggleGroup toggleGroup { set { toggle.group = value; } }

    public void SetScore(
        int victory
        , int defeat
    ) {
        this.victory = victory;
        this.defeat = defeat;
    }

	public void SetPlayerData(string name, string friendCode, string pictureUrl, int oLevel = 1, bool fake = false){
		_name = name;
		_friendCode = friendCode;
		_pictureUrl = pictureUrl ;
		level.Init(oLevel);
        medal.medalType = Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(friendCode);
        isFake = fake;
    }

	public void SetLinearScaleFromMinValue(float scale, int minValue) {
        // Subtracting the smallest total makes the shortest bar start at the graph floor.
        value = (nbParty - minValue) * scale;
    }

    public void SetLinearScale(float scale) {
        value = nbParty * scale;
    }

    protected void SetBarHeight(
        float totalHeight
        , float frontPercent
        , Image topBack, Image bottomBack, Image topFront, Image bottomFront
    ) {
        RectTransform topBackRect = topBack.GetComponent<RectTransform>();
        RectTransform botBackRect = bottomBack.GetComponent<RectTransform>();
        RectTransform topFrontRect = topFront.GetComponent<RectTransform>();
        RectTransform botFrontRect = bottomFront.GetComponent<RectTransform>();


        Image front = bottomBack;

        topFront.enabled = true;
        bottomFront.enabled = true;
        topBack.enabled = true;
        front.enabled = true;

        // Even a tiny total keeps at least minBackHeight, so the picture area stays visible.
        totalHeight = Mathf.Max(minBackHeight, totalHeight);

        // Defeat segment: at least minFrontHeight when there is any defeat, and shrunk if the
        // victory remainder would be thinner than minFrontHeight. With total 100, percent 0.95 and
        // a minimum of 10, the segment of 95 becomes 90.
        float bottomBarHeight = Mathf.Max(percent > 0 ? minFrontHeight : 0, totalHeight * percent);
        if (percent < 1 && (totalHeight - bottomBarHeight) < minFrontHeight) {
            bottomBarHeight = totalHeight - minFrontHeight;
        }

        // The top part is as tall as the picture slot, and anything beyond that goes to the bottom
        // part below it.
        float pictureHeight = topBackRect.rect.height;
        float upPartOfTotalHeight = Mathf.Min(totalHeight, pictureHeight);
        float downPartOfTotalHeight = totalHeight - upPartOfTotalHeight;

        float victoryHeight = topFrontRect.rect.height;

        topBack.enabled = upPartOfTotalHeight > 0;
        bottomBack.enabled = downPartOfTotalHeight > 0;

        //bg & picture
        Vector3 pos = topBack.transform.localPosition;
        // The top images sit directly above the bottom part, with the picture a further
        // pictureMargin higher.
        pos.y = downPartOfTotalHeight;
        topBack.transform.localPosition = pos;
        topFront.transform.localPosition = pos;

        //Picture
        pos.y += pictureMargin;
        pictureTransform.localPosition = pos;

        // Defeats overflow into the top part: the bottom part is all front colour and the excess
        // fills topFront from below. With total 100 and picture 80 the bottom part is 20; a defeat
        // height of 50 leaves 30 of excess, so with topFront 80 tall its fill is 0.375 and
        // topBack's is 0.625.
        if (bottomBarHeight > downPartOfTotalHeight) {
            //Bottom in top but covers both top
            Vector2 s = botBackRect.sizeDelta;
            s.y = downPartOfTotalHeight;
            botBackRect.sizeDelta = s;
            bottomBack.enabled = false;
            botFrontRect.sizeDelta = botBackRect.sizeDelta;

            float bottomError = bottomBarHeight - downPartOfTotalHeight;

            float victoryDifference = Mathf.Min(bottomError, victoryHeight);
            
            topFront.fillAmount = Mathf.Clamp01(victoryDifference / victoryHeight);
            topBack.fillAmount = 1f - topFront.fillAmount;
        } else {
            //Two bar & bottom in bottom
            Vector2 s = botBackRect.sizeDelta;
            // The back (victory) block sits on the defeat block inside the bottom part: total 200,
            // picture 80 and defeat 50 give a bottom part of 120, with back 70 at y 50 and front
            // 50.
            s.y = downPartOfTotalHeight - bottomBarHeight;
            botBackRect.sizeDelta = s;

            Vector3 p = botBackRect.localPosition;
            p.y = bottomBarHeight;
            botBackRect.localPosition = p;

            topFront.enabled = false;
            s = botFrontRect.sizeDelta;
            s.y = bottomBarHeight;
            botFrontRect.sizeDelta = s;
        }
    }

    protected void Calculate() {
        percent = (float)defeat / (float)(victory + defeat);
        SetBarHeight(value, percent, top1, bottom1, top2, bottom2);
    }

    public override void ApplyImmediateData() {
        Calculate();
    }

    public override void ApplyDelayedData() {
		// Nothing is loaded for a null or empty URL.
		if (!String.IsNullOrEmpty(_pictureUrl)) {
            if (!isFake) {
                picture.LoadFromUrl(_pictureUrl);
            }
            else {
                picture.LoadLocal(_pictureUrl);
            }
        }
    }

    public void OnSelectChange(bool selected) {
        // Fake bars neither animate nor notify the controller.
        if (isFake)
            return;

        toggleAnimator.SetBool("IsOn", selected);

        if (selected) {
            _container.OnSelect(this);
        }
        else {
            _container.OnDeselect(this);
        }
    }

    public void OnDisable() {
        // Clears the toggle whenever the bar is disabled or leaves view, so a hidden bar does not
        // stay checked.
        toggle.isOn = false;
    }

    public override void OnInvisible() {
        toggle.isOn = false;
        base.OnInvisible();
    }
}

/*
 * Shows a player's level progress with one of three animator states: beginner, max level, or a
 * slider between the current and next level. For the slider case, Init fills the level images and
 * localized labels, sets the slider range, snaps the target value to a graduation step and builds
 * tick marks. While onAnimation is set, Update moves the slider from its minimum toward that
 * target by lerpValue and keeps the shadow handle on the real handle, and OnEndAnimation freezes
 * it. Disabling resets the slider, and destruction removes the created ticks.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class EloController : MonoBehaviour {

	[SerializeField] private Slider levelObject;
	[SerializeField] private Animator animator;
	[SerializeField] private Transform _graduation;
	[SerializeField] private GameObject _littleGrade;
	[SerializeField] private GameObject _tallGrade;
	[SerializeField] private GameObject _strongGrade;
	[SerializeField] private UGuiLocalize _minText;
	[SerializeField] private UGuiLocalize _maxText;
    [SerializeField] private RectTransform _handle;
    [SerializeField] private RectTransform _shadowHandle;
	/// <summary>
	/// Read every frame during the animation as the interpolation factor from the slider minimum to
	/// _visualValue; this class itself only resets it to 0.
	/// </summary>
	[Range(0, 1)] public float lerpValue;
	[SerializeField, Header ("Elo Image")] public CircleRawImage playerImage;

	[Header("Elo Image")]
	[SerializeField] private ApplyLevelImage _levelMax;
	[SerializeField] private ApplyLevelImage _levelMinSlider; //for level circle
	[SerializeField] private ApplyLevelImage _levelMaxSlider; //for level circle
	[SerializeField] private ApplyLevelImage _cartoucheMaxSlider; // cartouche another level for becoming max
	[SerializeField] private ApplyLevelImage _cartoucheMinSlider;
	[SerializeField] private int _nbrIncrements = 10;

	List<GameObject> _graduates;
	
	/// <summary>
	/// Target slider value, measured from scoreMinRange and rounded down to a whole multiple of one
	/// graduation step.
	/// </summary>
	private int _visualValue;
	private bool onAnimation = false;	

	void Update(){
		if(onAnimation){	
			var actualValue = Mathf.Lerp(levelObject.minValue, _visualValue, lerpValue);
			levelObject.value = actualValue;
			// The shadow copies anchors rather than position, so it follows the handle as the
			// slider value moves it.
			_shadowHandle.anchorMin = _handle.anchorMin;
			_shadowHandle.anchorMax = _handle.anchorMax;
		}
	}

	public void MoreInfos () {
		WordoxEvents.MyProfileLevelHint ();
		// The popup's close callback closes that same popup.
		Svc<SvcPopup>.Instance.ShowEloPopup (() => 
		{
			Svc<SvcPopup> .Instance.CloseEloPopup();
		});
	}

	private void OnDisable(){
		lerpValue = 0;
		levelObject.value = 0;
		_shadowHandle.anchorMin = _handle.anchorMin;
		_shadowHandle.anchorMax = _handle.anchorMax;
	}

	public void Init(wordox.model.dto.UserStatsResponseDto player){
		lerpValue = 0;
		levelObject.value = 0;
		_shadowHandle.anchorMin = _handle.anchorMin;
		_shadowHandle.anchorMax = _handle.anchorMax;
		if(player.level == 1){
			animator.SetTrigger("Beginner");
		}
		else if(player.level >= Svc<SvcConfigManager>.Instance.MaxLevel) {
			// Max level
			_levelMax.Init(player.level);

			animator.SetTrigger("MaxLevel");
		}

		else{
			_levelMinSlider.Init(player.level);
			_levelMaxSlider.Init(player.level + 1);
			_cartoucheMinSlider.Init(player.level);
			_cartoucheMaxSlider.Init(player.level + 1);
			_minText.key = "Txt.Profile.Level.Capital." + player.level;
			_maxText.key = "Txt.Profile.Level.Capital." + (player.level + 1);
			_minText.Localize();
			_maxText.Localize();
			
			_graduates = new List<GameObject>();
			levelObject.minValue = 0;
			// The slider spans only the current level's score band, so every value is an offset
			// from scoreMinRange.
			levelObject.maxValue = player.scoreMaxRange - player.scoreMinRange;

			// Score points per graduation, growing with level: level 3 with 10 increments gives
			// 30.
			int incrDefault = player.level * _nbrIncrements;
			_visualValue = player.score - player.scoreMinRange;
			// Integer division floors to a whole step: an offset of 75 with step 30 becomes 60, so
			// the slider stops on a tick.
			_visualValue = (_visualValue / incrDefault) * incrDefault;
			
			// The step size is passed as the tick count, so in the example ticks sit at i/30 of
			// the width for i = 1..29.
			PopulateGraduation(_nbrIncrements, incrDefault);
			
			onAnimation = true;

			animator.SetTrigger("Elo");
		}
	}

	void Start(){}

	public void OnEndAnimation(){
		onAnimation = false;
	}

	public void OnDestroy(){
		if(_graduates != null && _graduates.Count > 0){
			foreach (var item in _graduates) {
				Destroy(item.gameObject);
			}
			_graduates.Clear();
		}
	}

	/// <summary>
	/// Creates nbrGrad - 1 ticks at evenly spaced normalized x anchors; multiples of step get the
	/// strong tick, multiples of step/2 the tall one, the rest the little one. With step 10 and 30
	/// graduations, i = 10 and 20 are strong and i = 5, 15 and 25 are tall.
	/// </summary>
	public void PopulateGraduation(int step, int nbrGrad){
		float normPos = 0;
		for (int i = 1; i < nbrGrad; i++){
			
			normPos = ((1/(float)nbrGrad) * i);

			GameObject grad;

			if(i % step == 0){
				grad = Instantiate(_strongGrade);
			}
			else if(i % (step/2) == 0){
				grad = Instantiate(_tallGrade);
			}
			else{
				grad = Instantiate(_littleGrade);
			}
			
			// Passing false keeps the prefab's local layout under the graduation container.
			grad.transform.SetParent(_graduation, false);

			RectTransform mRectGrad = grad.GetComponent<RectTransform>();
			// Setting both anchors to the same x pins the tick at that fraction of the width while
			// keeping its vertical anchor.
			mRectGrad.anchorMin = new Vector2(normPos, mRectGrad.anchorMax.y);
			mRectGrad.anchorMax = new Vector2(normPos, mRectGrad.anchorMax.y);
			
			_graduates.Add(grad);
		}
	}
}

/*
 * Shows one favourite opponent as a scrollable-list row, with both scores and a slider that
 * animates toward the player's share of the combined score. SetWithDto fills the name, avatar and
 * scores. SetScore writes the new share into the last key of the animation curve, and Update
 * evaluates that curve against the start time set by SetAnmTimeBeginOffset. Until an offset is set
 * the start time stays zero and the slider is held at zero.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CtrlerFavOpponentListEntry : ItemInScrollableList
{

	#region serialize
	[Header("Left section concern")]
	[SerializeField] protected RawImageLoader _rawimgloader;
	[SerializeField] protected Image          _imgAvatarMask;

	[Header("Middle section concern")]
	[SerializeField] protected Text   _textOpponent;
	[SerializeField] protected Text   _textScoreOpponent;
	[SerializeField] protected Text   _textScoreMine;
	[SerializeField] protected Slider _slideMinePercFromRight;
	
	[Header("all or no section concern")]
	[SerializeField] protected Button            _btnAction;
	#endregion

	#region behavior attributes
	/// <summary>
	/// Zero means no animation is scheduled; SetAnmTimeBeginOffset sets it relative to the current
	/// Time.time.
	/// </summary>
	protected float _timeBegin;
	protected wordox.model.dto.FriendsStatsListItemDto _dto;
	#endregion

	public event Action<CtrlerPlayerEntryList> OnResignGameSuccessEvent = (CtrlerPlayerEntryList entry) => { };

	public wordox.model.dto.FriendsStatsListItemDto Dto { get { return _dto; } }


	public override void Awake() {
		base.Awake();
		
		_timeBegin = 0;
	}
	
	protected override void Update ()
	{
		base.Update();

		UpdateAnm();
	}

	[SerializeField] protected AnimationCurve     _curveAnm;
	protected void UpdateAnm() {
		// Once a start time is set, the curve is read at the seconds elapsed since it; before that
		// moment the elapsed time is negative, and the curve's value at that negative time is
		// used.
		_slideMinePercFromRight.normalizedValue = (_timeBegin == 0) ? _timeBegin : _curveAnm.Evaluate( Time.time - _timeBegin );
	}

	public void SetBtnAction(Action cb) {
		// Each call adds another listener, so after repeated calls one click runs every callback
		// given so far.
		_btnAction.onClick.AddListener( () => { cb.Invoke(); } );
	}

	public void SetScore(int scoreMine, int scoreOther) {
		// On a tie the opponent's score is the one shown in bold.
		if(scoreOther >= scoreMine) {
			_textScoreOpponent.text = "<b>" + scoreOther + "</b>";
			_textScoreMine.    text = scoreMine.ToString();
		}
		else {
			_textScoreOpponent.text = scoreOther.ToString();
			_textScoreMine.    text = "<b>" + scoreMine + "</b>";
		}
		
		
		
		// Example: 30 mine and 10 other gives 30/40 = 0.75; if both are zero, the float division
		// 0/0 gives NaN.
		_slideMinePercFromRight.value = ((float)scoreMine / (float)(scoreMine + scoreOther));
		Keyframe[] keyframes = _curveAnm.keys;
		// The last key sets where the animation ends, and smoothing the second-to-last key with
		// weight 0 reshapes the approach to it; the curve needs at least two keys.
		keyframes[ keyframes.Length-1 ].value = _slideMinePercFromRight.value;
		_curveAnm.keys = keyframes;
		_curveAnm.SmoothTangents(keyframes.Length-2, 0);
	}

	public void SetName(string str) {
		_textOpponent.text = str;
	}

	public string GetName() {
		return _textOpponent.text;
	}

	public void LoadAvatarFromUrl(string url) {
		_rawimgloader.SetDisplayMode( RawImageLoader.EDisplayMode.LOADED_PICTURE );
		_rawimgloader.LoadFromUrl(url);
	}

	public void SetAnmTimeBeginOffset(float offset)
	{
		_timeBegin = Time.time + offset;
	}



	#region pipe
	public void SetWithDto(wordox.model.dto.FriendsStatsListItemDto dto) {
		_dto = dto;
		
		_btnAction.gameObject.SetActive(true);
		
		SetName(       dto.opponentName );
		LoadAvatarFromUrl( dto.opponentPictureUrl );
		SetScore(           dto.playerScore, dto.opponentScore );
	}
	

	public override void ApplyImmediateData ()
	{
	}

	public override void ApplyDelayedData ()
	{
	}
	#endregion
}

/*
 * One row in an opponents list. It stores an opponent's id, name, picture URL and level from one
 * of three sources, and toggles that opponent as a favourite through SvcPlayerFriendsStats.
 * Favourite state has two layers: _isFavorite, set by UpdateFavoriteStatus with no visuals, and an
 * Animator bool that only UpdateFavoriteDisplay changes. A toggle confirmed by the service raises
 * FavoriteStatusChanged, so the owning view can mirror it in other rows.
 */
using UnityEngine;
using System;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.utils;
using wordox.game.util;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpponentEntry : ItemInScrollableList
{
#pragma warning disable 649
	[SerializeField]
	private Animator _favoriteCheckAnimator;
	[SerializeField]
	private Text _lbl_Name;
	[SerializeField]
	private EventTrigger _favoriteButton;
    [SerializeField]
    private PlayerImageController _playerImageController;    
#pragma warning restore 649

	private string _publicId;
	public string PublicId{
		get{ return _publicId; }
	}

	private string _name;
	private string _pictureUrl;
	private int _publicLevel;	
	/// <summary>
	/// Starts as an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public event Action<string, bool> FavoriteStatusChanged = delegate{};

	/// <summary>
	/// Animator parameter hashes are computed once and shared by every row.
	/// </summary>
	private static int BOOL_FAVORITE = Animator.StringToHash("IsChecked");
	private static int TRIGGER_IMMEDIATE = Animator.StringToHash("ImmediateTransition");

	/// <summary>
	/// Leaves _isFavorite untouched, so a row built from history is not a favourite unless the
	/// caller marks it.
	/// </summary>
	public void Init(OpponentDto data)
	{
		_publicId = data.publicId;
		_name = data.name;
		_publicLevel = data.level;
		_pictureUrl = data.picture;

        _playerImageController.SetLevelAndMedal(_publicLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(data.publicId));       
	}

	public void Init(FriendsStatsListItemDto data)
	{
		_publicId = data.publicId;
		_name = data.opponentName;
		_pictureUrl = data.opponentPictureUrl;
		// Rows built from the friends-stats list are favourites by construction.
		UpdateFavoriteStatus(true);
        _publicLevel = data.opponentLevel;
        _playerImageController.SetLevelAndMedal(_publicLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(data.publicId));       
	}

	public void Init(OpponentEntry entry)
	{
		_publicId = entry._publicId;
		_name = entry._name;
		_pictureUrl = entry._pictureUrl;
		// Copies only the source row's flag; the checkmark is drawn later from it.
		UpdateFavoriteStatus(entry.IsFavorite);
        _publicLevel = entry._publicLevel;
        _playerImageController.SetLevelAndMedal(_publicLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(entry._publicId));       
	}

    public override void ApplyImmediateData()
    {
        _lbl_Name.text = _name;
    }

    public override void ApplyDelayedData()
    {                
		// A null or empty URL skips the download and leaves the image as it is.
		if (!string.IsNullOrEmpty (_pictureUrl))
		{
            _playerImageController.LoadImageFromURL(_pictureUrl);
		}
    }

	public override void OnVisible ()
	{
		base.OnVisible ();
		// Syncs the checkmark to the stored flag with the immediate trigger, so flag changes made
		// while the row was hidden show once it is visible.
		UpdateFavoriteDisplay (_isFavorite, true);
	}

	bool _isFavorite;
	public bool IsFavorite{get{ return _isFavorite; }}

	public void SetFavorite(bool favorite)
	{
		// Blocks further presses until the service answers; OnSetAsFavorite, OnUnsetAsFavorite and
		// onRequestError each enable the button again.
		_favoriteButton.enabled = false;
		if (favorite != _isFavorite)
		{
			if (favorite)
				Svc<SvcPlayerFriendsStats>.Instance.AddFriend(_publicId, OnSetAsFavorite, onRequestError);
			else
				Svc<SvcPlayerFriendsStats>.Instance.RemoveFriend(_publicId, OnUnsetAsFavorite, onRequestError);
		}
	}

	private void OnSetAsFavorite()
	{
		WordoxEvents.OpponentsAddFavorite();
		// The flag changes only after the service confirms, and the non-immediate transition is
		// used here.
		_isFavorite = true;
		UpdateFavoriteDisplay (_isFavorite, false);
		FavoriteStatusChanged (_publicId, _isFavorite);
		_favoriteButton.enabled = true;
	}

	private void OnUnsetAsFavorite()
	{
		WordoxEvents.OpponentsRemoveFavorite();
		_isFavorite = false;
		UpdateFavoriteDisplay (_isFavorite, false);
		FavoriteStatusChanged (_publicId, _isFavorite);
		_favoriteButton.enabled = true;
	}

    private void onRequestError()
    {
        _favoriteButton.enabled = true;
    }

	public void UpdateFavoriteStatus(bool favorite)
	{
		_isFavorite = favorite;
	}

	public void UpdateFavoriteDisplay(bool favorite, bool immediateTransition)
	{
		// Comparing with the animator's current bool means the trigger and bool are set only on a
		// real change.
		if (favorite != _favoriteCheckAnimator.GetBool(BOOL_FAVORITE))
		{
			if (immediateTransition)
				_favoriteCheckAnimator.SetTrigger(TRIGGER_IMMEDIATE);
			_favoriteCheckAnimator.SetBool(BOOL_FAVORITE, favorite);
		}
	}

	public void OnFavoritePressed(){
		// Requests the opposite of the stored flag; the display flips only after the service
		// replies.
		SetFavorite (!_isFavorite);
	}

	public void OnPicturePressed(){
		WordoxEvents.OpponentsProfile();
		Svc<SvcProfile>.Instance.ShowProfile(_publicId, _name, true);
	}
}

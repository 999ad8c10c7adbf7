/*
 * A two-tab opponents screen: favourites from SvcPlayerFriendsStats and recent opponents from
 * SvcLastOpponents sit side by side in one horizontal ScrollRect. Each tab has its own vertical
 * list of OpponentEntry rows. OnStart sends both requests in parallel behind a spinner; whichever
 * response lands second marks the view initialized, opens the favourites tab and hides the
 * spinner. Rows for the same opponent in both lists are kept in step through
 * FavoriteStatusChanged, and favouriting a recent opponent copies its row into favourites.
 * Switching tabs eases the horizontal position toward 0 or 1 each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.utils;
using wordox.game.util;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpponentsView : WordoxViewManager
{
#pragma warning disable 649
	[SerializeField]
	private GameObject _OpponentPrefab;

	[SerializeField]
	private ScrollRect _generalScrollRect;
	[SerializeField]
	private ScrollRect _favoriteScroller;
	[SerializeField]
	private ScrollRect _lastScroller;

	[SerializeField]
	private GameObject _emptyFavorite;
	[SerializeField]
	private GameObject _emptyLast;

    [SerializeField] 
    private Text _lbl_Favorite;
    [SerializeField]
    private Text _lbl_Last;
    [SerializeField]
    private Image _img_Favorite;
    [SerializeField]
    private Image _img_Last;
#pragma warning restore 649

	/// <summary>
	/// Added to a list's content sizeDelta.y for each row, so 4 rows grow the content by 600.
	/// </summary>
	private int OpponentEntryHeight = 150;

	/// <summary>
	/// Join flags for the two parallel requests: each response handler checks the other's flag, so
	/// the shared finish step runs once, when the second response arrives.
	/// </summary>
	bool _favoriteOpponentsReceived = false;
	bool _lastOpponentsReceived = false;

	private bool _isOnFavoriteTab;
	private Dictionary<string, OpponentEntry> _lastOpponentsList;
	private Dictionary<string, OpponentEntry> _favoriteOpponentsList;

	/// <summary>
	/// Target horizontal normalized position: 0 shows favourites, 1 shows recent opponents.
	/// </summary>
	private float _autoscrollTarget;
	private bool _autoscrollActive;
	private float _autoscrollSpeed;

	private Color _activeTabColor = new Color(0.2f, 0.23f, 0.24f);
	private Color _inactiveTabColor = new Color(0.57f, 0.56f, 0.56f);
	/// <summary>
	/// Autoscroll stops and snaps when it is closer than this to the target; the speed factor turns
	/// the remaining distance into speed per second.
	/// </summary>
	private float _autoscrollSeuil = 0.001f;
	private float _autoscrollSpeedFactor = 10f;

	protected override void OnStart ()
	{
		Svc<SvcSpinner>.Instance.showSpinner("Opponents", false, false);

		// Reset before sending, so the finish step waits for two fresh responses.
		_favoriteOpponentsReceived = _lastOpponentsReceived = false;
		Request_LoadFavoriteOpponents ();
		Request_LoadLastOpponents ();
	}

	protected override void OnAwake ()
	{
		
	}

	void Request_LoadFavoriteOpponents(){
		Svc<SvcPlayerFriendsStats>.Instance.GetDataNowOrLater(
			(FriendsStatsListResponseDto data) => {
                // Unity's overloaded == is true for a destroyed component, so a response that
                // arrives after the view is gone is dropped.
                if( this == null){
                    return;
                }
				OnFavoriteOpponentsReceived(data);
			},
			() => {
                if( this == null){
                    return;
                }
				// A failed load of either list reports the view as not initialized.
				setInitialized(false);
			},
			false
			);
	}

	void Request_LoadLastOpponents(){
		Svc<SvcLastOpponents>.Instance.GetDataNowOrLater(
			(OpponentsHistoryResponseDto data) => {
                if( this == null){
                    return;
                }
				OnLastOpponentsReceived(data);
			}, 
			() => {
                if( this == null){
                    return;
                }
				setInitialized(false);
			},
			true
			);
	}

	void OnFavoriteOpponentsReceived (FriendsStatsListResponseDto response)
	{
		// Caches the response on the service before building rows.
		Svc<SvcPlayerFriendsStats>.Instance.data = response;
		FillFavoriteOpponentsList (response);
		_favoriteOpponentsReceived = true;

		// Only the second arrival finishes setup; for example, if favourites answer first, this
		// branch is skipped and OnLastOpponentsReceived runs it later.
		if (_lastOpponentsReceived) {
			setInitialized (true);
			GoToFavoriteOpponents ();
			Svc<SvcSpinner>.Instance.hideSpinner ("Opponents", false, true);
		}
	}

	void OnLastOpponentsReceived (OpponentsHistoryResponseDto response)
	{
		FillLastOpponentsList (response);
		_lastOpponentsReceived = true;

		if (_favoriteOpponentsReceived) {
			setInitialized (true);
			GoToFavoriteOpponents ();
			Svc<SvcSpinner>.Instance.hideSpinner ("Opponents", false, true);
		}
	}

	void FillFavoriteOpponentsList (FriendsStatsListResponseDto dto)
	{   
		_favoriteOpponentsList = new Dictionary<string, OpponentEntry>();
		// Rows are parented in response order; Dictionary.Add throws if two items share a
		// publicId.
		for (int i = 0; i < dto.items.Count; i++)
		{
			GameObject entry = Instantiate (_OpponentPrefab) as GameObject;
			OpponentEntry ctrl = entry.GetComponent<OpponentEntry>();
			ctrl.Init (dto.items[i]);
			ctrl.FavoriteStatusChanged += OnOpponentFavoriteStatusChanged;

			ctrl.transform.SetParent(_favoriteScroller.content.transform, false);
			_favoriteScroller.content.sizeDelta += new Vector2(0f, OpponentEntryHeight);
			ctrl.gameObject.SetActive(true);
			_favoriteOpponentsList.Add (ctrl.PublicId, ctrl);
			// Only the flag is set here; the checkmark follows when RefreshCurrentTab or OnVisible
			// runs.
			if (_lastOpponentsList != null && _lastOpponentsList.ContainsKey (ctrl.PublicId))
			{
				_lastOpponentsList [ctrl.PublicId].UpdateFavoriteStatus (true);
			}
		}
		if (_favoriteOpponentsList.Count == 0)
		{
			_emptyFavorite.SetActive (true);
		}
	}

	void FillLastOpponentsList (OpponentsHistoryResponseDto dto)
	{
		_lastOpponentsList = new Dictionary<string, OpponentEntry>();
		for (int i = 0; i < dto.opponents.Count; i++)
		{
			// Entries without a publicId are skipped, because the id is the dictionary key and the
			// link to favourites.
			if (!String.IsNullOrEmpty (dto.opponents[i].publicId))
			{
				GameObject entry = Instantiate (_OpponentPrefab) as GameObject;
				OpponentEntry ctrl = entry.GetComponent<OpponentEntry>();
				ctrl.Init (dto.opponents[i]);

				ctrl.FavoriteStatusChanged += OnOpponentFavoriteStatusChanged;
				// Marks the row here if favourites arrived first; otherwise FillFavoriteOpponentsList
				// marks it when they arrive.
				if (_favoriteOpponentsList != null && _favoriteOpponentsList.ContainsKey (ctrl.PublicId))
				{
					ctrl.UpdateFavoriteStatus (true);
				}

				ctrl.transform.SetParent(_lastScroller.content.transform, false);
				_lastScroller.content.sizeDelta += new Vector2(0f, OpponentEntryHeight);
				ctrl.gameObject.SetActive(true);
				_lastOpponentsList.Add (ctrl.PublicId, ctrl);
			}
		}
		if (_lastOpponentsList.Count == 0)
		{
			_emptyLast.SetActive (true);
		}
	}

	public void OnOpponentFavoriteStatusChanged(string opponentId, bool isFavorite)
	{
		// Both lists are keyed by publicId, so the same opponent's row in each list gets the new
		// flag, with no visuals until RefreshCurrentTab or OnVisible.
		if (_lastOpponentsList != null && _lastOpponentsList.ContainsKey (opponentId))
		{
			_lastOpponentsList [opponentId].UpdateFavoriteStatus (isFavorite);
		}

		if (_favoriteOpponentsList != null)
		{
			// Unfavouriting leaves an existing favourites row in place with its flag cleared; only
			// a new favourite adds a row.
			if (_favoriteOpponentsList.ContainsKey (opponentId))
			{
				_favoriteOpponentsList [opponentId].UpdateFavoriteStatus (isFavorite);
			}
			else if (isFavorite)
			{
				GameObject entry = Instantiate (_OpponentPrefab) as GameObject;
				OpponentEntry ctrl = entry.GetComponent<OpponentEntry>();
				// The new row copies the recent-opponents row with this id, including the flag set
				// on it just above.
				ctrl.Init(_lastOpponentsList[opponentId]);
				ctrl.FavoriteStatusChanged += OnOpponentFavoriteStatusChanged;

				ctrl.transform.SetParent (_favoriteScroller.content.transform, false);
				_favoriteScroller.content.sizeDelta += new Vector2(0f, OpponentEntryHeight);
				ctrl.gameObject.SetActive (true);
				_favoriteOpponentsList.Add (ctrl.PublicId, ctrl);
				// The list is no longer empty, so the placeholder is hidden.
				_emptyFavorite.SetActive (false);
			}
		}
		SvcPlayerFriendsStats.Refresh ();
	}


	void Update(){
		if (_autoscrollActive) {
			UpdateAutoscroll ();
		}
	}

	public void OnTouch(){
		// A new touch cancels any running autoscroll so it does not fight the drag.
		_autoscrollActive = false;
	}

	public void OnRelease(){
		// On release, the half the view sits in wins unless a swipe faster than 500 points the
		// other way. For example, at 0.3 with velocity.x -600 it goes to recent opponents; at 0.3
		// with -200 it returns to favourites.
		if (_generalScrollRect.horizontalNormalizedPosition < 0.5f) {
			if (_generalScrollRect.velocity.x < -500) {
				GoToLastOpponents ();
			}else {
				GoToFavoriteOpponents ();
			}
		} else {
			if (_generalScrollRect.velocity.x > 500) {
				GoToFavoriteOpponents ();
			}else {
				GoToLastOpponents ();
			}
		}
	}

	void UpdateAutoscroll(){
		// Proportional easing: speed is 10 times the remaining distance, so going from 0.5 toward
		// 1 with a 0.016 s frame moves 0.08, to 0.58, and slows as it closes in. Within 0.001 of
		// the target it snaps there exactly.
		if (Mathf.Abs (_autoscrollTarget - _generalScrollRect.horizontalNormalizedPosition) < _autoscrollSeuil) {
			_autoscrollActive = false;
			_generalScrollRect.horizontalNormalizedPosition = _autoscrollTarget;
		} else {
			_autoscrollSpeed = (_autoscrollTarget - _generalScrollRect.horizontalNormalizedPosition) * _autoscrollSpeedFactor;
			_generalScrollRect.horizontalNormalizedPosition += _autoscrollSpeed * Time.deltaTime;
		}
	}

	/// <summary>
	/// Redraws only the visible tab's checkmarks from the stored flags, using the immediate
	/// trigger, which picks up flags set by OnOpponentFavoriteStatusChanged or the fill methods.
	/// </summary>
	public void RefreshCurrentTab(){
		if (_isOnFavoriteTab) {
			foreach (OpponentEntry opponent in _favoriteOpponentsList.Values) {
				opponent.UpdateFavoriteDisplay (opponent.IsFavorite, true);
			}
		} else {
			foreach (OpponentEntry opponent in _lastOpponentsList.Values) {
				opponent.UpdateFavoriteDisplay (opponent.IsFavorite, true);
			}
		}
	}


	public void OnFavoritePressed(){        
        WordoxEvents.OpponentsFavorite();
		GoToFavoriteOpponents ();
	}

	public void OnLastPressed(){
        WordoxEvents.OpponentsLast();
		GoToLastOpponents ();
	}

	public void GoToFavoriteOpponents(){
		// Setting the target and the active flag hands the motion to Update; label colours and tab
		// images change at once.
		_isOnFavoriteTab = true;
		_autoscrollTarget = 0.0f;
		_autoscrollActive = true;

        _lbl_Favorite.color = _activeTabColor;
        _lbl_Last.color = _inactiveTabColor;
        _img_Favorite.gameObject.SetActive(true);
        _img_Last.gameObject.SetActive(false);

		RefreshCurrentTab ();
	}

    public void GoToLastOpponents()
    {
		_isOnFavoriteTab = false;
		_autoscrollTarget = 1f;
		_autoscrollActive = true;

        _lbl_Favorite.color = _inactiveTabColor;
        _lbl_Last.color = _activeTabColor;
        _img_Favorite.gameObject.SetActive(false);
        _img_Last.gameObject.SetActive(true);
        
		RefreshCurrentTab ();
	}

	public void OnPlayPressed(){
		WordoxAppRoot.root.switchToLevel (ViewConstants.LevelName.Home, "onPanel=party");
		WordoxAppRoot.root.clearLevelHistory ();
	}

	public void OnBackPressed(){
		WordoxAppRoot.root.GoBack ();
	}
}

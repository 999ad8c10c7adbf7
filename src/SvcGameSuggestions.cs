/*
 * Chooses players to suggest as opponents and keeps the choice per player in user preferences,
 * under keys prefixed with the local player's publicId. RestrieveSuggestions chains requests:
 * invitable Facebook friends (only when the player has a Facebook token), then last opponents,
 * then favorites. Each step appends its picks and passes the list on; the final list is shuffled
 * and at most one entry goes to OnSuggestionsRefreshed subscribers. A refill pass, run once the
 * stored refresh time has passed, stores random picks as hashes; other passes show only stored
 * hashes that still match. Cached fields are cleared on Init, login, logout and toggling, so the
 * next read reloads for the current player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.selrilio.core.services;
using wordox.services;
using wordox.model;
using UnityEngine;
using com.selrilio.core;
using System.Text;
using com.selrilio.core.preferences;
using com.selrilio.core.utils;
using wordox.model.dto;

//This Service manages Facebook suggestions to add friends.
//Suggestions are random and refreshed from time to time.
//The player can disable the suggestions and this option is saved in the local repository.

public class SvcGameSuggestions : Svc<SvcGameSuggestions> {

	private const string SHOW_SUGGESTIONS_USER_PREFS_KEY    = "SvcGameSuggestions.showSuggestions";
	private const string CURRENT_SUGGESTIONS_USER_PREFS_KEY = "SvcGameSuggestions.currentSuggestions";
	private const string DATETIME_TO_REFRESH_USER_PREFS_KEY = "SvcGameSuggestions.dateTimeToRefresh";

	/// <summary>
	/// The three cache fields are null until loaded from preferences; ClearData resets them to
	/// null.
	/// </summary>
	private bool?             _showSuggestions;
	private List<int> 		  _currentSuggestions;
	private DateTime?         _dateTimeToRefresh;

	public event Action<ListGameResponseDto, List<SuggestionPlayer>> OnSuggestionsRefreshed {
		add    { _onSuggestionsRefreshed += value; }
		remove { _onSuggestionsRefreshed -= value; }
	}
	private event Action<ListGameResponseDto, List<SuggestionPlayer>> _onSuggestionsRefreshed;

	//parameter to show suggestion option in game or in list games
	public bool ShowSuggestions {
		get {
			if (_showSuggestions == null) {
				var p = ServiceRepository.GetService<UserPreferenceService> ();
				var buffer = p.LoadBinaryValue(AppContext.instance.localPlayer.publicId + "." + SHOW_SUGGESTIONS_USER_PREFS_KEY);
				// With nothing stored, suggestions default to on. A stored [0x01] gives true and
				// [0x00] gives false.
				_showSuggestions = (buffer == null) || (buffer[0] == 0x01);
			}
			return _showSuggestions ?? false;
		}

		set {
			// Writes when the value changes or was never loaded. ClearData also drops the cached
			// hashes and refresh time, and the new value is set after it.
			if (_showSuggestions != value || _showSuggestions == null) {
				ClearData ();
				_showSuggestions = value;
				var p = ServiceRepository.GetService<UserPreferenceService> ();
				var buffer = new byte[1];
				buffer [0] = (byte)(value ? 0x01 : 0x00);
				p.SaveValue (AppContext.instance.localPlayer.publicId + "." + SHOW_SUGGESTIONS_USER_PREFS_KEY, buffer);
				// A refresh is only requested when someone listens for its result.
				if (_onSuggestionsRefreshed != null && _onSuggestionsRefreshed.GetInvocationList ().Length > 0) {
					RefreshSuggestions (Svc<SvcPlayerGames>.Instance.data);
				}
			}
		}
	}

	public void Init (AuthService auth) {
		auth.onLoginSuccess += new Action<Player> (OnLoggedIn);
		auth.onLogoutSuccess += new Action (OnLoggedOut);
		ClearData ();
	}

	public void RefreshSuggestions(ListGameResponseDto listGameResponseDto) {
		RestrieveSuggestions (listGameResponseDto);
	}

	public void SkipSuggestionAndRefresh(SuggestionPlayer suggestion, ListGameResponseDto listGameResponseDto) {
		// Removes the skipped player's hash, then reassigns the list so the setter saves it. Until
		// the next refill, that player is no longer among the stored hashes that non-refill passes
		// can show.
		currentSuggestions.RemoveAll (h => h == suggestion.hash);
		currentSuggestions = _currentSuggestions;
		RestrieveSuggestions (listGameResponseDto);
	}

	/// <summary>
	/// The getter loads lazily and the setter always saves. In-place edits are persisted by
	/// assigning the list back to itself, as the callers do.
	/// </summary>
	private List<int> currentSuggestions {
		get {
			if (_currentSuggestions == null) {
				var p = ServiceRepository.GetService<UserPreferenceService> ();
				var buffer = p.LoadBinaryValue(AppContext.instance.localPlayer.publicId + "." + CURRENT_SUGGESTIONS_USER_PREFS_KEY);
				_currentSuggestions = (buffer == null) ? new List<int> () : DeserializeListInt (buffer);
			}
			return _currentSuggestions;
		}
		set {
			_currentSuggestions = value;
			var p = ServiceRepository.GetService<UserPreferenceService> ();
			var buffer = SerializeListInt (value);
			p.SaveValue (AppContext.instance.localPlayer.publicId + "." + CURRENT_SUGGESTIONS_USER_PREFS_KEY, buffer);
		}
	}

	private DateTime dateTimeToRefresh {
		get { 
			if (_dateTimeToRefresh == null) {
				var p = ServiceRepository.GetService<UserPreferenceService> ();
				var buffer = p.LoadBinaryValue(AppContext.instance.localPlayer.publicId + "." + DATETIME_TO_REFRESH_USER_PREFS_KEY);	
				_dateTimeToRefresh = (buffer == null) ? DateTime.MinValue : DeserializeDateTime (buffer);
				// The stored value is the time of the last refill and the delay is added on load, as
				// the setter adds it; with nothing stored, MinValue plus the delay is already past, so
				// the first call refills.
				_dateTimeToRefresh += Svc<SvcConfigManager>.Instance.GameSuggestionsRefreshDelay;
			}
			return _dateTimeToRefresh.Value;
		}
		set {
			// The cache holds the next refresh time (value plus delay), but only value is saved.
			// For example, with a one-hour delay, refilling at 10:00 caches 11:00 and stores
			// 10:00, and a reload also yields 11:00.
			_dateTimeToRefresh = value + Svc<SvcConfigManager>.Instance.GameSuggestionsRefreshDelay;
			var p = ServiceRepository.GetService<UserPreferenceService> ();
			var buffer = SerializeDateTime (value);
			p.SaveValue (AppContext.instance.localPlayer.publicId + "." + DATETIME_TO_REFRESH_USER_PREFS_KEY, buffer);
		}
	}

	/// <summary>
	/// Shared by every Shuffle call.
	/// </summary>
	private static readonly System.Random rnd = new System.Random ();

	private void OnLoggedIn (Player player) {
		ClearData ();
	}

	private void OnLoggedOut () {
		ClearData ();
	}

	private void ClearData () {
		_currentSuggestions        = null;
		_showSuggestions           = null;
		_dateTimeToRefresh         = null;
	}

	/// <summary>
	/// With no subscribers nothing is sent. Otherwise the list is shuffled in place and one random
	/// entry is passed: five candidates yield one, and none yield an empty list.
	/// </summary>
	private void Invoke(ListGameResponseDto listGameResponseDto, List<SuggestionPlayer> suggestions = null) {
		if (_onSuggestionsRefreshed == null)
			return;

		suggestions = suggestions ?? new List<SuggestionPlayer> ();
		Shuffle(suggestions);
		_onSuggestionsRefreshed(listGameResponseDto, suggestions.GetRange(0, Math.Min(1,suggestions.Count)));
	}

	private void RestrieveSuggestions (ListGameResponseDto listGameResponseDto) {
		// When suggestions are off, subscribers still get an empty list.
		if (!ShowSuggestions) {
			Invoke (listGameResponseDto);
			return;
		}

		var now = DateTime.Now;
		// A refill empties the stored hashes, saves the empty list and records now, which pushes
		// the next refill one delay ahead.
		var refill = dateTimeToRefresh < now;
		if (refill) {
			currentSuggestions.Clear ();
			currentSuggestions = _currentSuggestions;
			dateTimeToRefresh = now;
		}

		HashSet<int> pendingInvitations = null;
		if (listGameResponseDto != null) {
			// Players already in a game on either side are hashed by opponent name with the same
			// Animator.StringToHash that filters candidate names.
			pendingInvitations = new HashSet<int> (listGameResponseDto.yourMoves.Concat (listGameResponseDto.theirMoves).Select(listGameItemDto => Animator.StringToHash(listGameItemDto.opponentName)));
		} else {
			pendingInvitations = new HashSet<int>();
		}

		if (!AppContext.instance.localPlayer.hasFBToken()) {
			RetrieveLastOpponents (refill, pendingInvitations, listGameResponseDto);
		} else {
			RetrieveInvitableFriends (refill, pendingInvitations, listGameResponseDto);
		}
	}

	private void RetrieveInvitableFriends (bool refill, HashSet<int> pendingInvitations, ListGameResponseDto listGameResponseDto) {
		// If the friends request fails, the chain continues to last opponents without friends.
		Svc<SvcInvitableFriends>.Instance.GetDataNowOrLater (
			(invitableFriends) => {
				var friends = OnServiceResponse (invitableFriends.ConvertAll<SuggestionPlayer> (i => new FacebookSuggestionPlayer (i)), pendingInvitations, listGameResponseDto, refill);
				RetrieveLastOpponents(refill, pendingInvitations, listGameResponseDto, friends);
		}, () => {
			RetrieveLastOpponents(refill, pendingInvitations, listGameResponseDto);
		});
	}

	/// <summary>
	/// The final step of the chain puts favorites first, then the earlier lists. If the request
	/// fails, the earlier lists are still delivered.
	/// </summary>
	private void RetrieveFavoritesOpponents (bool refill, HashSet<int> pendingInvitations, ListGameResponseDto listGameResponseDto, List<SuggestionPlayer> invitableFriendsAndLastOpponents = null) {
		invitableFriendsAndLastOpponents = invitableFriendsAndLastOpponents ?? new List<SuggestionPlayer>();
		Svc<SvcPlayerFriendsStats>.Instance.GetDataNowOrLater (
			(opponents) => {
				var favorites = OnServiceResponse (opponents.items.ConvertAll<SuggestionPlayer> (i => new FavoritesSuggestionPlayer(i)), pendingInvitations, listGameResponseDto, refill);
				favorites.AddRange(invitableFriendsAndLastOpponents);
				Invoke(listGameResponseDto, favorites);
			}, () => {
				OnServiceResponse(null, pendingInvitations, listGameResponseDto, refill);
				Invoke(listGameResponseDto, invitableFriendsAndLastOpponents);
			}, false);
	}

	private void RetrieveLastOpponents (bool refill, HashSet<int> pendingInvitations, ListGameResponseDto listGameResponseDto, List<SuggestionPlayer> invitableFriends = null) {
		invitableFriends = invitableFriends ?? new List<SuggestionPlayer>();
		Svc<SvcLastOpponents>.Instance.GetDataNowOrLater (
			(opponents) => {
				// Last opponents come first, followed by the invitable friends from the previous
				// step.
				var lastOpponents = OnServiceResponse (opponents.opponents.ConvertAll<SuggestionPlayer>(i=>new OpponentsSuggestionPlayer(i)), pendingInvitations, listGameResponseDto, refill);
				lastOpponents.AddRange(invitableFriends);
				RetrieveFavoritesOpponents(refill, pendingInvitations, listGameResponseDto, lastOpponents);
			}, () => {
				OnServiceResponse(null, pendingInvitations, listGameResponseDto, refill);
				RetrieveFavoritesOpponents(refill, pendingInvitations, listGameResponseDto, invitableFriends);
			},false);
	}

	/// <summary>
	/// Each source is picked separately, so a refill can take up to the configured maximum from
	/// each source.
	/// </summary>
	private List<SuggestionPlayer> OnServiceResponse(List<SuggestionPlayer> suggestions, HashSet<int> pendingInvitations, ListGameResponseDto listGameResponseDto, bool refill) {
		//the service may have been destroyed since the request, stop everything in that case
		if (this == null)
			return null;

		suggestions = suggestions ?? new List<SuggestionPlayer>();

		// A refill draws new random picks; any other pass rebuilds the stored picks from this
		// source's current candidates.
		var suggestionPlayers = refill ? PickSuggestionPlayer(Svc<SvcConfigManager>.Instance.FacebookSuggestionsMaxSuggestionsByDelay, suggestions, pendingInvitations) : RefreshSuggestionPlayer(currentSuggestions, suggestions, pendingInvitations);
		// New picks are remembered (and saved) so the passes until the next refill show them again.
		if (refill) {
			currentSuggestions.AddRange (suggestionPlayers.ConvertAll (s => s.hash));
			currentSuggestions = _currentSuggestions;
		}

		return suggestionPlayers;
	}

	/// <summary>
	/// Drops pending players, keeps the first candidate per hash, shuffles and takes up to count.
	/// For example, 7 candidates with 2 pending and 1 duplicate leave 4, and a count of 3 then
	/// returns 3 of them at random.
	/// </summary>
	private static List<SuggestionPlayer> PickSuggestionPlayer(int count, List<SuggestionPlayer> friends, HashSet<int> pendingInvitations) {
		var selected = friends.FindAll (friend => !pendingInvitations.Contains(Animator.StringToHash(friend.name))).GroupBy (f => f.hash).Select (g => g.First()).ToList();
		Shuffle (selected);
		return selected.GetRange(0, Math.Min(count,selected.Count));
	}

	private static List<SuggestionPlayer> RefreshSuggestionPlayer(List<int> currentSuggestions, List<SuggestionPlayer> friends, HashSet<int> pendingInvitations) {
		// Keeps the stored order and drops hashes that this source no longer returns or that are
		// now in a game.
		var map = friends.FindAll (friend => !pendingInvitations.Contains(Animator.StringToHash(friend.name))).GroupBy (f => f.hash).ToDictionary (g => g.Key, g => g.First());
		var selected = currentSuggestions.FindAll (h => map.ContainsKey (h)).ConvertAll(h => map[h]);
		return selected;
	}

	/// <summary>
	/// Fisher–Yates shuffle in place: each position from the end swaps with a random index at or
	/// below it.
	/// </summary>
	private static void Shuffle<T>(List<T> list) {
		var n = list.Count;
		while (n > 1) {
			n--;
			var i = rnd.Next(n + 1);
			var value = list[i];
			list[i] = list[n];
			list[n] = value;
		}
	}

	/// <summary>
	/// Writes 4 bytes per hash in the platform's byte order, so 3 hashes take 12 bytes;
	/// DeserializeListInt reads them back 4 at a time.
	/// </summary>
	private static byte[] SerializeListInt(List<int> list) {
		return list.SelectMany(BitConverter.GetBytes).ToArray();
	}

	private static List<int> DeserializeListInt(byte[] bytes) {
		int size = bytes.Length;
		var list = new List<int> ();
		for (int i = 0; i < size; i += 4) {
			list.Add (BitConverter.ToInt32 (bytes, i));
		}
		return list;
	}

	private static byte[] SerializeDateTime(DateTime d) {
		// ToBinary keeps the DateTime kind in its 8 bytes, and FromBinary restores it.
		return BitConverter.GetBytes (d.ToBinary());
	}

	private static DateTime DeserializeDateTime(byte[] bytes) {
		return DateTime.FromBinary (BitConverter.ToInt64 (bytes, 0));
	}
}

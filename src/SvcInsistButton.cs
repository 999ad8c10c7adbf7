/*
 * Keeps, for each game id, a UTC time until which the insist action is blocked, and saves this map
 * in user preferences as a versioned binary record. Init must run first: it loads the saved map or
 * starts an empty one, and until then saves are refused. Blocking sets an expiry a configured
 * number of minutes after the synced clock. IsInsistBlocked first drops every expired entry,
 * saving if any were dropped, and then reports whether the game is still listed.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using commons.services;
using wordox.globals;
using UnityEngine;

/// <summary>
/// Service managing the insist button
/// </summary>
public class SvcInsistButton : Svc<SvcInsistButton> {
	private const int FORMAT_VERSION = 1;
	private const string INSIST_PREFERENCE_KEY = "Insist ButtonKey";

	private bool _initialised;
	/// <summary>
	/// Game id mapped to its UTC expiry time, taken from SvcTimeSync.
	/// </summary>
	private Dictionary<long, DateTime> _blockedGames;
	/// <summary>
	/// Holder list reused by UpdateBlockedGameList, because entries can't be removed from the
	/// dictionary while it is being enumerated.
	/// </summary>
	private List<long> _gamesToUnlock;

	public void Init() {
		// A failed or missing load falls back to an empty map; nothing is written until the next
		// change.
		if (!LoadFromUserPrefs()) {
			_blockedGames = new Dictionary<long, DateTime>();
		}

		_gamesToUnlock = new List<long>();
		_initialised = true;

		Debug.LogFormat("<color=lime>Insist Button</color> : Initialised with {0} values from save", _blockedGames.Count);
	}

	private void UpdateBlockedGameList() {
		Debug.Log("<color=lime>Insist Button</color> : Update");

		DateTime now = Svc<SvcTimeSync>.Instance.UtcNow;

		// Get games to unlock
		foreach (var blockedGame in _blockedGames) {
			// Strictly after the expiry, so an entry whose time equals now is still blocked.
			if (now > blockedGame.Value) {
				_gamesToUnlock.Add(blockedGame.Key);
			}
		}
		if (_gamesToUnlock.Count > 0) {
			// Unblock games
			for (int i = 0; i < _gamesToUnlock.Count; i++) {
				_blockedGames.Remove(_gamesToUnlock[i]);
				Debug.LogFormat("<color=lime>Insist Button</color> : Insist unblocked for game {0}", _gamesToUnlock[i]);
			}
			_gamesToUnlock.Clear();
			
			// Save
			SaveInUserPrefs();
		}
	}

	/// <summary>
	/// Blocks insist for a given time
	/// </summary>
	/// <param name="gameId">game id</param>
	/// <param name="isFirstDelay">true is first delay, false for future delays</param>
	public void BlockInsistForGame(long gameId, bool isFirstDelay) {
		if (isFirstDelay) {
			// Assigned through the indexer, so blocking a game that is already blocked replaces
			// its expiry and does not throw.
			_blockedGames[gameId] = Svc<SvcTimeSync>.Instance.UtcNow.AddMinutes(GUIConstants.INSIST_FIRST_DELAY_IN_MINUTES);
			Debug.LogFormat("<color=lime>Insist Button</color> : Insist blocked for game {0} for {1} minutes", gameId, GUIConstants.INSIST_FIRST_DELAY_IN_MINUTES);
		}
		else {
			_blockedGames[gameId] = Svc<SvcTimeSync>.Instance.UtcNow.AddMinutes(GUIConstants.INSIST_DELAY_IN_MINUTES);
			Debug.LogFormat("<color=lime>Insist Button</color> : Insist blocked for game {0} for {1} minutes", gameId, GUIConstants.INSIST_DELAY_IN_MINUTES);
		}

		SaveInUserPrefs();
	}

	/// <summary>
	/// Allow insist for a given game ID
	/// </summary>
	/// <param name="gameId">game id</param>
	public void AllowInsistForGame(long gameId) {
		if (_blockedGames.ContainsKey(gameId)) {
			_blockedGames.Remove(gameId);
			Debug.LogFormat("<color=lime>Insist Button</color> : Insist unblocked for game {0}", gameId);

			SaveInUserPrefs();
		}
		else {
			Debug.LogFormat("<color=lime>Insist Button</color> : Insist already allowed for game {0}", gameId);
		}

	}

	/// <summary>
	/// Tells whether insist is blocked for a given game ID
	/// </summary>
	/// <param name="gameId">game id</param>
	/// <returns>true if insist is blocked</returns>
	public bool IsInsistBlocked(long gameId) {
		UpdateBlockedGameList();

		return _blockedGames.ContainsKey(gameId);
	}
	
	private bool LoadFromUserPrefs() {
		try {
			UserPreferenceService service = ServiceRepository.GetService<UserPreferenceService>();
			UserPreferencesBinaryReader reader = UserPreferencesBinaryHelper.GetReader(service, INSIST_PREFERENCE_KEY, FORMAT_VERSION);
			// A missing reader is turned into an exception so the catch reports a failed load, and
			// Init then replaces any partly read map with an empty one.
			if (reader == null) throw new NullReferenceException();

			_blockedGames = new Dictionary<long, DateTime>();

			// Record layout: an int count, then that many pairs of a long game id and a DateTime
			// expiry, in the same order that SaveInUserPrefs writes them.
			int count = reader.ReadInt();
			for (int i = 0; i < count; i++) {
				long gameId = reader.ReadLong();
				DateTime time = reader.ReadDateTime();

				_blockedGames.Add(gameId, time);
			}

			return true;
		} catch {
			return false;
		}
	}

	private void SaveInUserPrefs() {
		if (!_initialised) {
			Debug.LogError("<color=lime>Insist Button</color> : Not initialised");
			return;
		}

		UserPreferenceService service = ServiceRepository.GetService<UserPreferenceService>();
		UserPreferencesBinaryWriter writer = UserPreferencesBinaryHelper.GetWriter(service, INSIST_PREFERENCE_KEY, FORMAT_VERSION);

		// With a null map, a count of 0 is written so the record still reads back as empty.
		if (_blockedGames != null) {
			writer.WriteInt(_blockedGames.Count);

			foreach (var blockedGamePair in _blockedGames) {
				writer.WriteLong(blockedGamePair.Key);
				writer.WriteDateTime(blockedGamePair.Value);
			}
		} else {
			writer.WriteInt(0);
		}

		writer.Save();
	}
}

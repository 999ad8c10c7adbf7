/*
 * Loads the hall of fame through the shared player-data base class and answers questions about it:
 * which medal a public id holds, whether the local player should see a congratulation popup, and
 * which replays have already been watched. Seen replay ids are kept in memory and saved as raw
 * 8-byte longs together with the period's startTime. Each data update reloads them, and ids saved
 * under a different startTime are dropped, so each new period starts with an empty seen list.
 * Joining or leaving the hall of fame calls the network and then reloads the data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using com.selrilio.core.utils;
using UnityEngine.Events;
using wordox.model;
using wordox.model.dto;
using UnityEngine;
using network;

public class SvcHallOfFame : SvcPlayerDataDtoBase<SvcHallOfFame, HallOfFameResponseDto> {
	private const string HOF_BEST_KEY = "HOF_B";
	public const string HOF_ACTIVE_KEY = "HOF_A";
	private const string REPLAYS_KEY = "ReplaysSeen";
	private const string REPLAYS_DATE_KEY = "ReplaysSeenDate";
	/// <summary>
	/// Replay ids marked as seen in the current period, each stored once, in the order they were
	/// added.
	/// </summary>
	private readonly List<long> _seenReplays = new List<long>(20);

	public override void Start () {
		base.Start();

		// Seen replays depend on data.startTime, so they are reloaded every time new data arrives.
		_onDataUpdated.AddListener(() => LoadReplays());
	}

	public static void Refresh () {
		Svc<SvcHallOfFame>.Instance._lastGoodResultTime = 0;
		Svc<SvcHallOfFame>.Instance.LoadData();
	}

	protected override string GetLogColor () {
		return "#987651ff";
	}

	protected override IRequest CreateRequest () {
		return Svc<SvcNetworkServices>.Instance.GetHallOfFame(OnDataDtoLoaded, OnDefaultRetryError);
	}

	protected override double ExpirationTime {
		get {
            // Available data expires after the server's remainingTime; otherwise it is requested
            // again after the configured HallOfFameRefreshTime.
            if (!IsAvailable) {
                return Svc<SvcConfigManager>.Instance.HallOfFameRefreshTime;
            } else {
                return (double)data.remainingTime;
            }
		}
	}

	public MedalTypeDto GetMedalTypeFromPublicId (string publicId) {
		if (_playerDataDto == null || string.IsNullOrEmpty(publicId)) {
			return MedalTypeDto.UNKNOWN;
		}

		// A player found in both lists gets BEST_PLAYER, and a null list counts as not containing
		// the id.
		Predicate<HallOfFamePlayerInfoDto> predicate = dto => dto.publicId == publicId;
		bool isBestPlayer = _playerDataDto.bestPlayers != null && _playerDataDto.bestPlayers.Exists(predicate);
		bool isActivePlayer = _playerDataDto.mostActivePlayers != null && _playerDataDto.mostActivePlayers.Exists(predicate);

		return isBestPlayer ? MedalTypeDto.BEST_PLAYER : isActivePlayer ? MedalTypeDto.MOST_ACTIVE :  MedalTypeDto.UNKNOWN;
	}

	public void SeeReplay (long id) {
		// Duplicates are skipped so the saved bytes hold each id once.
		if (AlreadySeen(id)) {
			return;
		}
		
		_seenReplays.Add(id);
		
		SaveReplays();
	}

	/// <summary>
	/// Returns true if already seen
	/// </summary>
	public bool AlreadySeen (long id) {
		return _seenReplays.Contains(id);
	}

	private void LoadReplays () {
		_seenReplays.Clear();
		
		UserPreferenceService preference = ServiceRepository.GetService<UserPreferenceService>();
		byte[] dateBytes = preference.LoadBinaryValue(REPLAYS_DATE_KEY);
		long seenDate = 0;
		if (dateBytes != null && dateBytes.Length > 0) {
			seenDate = System.BitConverter.ToInt64(dateBytes, 0);
		}

		// Saved ids count only for the same period: if the stored date differs from
		// data.startTime, the list stays empty, and a missing date is read as 0.
		if (seenDate == data.startTime) {
			byte[] bytes = preference.LoadBinaryValue(REPLAYS_KEY);
			
			int size = bytes == null ? 0 : bytes.Length;
			
			// Each id takes 8 bytes, so a 24-byte value gives three ids, read in the byte order
			// that SaveReplays wrote.
			for (var index = 0; index < size; index += 8) {
				_seenReplays.Add(System.BitConverter.ToInt64(bytes, index));
			}
		}
	}

	private void SaveReplays () {
		UserPreferenceService preference = ServiceRepository.GetService<UserPreferenceService>();

		// The date and the ids are written together so LoadReplays can tell which period the list
		// belongs to, and the whole list is written again on each save.
		preference.SaveValue (REPLAYS_DATE_KEY, System.BitConverter.GetBytes (data.startTime));
		preference.SaveValue (REPLAYS_KEY, _seenReplays.SelectMany(System.BitConverter.GetBytes).ToArray());
	}

	public void ExcludeMeFromHallOfFame (Action<bool> done) {
		Svc<SvcNetworkServices>.Instance.ExcludeHallOfFame (response => {
			// The local player is removed from the in-memory lists at once, before the data is
			// loaded again.
			_playerDataDto.bestPlayers?.RemoveAll(dto => dto.publicId == AppContext.instance.localPlayer.publicId);
			_playerDataDto.mostActivePlayers?.RemoveAll(dto => dto.publicId == AppContext.instance.localPlayer.publicId);
			LoadData();
			done(true);
		}, errResponse => {
			WordoxAppRoot.root.errorResponseHandler.handleError(errResponse);
			done(false);
		});
	}

	public void IncludeMeInHallOfFame (Action<bool> done) {
		Svc<SvcNetworkServices>.Instance.IncludeHallOfFame (response => {
			LoadData();
			done(true);
		}, errResponse => {
			WordoxAppRoot.root.errorResponseHandler.handleError(errResponse);
			done(false);
		});
	}

	public bool CheckForPresencePopup () {
		if (!IsAvailable) {
			return false;
		}

		bool me_best = DataContainsMe(data?.bestPlayers);
		bool me_active = DataContainsMe(data?.mostActivePlayers);

		DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);

		// startTime is in Unix seconds; it becomes local time for both the popup and the month
		// key.
		dtDateTime = dtDateTime.AddSeconds(data.startTime).ToLocalTime();
		// Best player is checked first, so a player in both lists gets only the best-player popup.
		if (me_best) {
			return ShowPopup(MedalTypeDto.BEST_PLAYER, HOF_BEST_KEY, dtDateTime);
		}
		else if (me_active) {
			return ShowPopup(MedalTypeDto.MOST_ACTIVE, HOF_ACTIVE_KEY, dtDateTime);
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Returns whether the popup was shown; it is not shown again for a period already seen.
	/// </summary>
	private bool ShowPopup (MedalTypeDto medalType, string medalKey, DateTime dtDateTime) {
		// Year and month are joined without padding, so the key changes once per calendar month of
		// startTime.
		var version = $"{dtDateTime.Year}{dtDateTime.Month}";

		UserPreferenceService preferences = ServiceRepository.GetService<UserPreferenceService>();
		string viewedVersion = preferences.LoadValue(medalKey);
		bool show = string.IsNullOrEmpty(viewedVersion) || !viewedVersion.Equals(version);
		if (show) {
			// Show popup
			Svc<SvcPopup>.Instance.ShowCongratulationsHOFPopup (() => Svc<SvcPopup>.Instance.CloseCongratulationsHOFPopup(), medalType, dtDateTime);
		}
		// Saved whether or not the popup was shown, so each medal key shows it at most once per
		// month key.
		preferences.SaveValue(medalKey, version);
		return show;
	}

	private bool DataContainsMe (List<HallOfFamePlayerInfoDto> datas) {
		if (datas == null) {
			return false;
		}
		return datas.Find(data => data.publicId==AppContext.instance.localPlayer.publicId) != null;
	}
}

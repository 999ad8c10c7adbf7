/*
 * Keeps a countdown in seconds to the next daily bonus and derives a bonus state from it. A
 * network call sets RemainingTime, a one-second interval counts it down while positive, and every
 * change is mapped to None for -1, Available for 0 or Wait for a positive value. Going to the
 * background records the time, and on return the elapsed seconds are subtracted from the
 * countdown. Claiming the bonus goes through TryToGainCoins, which on success resets the countdown
 * to -1 and fetches a fresh value.
 */
using System;
using UniRx;
using UnityEngine;
using wordox.model.dto;
using com.selrilio.core.utils;
using network;

public class SvcDailyBonus {
    private static SvcDailyBonus instance;
	private float _timeInBackground;

	/// <summary>
	/// Remaining time in seconds until next dailybonus. -1 if not available, 0 if unlocked
	/// </summary>
	public ReactiveProperty<long> RemainingTime;

	/// <summary>
	/// State of dailybonus
	/// </summary>
	public ReactiveProperty<DailyBonusState> State;

    private SvcDailyBonus() {
		RemainingTime = new LongReactiveProperty(-1);
		State = new ReactiveProperty<DailyBonusState> (DailyBonusState.None);

      	// Ticks once a second for the lifetime of the instance but only lowers a positive value,
      	// so -1 and 0 are never changed by it.
      	Observable.Interval (TimeSpan.FromSeconds (1))
                .Select(_ => 1L)
				.Subscribe (_ => { 
					if (RemainingTime.HasValue && RemainingTime.Value > 0) {
						RemainingTime.Value--;
					}
				});

		// Every change of RemainingTime, including each tick above, is turned into a State here.
		RemainingTime.Subscribe (_OnRemainingTimeChange);

		// Focus loss is negated so that true means "left the foreground" for both sources, and
		// DistinctUntilChanged lets a pause reported by both sources be handled only once.
		Observable.Merge(Observable.EveryApplicationPause(), Observable.EveryApplicationFocus().Select(b => !b))
				.DistinctUntilChanged()
				            .Subscribe (_OnApplicationPause);
	}

    /// <summary>
    /// Created on first access, which is also when the timer and subscriptions in the constructor
    /// start.
    /// </summary>
    public static SvcDailyBonus Instance => instance ?? (instance = new SvcDailyBonus());

    /// <summary>
	/// Refresh the timer (reset it first if resetData is true, then call WS to get a new remaining time)
	/// </summary>
	public void Refresh (bool resetData = false) {
		if (resetData) {
			// Setting -1 first moves State to None until the network reply gives a new value.
			ResetDate ();
		}
		GetRemainingTime ();
	}
		
	public void GetRemainingTime () {
		// On failure it waits TimeRefreshDailyBonus seconds and calls itself again, with no limit
		// on the number of retries.
		Svc<SvcNetworkServices>.Instance.GetDailyBonusRemainingTime(_OnDailyBonusRemainingTimeResponse, (ErrorResponseDto error) => {
			Debug.LogErrorFormat("[SvcDailyBonus] Error when try to get the daily bonus remaining time. Msg: {0}, retry in : {1}", error.message, Svc<SvcConfigManager> .Instance.TimeRefreshDailyBonus);
			Observable.Timer(TimeSpan.FromSeconds(Svc<SvcConfigManager> .Instance.TimeRefreshDailyBonus)).Subscribe ( _ => {
				Debug.LogFormat("[SvcDailyBonus] Retry call dailybonus remaining time");
				GetRemainingTime();
			});
		});
	}

    /// <summary>
    /// Try to gain coins. If fail, remaining time will be refreshed as well
    /// </summary>
    public void TryToGainCoins (Action actionToStartIfNoGain = null, Action<int> actionToStartIfGain = null) {
        Debug.Log ("[SvcDailyBonus] TryToGainCoins : Has daily Bonus");

		Svc<SvcNetworkServices>.Instance.GetDailyBonusGained(dto =>
		{
			// On success the caller gets the coin amount, the inventory is reloaded, and the
			// countdown is reset and fetched again because the bonus has been used.
			if (actionToStartIfGain != null)
	            actionToStartIfGain(dto.coins);
			
            SvcPlayerInventory.Refresh();
            Refresh(true);
        }, errorDto => 
		{
            if (actionToStartIfNoGain != null)
				actionToStartIfNoGain();
            // On failure the countdown is fetched again without a reset, so State follows the
            // server's answer.
            GetRemainingTime();
			Debug.LogWarningFormat("[SvcDailyBonus] error when trying to retrieve dailybonus: {0} - {1}", errorDto.code, errorDto.message);
            WordoxAppRoot.root.errorResponseHandler.handleError(errorDto);
        });
    }

	/// <summary>
	/// Reset timer
	/// </summary>
	public void ResetDate () {
		RemainingTime.Value = -1;
	}

	/// <summary>
	/// Return next date of dailybonus
	/// </summary>
	public String GetNextDate () {
		string nextDate = "no date";
		if (DailyBonusState.Available.Equals (State.Value)) {
			nextDate = "now";
		} else if (DailyBonusState.Wait.Equals (State.Value)) {
			// Turns the relative countdown into an absolute time: now at 1,000,000 Unix seconds
			// with 3,600 remaining gives 1,003,600, then shown in local time.
			var remainingTime = DateTimeUtils.UnixTimeFromUtcNow () + RemainingTime.Value;
			var date = DateTimeUtils.DateTimeUtcFromUnixUtcTime (remainingTime).ToLocalTime();
			nextDate = String.Format ("{0} {1}", date.ToLongDateString(), date.ToLongTimeString());
		}
		return nextDate;
	}
		
	private void _OnDailyBonusRemainingTimeResponse (DailyBonusRemainingTimeResponseDto dto) {
        RemainingTime.Value = dto.remainingTimeInSeconds;
    }

	private void _OnRemainingTimeChange (long value) {
		switch (value) {
		case -1: // no remaining time so not available
			State.Value = DailyBonusState.None;
			break;
		case 0:
			State.Value = DailyBonusState.Available;
			break;
		default: // not available yet, waiting
			// Assigns only when entering Wait, not on every tick of the countdown.
			if (!DailyBonusState.Wait.Equals (State.Value)) {
				State.Value = DailyBonusState.Wait;
			}
			break;
		}
	}

	private void _OnApplicationPause (bool paused) {
		if (paused) {
			_timeInBackground = Time.realtimeSinceStartup;
		}
		else {
			long remainingTime = RemainingTime.Value;
			// Pause length is rounded to whole seconds: leaving at 100.2 and returning at 130.9
			// gives 30.7 + 0.5 = 31.2, converted to 31.
			long timeOfPause = Convert.ToInt64(Time.realtimeSinceStartup - _timeInBackground + 0.5f);
			// substract pause time
			remainingTime -= timeOfPause;
			// A pause longer than the countdown lands on 0, which is Available, and not on a
			// negative value.
			if (remainingTime < 0) {
				remainingTime = 0;
			}
			// Only a running countdown is adjusted; -1 and 0 stay as they are.
			if (RemainingTime.HasValue && RemainingTime.Value > 0) {
				// Update new remaining time
				RemainingTime.Value = remainingTime;
				Debug.LogFormat("[SvcDailyBonus] App paused {0} secondes new Remaining time is {1}", timeOfPause, remainingTime);
			}
		}
	}
}

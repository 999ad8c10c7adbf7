/*
 * Estimates the offset between device time and server time so UtcNow can return server-aligned
 * UTC. Init stores the settings and starts a sync coroutine, and resuming the app starts another.
 * A run only starts from READY or FAILED, so overlapping runs and runs before Init are skipped.
 * Each run sends timed requests, pausing between batches of retries, until a fast, parseable reply
 * sets _adjust.
 */
using UnityEngine;
using System.Collections;
using System;
using unity.uCommons.utils;
using commons.utils.extensions;
using com.selrilio.core.utils;

public class SvcTimeSync : Svc<SvcTimeSync> {

	const string PARAM_KEY = "t";
	const string PARAM_VERSION = "version";

	enum SyncStatus
	{
		NONE,
		READY,
		PENDING,
		PAUSE,
		FAILED
	}

	int _maxSyncRequestCountBeforePause;
	int _maxSyncRequestCountBeforeFail;
	float _tolerenceDelay;
	float _pauseDuration;
	string _url;
	SyncStatus _status = SyncStatus.NONE;

	/// <summary>
	/// Zero until a sync succeeds, so until then UtcNow is plain device UTC.
	/// </summary>
	TimeSpan _adjust = TimeSpan.FromMilliseconds(0);

	public SvcTimeSync() { }

	public DateTime UtcNow {
		get {
			return DateTime.UtcNow.Add (_adjust);
		}
	}

	public void Init(string url, float maxResolutionError, float pauseDuration, int maxSyncRequestCountBeforePause, int maxSyncRequestCountBeforeFail) {
		_url = url;
		_tolerenceDelay = maxResolutionError;
		_pauseDuration = pauseDuration;
		_maxSyncRequestCountBeforePause = maxSyncRequestCountBeforePause;
		_maxSyncRequestCountBeforeFail = maxSyncRequestCountBeforeFail;

		// Status stays NONE, which makes every later sync, including the one on resume, exit at
		// once.
		if (string.IsNullOrEmpty (_url)) {
			Debug.LogWarning ("<color=green>TimeSync</color> : url empty. Init failed");
			_status = SyncStatus.NONE;
			return;
		}
		_status = SyncStatus.READY;

		UnityHelper.StartCoroutine (sync());
	}

	public override void OnApplicationPause (bool isPaused)
	{
		if(!isPaused){
			// Synchro with server when the application is active, but not at the pause, because it need a net 
			UnityHelper.StartCoroutine (sync());
		}
	}
		
	IEnumerator sync() {
		if(_status != SyncStatus.READY && _status != SyncStatus.FAILED) {
			Debug.LogWarning ("<color=green>TimeSync</color> : Not ready");
			yield break;
		}

		_status = SyncStatus.PENDING;

		// Example: with 2 before a pause and 5 before failing, the counter reaches 3 on the third
		// failure, which triggers a pause and a reset. Attempts four and five count 1 and 2, and
		// the run then ends as FAILED.
		int _reqCount = 0;
		for (int cpt = 0; cpt < _maxSyncRequestCountBeforeFail; ++cpt) {
			float t0 = Time.realtimeSinceStartup;

			long clientTimeMillis = DateTimeUtils.UnixTimeMillisFromUtcNow ();
			WWW req =  new WWW (string.Format ("{0}?{1}={2}&{3}={4}", _url, PARAM_KEY, clientTimeMillis, PARAM_VERSION, ConfigManager.BUNDLE_VERSION));
			yield return req; // Blocking until response
			// Half the round trip, in seconds, is taken as the one-way delay.
			float dt = (Time.realtimeSinceStartup - t0) / 2.0f;
			
			// Replies slower than the tolerance are not parsed and count as failures.
			if(dt <= _tolerenceDelay) {
				if(TryHandleServerResponse(req, dt)) {
					_status = SyncStatus.READY;
					yield break;
				}
			}
			else {
				Debug.LogWarningFormat("<color=green>TimeSync</color> : Too long before server response : {0}", dt / 1000.0f);
			}
			
			// Retry on server or network error after a pause to avoid flooding the server
			_reqCount++;
			if(_reqCount > _maxSyncRequestCountBeforePause) {
				_status = SyncStatus.PAUSE;
				_reqCount = 0;
				yield return new WaitForSeconds(_pauseDuration);
				// Status reads PAUSE only during the wait, so a sync started meanwhile is
				// rejected.
				_status = SyncStatus.PENDING;
			}
		}

		Debug.LogError ("<color=green>TimeSync</color> : All init attempts failed");
		// FAILED lets the next resume start a fresh run.
		_status = SyncStatus.FAILED;
	}

	// Return true if valid sync found, false if network or server error
	bool TryHandleServerResponse (WWW req, float dt) {
		bool isOK = true;
		if (req.error == null && !string.IsNullOrEmpty (req.text)) {
			try {
				// Expects a comma-separated body: the first value is only logged, and the second
				// is the offset in milliseconds. A missing or non-numeric value throws and is
				// caught below.
				string[] split = req.text.Split (new char[]{ ',' }); // First value parsing
				long serverTimeRef = long.Parse (split [0]); 
				long serverAdjust = long.Parse (split [1]); 
				// Example: an offset of 1500 with dt of 0.1 s gives 1500 − 100 = 1400 ms.
				_adjust = TimeSpan.FromMilliseconds (serverAdjust - dt * 1000.0f);
				Debug.LogFormat ("<color=green>TimeSync</color> : got sync : server [time={0} adj={1}] - new adjust={2}", serverTimeRef, serverAdjust, _adjust);
			} 
			catch(Exception e) {
				Debug.LogErrorFormat ("<color=green>TimeSync</color> : parsing response: {0}", e.AsString());
				isOK = false;
			}
		} 
		else {
			Debug.LogErrorFormat ("<color=green>TimeSync</color> : error, cannot sync ({2}): err={0} resp={1}", req.error, req.text, req.url);
			isOK = false;
		}
		return isOK;
	}
}

/*
 * Creates two leaderboard lists from one prefab under a shared parent, then requests hall-of-fame
 * data. Once the data arrives, it fills both lists and localizes an update date taken from it. The
 * lists must exist before the request because the success callback writes straight into them. The
 * failure callback does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using IEnum = System.Collections.IEnumerator;
using DG.Tweening;
using UnityEngine.UI;
using wordox.model.dto;

#pragma warning disable 0414 //Variable is assigned but never used.
#pragma warning disable 0219 //Variable is assigned but its value is never used

public class CtrlerPanelHallOfFame : MonoBehaviour
{
	[Header("date")]
	public UGuiLocalize UpdateSinceText;

	[Header("prefabs")]
	[SerializeField] HallOfFameListController _listPrefab;
	[SerializeField] Transform _listContentParent;

	[Header("BestPlayer")]
	[SerializeField] string _bestPlayersTitleKey;
	[Header("MostActivePlayers")]
	[SerializeField] string _mostActivePlayersTitleKey;

	HallOfFameListController _bestPlayers;
	HallOfFameListController _mostActivePlayers;

	System.DateTime _dtDateTime;

	public void Start() {
		_bestPlayers = Instantiate(_listPrefab);
		_bestPlayers.titleKey = _bestPlayersTitleKey;
		_bestPlayers.transform.SetParent(_listContentParent, false);

		_mostActivePlayers = Instantiate(_listPrefab);
		_mostActivePlayers.titleKey = _mostActivePlayersTitleKey;
		_mostActivePlayers.transform.SetParent(_listContentParent, false);

		Svc<SvcHallOfFame>.Instance.GetDataNowOrLater(delegate(HallOfFameResponseDto data) {
			// Unity's overloaded equality makes a destroyed component compare equal to null, so a
			// panel closed before the data arrives ignores it.
			if (this == null) return;

			_bestPlayers.data = data.bestPlayers;
			_mostActivePlayers.data = data.mostActivePlayers;

			_dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			// startTime counts seconds from the Unix epoch in UTC, so 86400 gives 2 January 1970
			// UTC, which is then shifted to the device's local zone.
			_dtDateTime = _dtDateTime.AddSeconds(data.startTime).ToLocalTime();

			UpdateSinceText.Localize(_dtDateTime.Day, _dtDateTime.Month, _dtDateTime.Year);
		}, delegate {
		}, false);
	}

	public void Init(Action<bool> cb) {
		// Reports success at once with no setup of its own.
		cb(true);
	}

	public void OnClickHint() {
		WordoxEvents.HOFHint();
		Svc<SvcSupport>.Instance.ShowHOFFaq();
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.model;
using wordox.model.dto;

/// <summary>
/// Popup shown when the local player is in the monthly hall of fame: the medal won, the player's
/// picture and the month; Share renders the same content through CongratsHOFWindow.
/// </summary>
public class PopupCongratulationHOF : CanvasPopupController {

	[SerializeField]
	[Header("Medal")]
	private Image _medalImg;
	[SerializeField]
	private Sprite _medalBestPlayerSprite;
	[SerializeField]
	private Sprite _medalMostActiveSprite;

	[SerializeField]
	[Header("Avatar and date")]
	private RawImageLoader _pictureProfilePlayer;
	[SerializeField]
	private Text _date;

	[SerializeField]
	[Header("Share")]
	protected CongratsHOFWindowController _chwc;

	private UnityAction _onQuit;
	private MedalTypeDto _medalType;

	/// <summary>
	/// The date is shown as month and year in the current language.
	/// </summary>
	public void Configure(UnityAction OnQuit, MedalTypeDto medalType, DateTime date) {
		_onQuit = OnQuit;
		_medalType = medalType;
		_medalImg.sprite = medalType == MedalTypeDto.BEST_PLAYER ? _medalBestPlayerSprite : _medalMostActiveSprite;
		var cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture(Localization.instance.currentLanguage.Replace('_', '-'));
		_date.text = date.ToString("MMMM yyyy", cultureInfo);
		_pictureProfilePlayer.LoadFromUrl(AppContext.instance.localPlayer.pictureLargeUrl);
	}

	void OnDestroy() {
		_onQuit = null;
	}

	override protected void OnBackPressed() {
		OnQuit();
	}

	/// <summary>
	/// Closing is left to the supplied callback.
	/// </summary>
	public void OnQuit() {
		if (_onQuit != null) {
			_onQuit();
		}
	}

	/// <summary>
	/// The medal goes as its enum index (MOST_ACTIVE 0, BEST_PLAYER 1), as CongratsHOFWindow reads it.
	/// </summary>
	public void Share() {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("medal", ((int)_medalType).ToString());
		data.Add("picture", AppContext.instance.localPlayer.pictureLargeUrl);
		data.Add("date", _date.text);
		_chwc.Launch(data, null);
	}
}

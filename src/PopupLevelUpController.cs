/*
 * Shows the local player's level-up. Configure stores the quit callback, sets the level badge and
 * text, and loads the player's large picture. Share hands a level summary to the
 * LevelupController. OnQuit and back press only invoke the stored callback, so closing the popup
 * is left to that callback.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using wordox.model;

public class PopupLevelUpController : CanvasPopupController {

	[SerializeField]
	[Header("Avatar and text")]
	private RawImageLoader _pictureProfilePlayer;
	[SerializeField]
	private ApplyLevelImage _levelImage;

	[SerializeField]
	private UGuiLocalize _text;

	[Header("Message Share Screenshot")]
	[SerializeField]
	private GameObject _quit;

	[Header("Animation")]
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	protected LevelupController _luc;

	private UnityAction _onQuit;

	private int _lvl;

	public void Configure(UnityAction OnQuit, int level) {
		_onQuit = OnQuit;
		_levelImage.Init(level);
		_lvl = level;
		SetProfilePicture();
		_text.Localize(Localization.Localize("Txt.Profile.Level.Short." + level));
	}

	public override void PopupShown() {
		_animator.SetTrigger("EloInActivate");
		base.PopupShown ();
	}

	void OnDestroy() {
		_onQuit = null;
	}

	override protected void OnBackPressed() {
		OnQuit();
	}

	public void OnQuit() {
		if (_onQuit != null) {
			_onQuit();
		}
	}

	public void Share(){
		Dictionary<string, string> data = new Dictionary<string, string>();
		// The subtitle fills the localized template of the text's key with the short level name,
		// so level 5 uses "Txt.Profile.Level.Short.5". These three keys are what Launch receives,
		// with a null second argument.
		data.Add("subtitle", string.Format(Localization.instance.Get(_text.key), Localization.Localize("Txt.Profile.Level.Short." + _lvl)));
		data.Add("picture", AppContext.instance.localPlayer.pictureLargeUrl);
		data.Add("level", _lvl.ToString());
		_luc.Launch(data, null);
	}

	private void SetProfilePicture(){
		_pictureProfilePlayer.LoadFromUrl( AppContext.instance.localPlayer.pictureLargeUrl );
	}
}

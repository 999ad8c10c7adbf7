/*
 * Shows the league cup the player reached. Configure fills the message and the short rank from
 * locale keys built on the cup level, and Start passes that level to the Animator, so Configure
 * must run before Start. Share hides the chosen objects, shows the logo, screenshots the share
 * rect, and restores both once native sharing calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;

[RequireComponent(typeof(Animator))]
public class PopupLeagueCupController : CanvasPopupController {

	public static readonly string KEY = "LeagueCup";

	[SerializeField]
	protected Text _message;
	[SerializeField]
	protected Text _rank;

	[SerializeField]
	private RectTransform _share;
	[Header("Message Share Screenshot")]
	[SerializeField]
	private string _strShare;
	[SerializeField]
	private GameObject[] _toHideBeforeScreenshot;
	[SerializeField]
	private GameObject _wordoxLogo;
	private string screenShotKey = "League_cup_";

	[SerializeField]
	private Animator _animation;

	private int _cupLevel;

	public void Start () {
		gameObject.GetComponent<Animator>().SetInteger("Cup",_cupLevel);
	}

	public void Configure (int cupLevel){
		this._cupLevel = cupLevel;
		// The cup level is the key suffix, so level 3 reads "Txt.League.Level.3" for the message
		// argument and "Txt.League.Level.Short.3" for the rank.
		_message.text = LocaleUtils.Get("Txt.Popup.LeagueCup.Content", LocaleUtils.Get("Txt.League.Level." + _cupLevel));
		_rank.text = LocaleUtils.Get("Txt.League.Level.Short." + _cupLevel);
	}

	override protected void OnBackPressed() {
		Quit();
	}

	public void goToProfile(){
		Svc<SvcProfile>.Instance.ShowMyProfile();
		Quit();
	}

	public void Share() {
		toHide(false);
		_wordoxLogo.SetActive(true);
		StartCoroutine(Screenshots.TakeScreenshotFromRect(screenShotKey, delegate (Texture2D tex) {
			Screenshots.NativeShareScreenshot(screenShotKey, LocaleUtils.Get(_strShare), method => {
				toHide(true);
				_wordoxLogo.SetActive(false);
			});
		}, _share));
	}

	/// <summary>
	/// Passing false hides every listed object, and passing true shows them again.
	/// </summary>
	private void toHide(bool activate){
		for (int i = _toHideBeforeScreenshot.Length - 1; i >= 0; i--){
			_toHideBeforeScreenshot[i].gameObject.SetActive(activate);
		}
	}

	public void Quit() {
		Svc<SvcPopup>.Instance.ClosePopup(KEY);
	}
}

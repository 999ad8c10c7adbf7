/*
 * Configures a message popup with one or two buttons. Configure picks the paired or single buttons
 * depending on which callbacks are present, and shows the quit objects only when a quit callback
 * exists. The title setters each apply a different stored color, and Quit and back press only run
 * the quit callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupMessageController : CanvasPopupController {

	[SerializeField]
	protected Text _message;

	[SerializeField]
	private Button _validSingle;
	[SerializeField]
	private Text _validSingleText;

	[SerializeField]
	private Button _cancelSingle;
	[SerializeField]
	private Text _cancelSingleText;

	[SerializeField]
	private Button _valid;
	[SerializeField]
	private Text _validText;

	[SerializeField]
	private Button _cancel;
	[SerializeField]
	private Text _cancelText;

	[SerializeField]
	private Color _confirmationTitleColor;

    [SerializeField]
    private Color _errorTitleColor;

    [SerializeField]
    private Color _defaultTitleColor;

    [SerializeField]
	private GameObject[] _quitGameObjects;

	private UnityAction _onQuit;

	public string message{
		set{
			_message.text = value;
		}
	}

	/// <summary>
	/// title, errorTitle and confirmationTitle all write the same base title text, so whichever is
	/// set last decides the color.
	/// </summary>
	public string title {
		set {
			_title.text = value;
            _title.color = _defaultTitleColor ;
        }
	}

    public string errorTitle
    {
        set
        {
            _title.text = value;
            _title.color = _errorTitleColor;
        }
    }

    public string confirmationTitle
    {
        set
        {
            _title.text = value;
            _title.color = _confirmationTitleColor;
        }
    }


    /// <summary>
    /// Passes null to AddActionToButton for all four buttons and drops the quit callback.
    /// </summary>
    void OnDestroy() {
		AddActionToButton (null, _validSingle);
		AddActionToButton (null, _cancelSingle);
		AddActionToButton (null, _valid);
		AddActionToButton (null, _cancel);
		_onQuit = null;
	}

	public void Configure(UnityAction OnValid, string validText, UnityAction OnCancel, string cancelText, UnityAction OnQuit=null){
		_onQuit = OnQuit;
		for (int i = _quitGameObjects.Length - 1; i >= 0; i--){
			_quitGameObjects[i].SetActive(_onQuit != null);
		}
		// When both callbacks are given, the paired buttons are used. When only one is given, its
		// single button is used. When neither is given, no button gets an action or text.
		if (OnCancel != null && OnValid != null) {
			AddActionToButton (OnValid, _valid);
			AddActionToButton (OnCancel, _cancel);
			_validText.text = validText;
			_cancelText.text = cancelText;
		} else if (OnCancel != null) {
			AddActionToButton (OnCancel, _cancelSingle);
			_cancelSingleText.text = cancelText;
		} else if (OnValid != null) {
			AddActionToButton (OnValid, _validSingle);
			_validSingleText.text = validText;
		}
	}

	override protected void OnBackPressed() {
		Quit();
	}

	public void Quit() {
		if (_onQuit != null) {
			_onQuit();
		}
	}
}

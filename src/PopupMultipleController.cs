/*
 * Builds a popup whose buttons are added at runtime from prefabs chosen by ButtonType, under one
 * container. The CLOSE type adds no button. Instead it stores the action that Close runs after
 * closing the popup by the key set through the key property. Back press closes only after
 * isCloseEnable was set true, and OnDestroy strips the listeners from the container's buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupMultipleController : CanvasPopupController {
	public enum ButtonType { FRONTWARD, BACKWARD, DEFAULT, CANCEL, YELLOW, FACEBOOK, TWITTER, MAIL, SMS, CLOSE }

	[Header("Buttons type")]
	[SerializeField]
	private GameObject _frontwardButtonPrefab;
	[SerializeField]
	private GameObject _backwardButtonPrefab;
	[SerializeField]
	private GameObject _cancelButtonPrefab;
	[SerializeField]
	private GameObject _yellowButtonPrefab;
	[SerializeField]
	private GameObject _defaultButtonPrefab;

	[SerializeField]
	private GameObject _buttonContainer;
	
	[SerializeField]
	private Text _message;

	[Header("Cancel Button")]
	[SerializeField]
	private Button[] _closeButton;

	public UnityAction closeAction;

	private string _key;

	private bool _isCloseEnable;

	public string key{
		set{
			_key = value;
		}
	}

	public string message{
		get{
			return _message.text;
		}
		set{
			// A null or empty message hides the text object instead of showing blank text.
			_message.gameObject.SetActive(!string.IsNullOrEmpty(value));
			_message.text = value;
		}
	}

    public bool isCloseEnable
	{
		set
		{
			_isCloseEnable = value;
			// A null close-button array counts as zero buttons, so the flag is still stored.
			int length = (_closeButton != null ? _closeButton.Length : 0);
			for (int i = 0; i < length; i++)
			{
				_closeButton[i].gameObject.SetActive(value);
			}
		}
	}

	private GameObject InstantiateButton(ButtonType buttonType){
		GameObject res;
		switch (buttonType) {
		case ButtonType.FRONTWARD:
			res = _frontwardButtonPrefab;
			break;
		case ButtonType.BACKWARD:
			res = _backwardButtonPrefab;
			break;
		case ButtonType.CANCEL:
			res = _cancelButtonPrefab;
			break;
		case ButtonType.YELLOW:
			res = _yellowButtonPrefab;
			break;
		// These four types log a warning and use the default prefab, the same as DEFAULT.
		case ButtonType.FACEBOOK:
		case ButtonType.TWITTER:
		case ButtonType.MAIL:
		case ButtonType.SMS:
			Debug.LogWarning("deleted button type");
			res = _defaultButtonPrefab;
			break;
		default:
			res = _defaultButtonPrefab;
			break;
		}
		return  Instantiate(res);
	}

	public void AddButton(string text, UnityAction onClick, ButtonType buttonType) {
		if (buttonType == ButtonType.CLOSE) {
			closeAction = onClick;
		} else {
			GameObject instance = InstantiateButton (buttonType);
			Text btnText = instance.GetComponentInChildren<Text> ();
			if (btnText != null) {
				btnText.text = text;
			}
			Button button = instance.GetComponent<Button> ();

			// Listeners run in the order they are added: SoundOnClick, then the caller's action if
			// any, then the sound service's popup click handler. None of them closes the popup.
			button.onClick.AddListener (SoundOnClick);
			if (onClick != null) {
				button.onClick.AddListener (onClick);
			}
			button.onClick.AddListener (Svc<SvcSound>.Instance.OnPopupButtonClick);

			// Passing false keeps the prefab's local layout instead of its world position under
			// the container.
			instance.transform.SetParent(_buttonContainer.transform, false);
		}
	}

	override protected void OnBackPressed() {
		if(_isCloseEnable)
			Close();
	}

	public void Close() {
		Svc<SvcPopup>.Instance.ClosePopup(_key);
		if (closeAction != null) {
			closeAction();
		}
	}

	void OnDestroy() {
		foreach(Transform child in _buttonContainer.transform){
			Button b = child.gameObject.GetComponent<Button>();
			if (b != null) {
				b.onClick.RemoveAllListeners();
			}
		}
		closeAction = null;
	}
}

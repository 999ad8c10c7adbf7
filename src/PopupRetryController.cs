/*
 * Shows a message with a retry button. OnRetry both binds the button and stores the action, so
 * back press retries too, and it falls back to the base behavior when no action is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupRetryController : CanvasPopupController {

	[SerializeField]
	protected Text _message;

	[SerializeField]
	private Button _retry;

	private UnityAction _retryAction;

	void OnDestroy() {
		AddActionToButton (null, _retry);
		_retryAction = null;
	}

	public string message {
		set {
			_message.text = value;
		}
	}

	public UnityAction OnRetry {
		set {
			_retryAction = value;
			AddActionToButton (value, _retry);
		}
	}

	override protected void OnBackPressed() {
		if (_retryAction != null) {
			_retryAction();
		} else {
			base.OnBackPressed();
		}
	}
}

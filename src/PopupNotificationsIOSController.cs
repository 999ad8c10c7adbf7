/*
 * Holds an optional quit callback set by Configure, runs it from Quit, and clears it on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupNotificationsIOSController : CanvasPopupController {
	private UnityAction _onQuit;

	void OnDestroy() {
		_onQuit = null;
	}

	public void Configure(UnityAction OnQuit = null) {
		_onQuit = OnQuit;
	}

	public void Quit() {
		if (_onQuit != null) {
			_onQuit();
		}
	}
}

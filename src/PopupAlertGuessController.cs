/*
 * Two-choice popup in which each button runs its optional callback from Configure and then always
 * asks SvcPopup to close the popup by its object name.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupAlertGuessController : CanvasPopupController {
    
	private UnityAction _onGuest;
	private UnityAction _onFacebook;

	public void Configure(UnityAction onGuest, UnityAction onFacebook)
	{
		_onGuest = onGuest;
		_onFacebook = onFacebook;
	}

	public void OnGuestClick()
	{
		if(_onGuest != null)
		{
			_onGuest();
		}
		_onQuit();
	}

	public void OnFacebookClick()
	{
		if(_onFacebook != null)
		{
			_onFacebook();
		}
		_onQuit();
	}
	
	private void _onQuit()
	{
		Svc<SvcPopup>.Instance.ClosePopup(key);
	}
}

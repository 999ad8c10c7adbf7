/*
 * Handles account recovery. checkRecoveryAvailable reads the config options and raises
 * onRecoveryEnableChange with their showRecovery flag, or false if loading fails. onClickRecovery
 * shows a confirmation popup, and confirming calls the recovery endpoint. On success the service
 * logs out and, once the logout succeeds, logs back in; a failure logs the error and closes the
 * popup.
 */
using System;
using com.selrilio.core.services;
using network;
using wordox.game.util;
using wordox.model.dto;
using wordox.services;

public class SvcPlayerRecovery : Svc<SvcPlayerRecovery>
{
	private AuthService _authService;
	private static readonly string POPUP_RECOVERY_KEY = "PopupRecoveryAccount";

	private SvcPlayerRecovery()
	{
		_authService = ServiceRepository.GetService<AuthService>(true);
	}

	/// <summary>
	/// The empty handler means Invoke always has a delegate to call, even when no one has
	/// subscribed.
	/// </summary>
	public event Action<Boolean> onRecoveryEnableChange = (a) => { };

	public void checkRecoveryAvailable()
	{
		SvcConfigOptions.Instance.GetDataNowOrLater(
			response => { onRecoveryEnableChange.Invoke(response.showRecovery);},
			() => {onRecoveryEnableChange.Invoke(false);},
			false
		);
	}

	public void onClickRecovery()
	{
		_showPopupConfirmationRecovery();
	}

	private void _showPopupConfirmationRecovery()
	{
		Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(
			POPUP_RECOVERY_KEY,
			LocaleUtils.Get("Txt.Popup.Recovery.Account.Title"),
			LocaleUtils.Get("Txt.Popup.Recovery.Account.Content"),
			_playerConfirmRecovery,
			null,
			_playerCancelRecovery,
			null,
			null,
			false);
	}

	private void _playerConfirmRecovery()
	{
		SvcNetworkServices.Instance.RecoveryPlayer(
			this.onSuccess, 
			this.onFailure
			);
	}

	private void _playerCancelRecovery()
	{
		Svc<SvcPopup>.Instance.ClosePopup(POPUP_RECOVERY_KEY, false);

	}

	private void onSuccess(RecoveryResponseDto response)
	{
		// The handlers are attached before logout() so a logout event raised during that call is
		// still caught. Each handler detaches both, so they act once per recovery.
		_authService.onLogoutSuccess += _onLogoutSuccess;
		_authService.onLogoutFailed += _onLogoutFail;
		_authService.logout();
		Svc<SvcPopup>.Instance.ClosePopup(POPUP_RECOVERY_KEY, true);
	}

	private void _onLogoutFail(string fail) {
		_authService.onLogoutSuccess -= _onLogoutSuccess;
		_authService.onLogoutFailed -= _onLogoutFail;
	}

	private void _onLogoutSuccess() {
		_authService.onLogoutSuccess -= _onLogoutSuccess;
		_authService.onLogoutFailed -= _onLogoutFail;
		_authService.login();
	}

	private void onFailure(ErrorResponseDto error)
	{
		this.LogError("Fail player recovery, code: {0}, msg: {1}", error.code, error.message);
		Svc<SvcPopup>.Instance.ClosePopup(POPUP_RECOVERY_KEY, false);
	}
}

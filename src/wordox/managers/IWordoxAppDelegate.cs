/*
 * App-level callbacks: back button, pause state, remote notifications, login success or failure,
 * response errors and initialization parameters, plus an enabled flag; LoginErrorType comes in
 * through the static using of AuthService.
 */
using System.Collections.Generic;
using static wordox.services.AuthService;
using wordox.model.dto;
using wordox.model.push;

namespace wordox.managers
{
	public interface IWordoxAppDelegate
	{
		bool enabled { get; set; }

		void OnBackClicked();
		void OnPaused (bool paused);
		void OnRemoteNotification (WordoxPushNotification notification);
		void onWordoxLoginSuccess();
		void onWordoxLoginFailed(LoginErrorType type, ErrorResponseDto errRespDto);
		void onResponseError(ErrorResponseDto errRespDto);
		void setInitParameters(Dictionary<string, string> initParams);
	}
}

/*
 * Turns a failed remote response into a reaction the user sees. handleError classifies the error
 * code against fixed code lists, logs it and raises an analytics event. It then shows a localized
 * error popup, shows one whose dismissal logs out or returns to the "Home" level, forces a logout
 * with no popup, or only logs. Responses with a null body or code, and codes in no list, get a
 * plain popup.
 */
using com.selrilio.core.services;
using com.selrilio.core.utils;
using wordox.game.util;
using network;
using wordox.common;
using wordox.globals;
using wordox.model.dto;
using wordox.services;
using wordox.utils;

namespace wordox.managers
{
public class ErrorResponseHandler : IErrorResponseHandler
{
	protected readonly AuthService _authService;
	protected readonly WordoxAppRoot _app;

	public ErrorResponseHandler()
	{
		_app = WordoxAppRoot.root;
		_authService = ServiceRepository.GetService<AuthService>(true);
	}


	#region error codes dictionary

	enum ErrorMessageCategory
	{
		NONE,
		OK,
		OK_TO_LOGOUT,
		FORCED_LOGOUT,
		OK_REDIRECT_TO_MENU,
		LOG_ONLY,
	}

	private static readonly string[] CODES_OK = new string[]
	{
		"GA0001",
		"ID1002",
		"ID1004"
	};
	private static readonly string[] CODES_LOGOUT_FORCED = new string[]
	{
		"ID1001",
		"ID1005",
		"ID1006"
	};
	private static readonly string[] CODES_LOGOUT = new string[0];
	private static readonly string[] CODES_LOGONLY = new string[0];
	private static readonly string[] CODES_GO_TO_MENU = new []
	{
		"ID1000"
	};
	#endregion

	#region IErrorResponseHandler

	public void handleError(ErrorResponseDto errRespDto)
	{
		var category = getCategory(errRespDto);

		// Logging and the analytics event come before the app check, so they still happen when
		// there is no app root.
		logError(errRespDto);

		if (errRespDto != null)
			WordoxEvents.errorCodeEvent(errRespDto.code);
		else
			WordoxEvents.errorNullNetworkResponseEvent(-1);

		if (_app == null)
		{
			return;
		}

		string errorMess = LocaleUtils.GetError(errRespDto, 200, string.Empty);

        if (ConfigManager.DEBUG_ENABLED)
        {
            // Debug builds append the short log string, the category and the code; other builds
            // append only the code. In both cases "-9" is shown when the response is null.
            if (errorMess != null)
                errorMess += string.Format("\n<color=silver>Remote request failed ({1}) : \ndtoCode={0}\nerror code={2}</color>", errRespDto != null ? errRespDto.ToShortLogString() : "null", category.ToString(), errRespDto != null ? errRespDto.code : "-9");
        }
        else if (errorMess != null)
            errorMess += string.Format("\n<color=silver>error code={0}</color>", errRespDto != null ? errRespDto.code : "-9");

		switch (category)
		{
			// A forced logout shows no popup: spinners are removed and the network service is
			// flushed before the session is logged out with clearing.
			case ErrorMessageCategory.FORCED_LOGOUT:
				Svc<SvcSpinner>.Instance.removeAllSpinners(true);
				Svc<SvcNetwork>.Instance.Flush();
				_authService.logoutWithClear();
				break;

			case ErrorMessageCategory.OK_TO_LOGOUT:
				_app.showErrorCanvasPopup(errorMess, () => _authService.logout());
				break;

			case ErrorMessageCategory.OK_REDIRECT_TO_MENU:
				// Code "ID1000" lands here, and the popup's callback switches to the "Home" level.
				_app.showErrorCanvasPopup(errorMess, () => _app.switchToLevel("Home"));
				break;

			case ErrorMessageCategory.LOG_ONLY:
				//do nothing
				break;

			default: // OK
				_app.showErrorCanvasPopup(errorMess);
				break;
		}

	}

	public void logError(ErrorResponseDto dto)
	{
		UnityEngine.Debug.LogErrorFormat("Remote request failed dtoCode={0}", dto != null ? dto.ToShortLogString() : "null");
	}

	#endregion

	#region utils

	static ErrorMessageCategory getCategory(ErrorResponseDto resp)
	{
		// Lists are checked in this order, so a code found in more than one list takes the first
		// match. For example, "ID1001" yields FORCED_LOGOUT.
		if (resp != null && resp.code != null)
		{
			if (CODES_LOGONLY.Contains(resp.code))
				return ErrorMessageCategory.LOG_ONLY;

			if (CODES_OK.Contains(resp.code))
				return ErrorMessageCategory.OK;

			if (CODES_LOGOUT_FORCED.Contains(resp.code))
				return ErrorMessageCategory.FORCED_LOGOUT;

			if (CODES_LOGOUT.Contains(resp.code))
				return ErrorMessageCategory.OK_TO_LOGOUT;

			if (CODES_GO_TO_MENU.Contains(resp.code))
				return ErrorMessageCategory.OK_REDIRECT_TO_MENU;

			if (resp.code.StartsWith("FB"))
					return ErrorMessageCategory.OK;
		}
		// default
		return ErrorMessageCategory.OK;
	}

	#endregion
}
}

/*
 * Unity component that, once started, registers itself as the app root's delegate and reacts to
 * the login outcome. On login success it opens the entry view. On login failure it logs a warning
 * and returns to the Login scene. On a response error it also shows a localised error popup before
 * switching to Login. The other delegate callbacks do nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using wordox.managers;
using wordox.model;
using wordox.model.dto;
using wordox.model.push;
using wordox.game;
using wordox.services;
using wordox.globals;
using wordox.game.util;
using DG.Tweening;

[AddComponentMenu("Wordox/Views/Startup")]
[RequireComponent(typeof(WordoxAppRoot))]
public class Startup : MonoBehaviour, IWordoxAppDelegate {

	private WordoxAppRoot _app;

	void Start () {
		Screen.fullScreen = false;
		// Reads the static root instance instead of the component attached to this object.
		// Callbacks raised before Start has run cannot reach this delegate.
		_app = WordoxAppRoot.root;
		_app.appDelegate = this;
    }

    public void onWordoxLoginSuccess() {
        _app.switchToEntryView();
    }

    public void onWordoxLoginFailed(AuthService.LoginErrorType type ,ErrorResponseDto errRespDto) {
        Debug.LogWarningFormat("login failed ({0}) : {1} - ", type, errRespDto);
        _app.switchToLevel(AppGlobals.LEVEL_LOGIN);
    }

    public void OnBackClicked () {
	}

	public void OnPaused(bool paused) {
	}

    public void OnRemoteNotification(WordoxPushNotification notification) {
    }

    public void onResponseError(ErrorResponseDto errRespDto) {
        Debug.LogWarningFormat("login onResponseError ({0})", errRespDto);        

        // Gets the localised error text for the response; its result is shown in the popup below.
        String message = LocaleUtils.GetError(errRespDto, 200, string.Empty);
        _app.showErrorCanvasPopup(message);        
        // The popup is shown before the scene switch.
        _app.switchToLevel(AppGlobals.LEVEL_LOGIN);
    }

    public void setInitParameters(Dictionary<string, string> initParams) {
    }
}

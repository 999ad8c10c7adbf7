/*
 * Lazily created singleton that holds the local player, the user settings and the current
 * GameContext, and mirrors the player and settings into UserData. Construction loads both from
 * storage and saves the settings on every change. Each loaded or assigned Player gets handlers
 * that save it when its name, token, login flag or picture changes. OnLocalPlayerChanged fires
 * only when the player id changes or the player is cleared, and reset wipes storage and reloads.
 */
using System;

using UnityEngine;

using wordox.globals;
using wordox.utils;
using wordox.model;
using wordox.model.dto;
using wordox.game.util;








namespace wordox.model {
  public class AppContext {
    
    public event Action OnLocalPlayerChanged = () => {};
    public event Action _onNewGameContext = () => {};

    private static AppContext s_instance;

    private Player _localPlayer;
    private readonly UserSettings _userSettings = new UserSettings();

    #region ADD other model to this context FOR EASY ACCESS

    public GameContext gameContext;

    #endregion

    /// <summary>
    /// Private, so the only instance comes from the instance property.
    /// </summary>
    private AppContext() {
      loadLocalPlayer();
      loadUserSettings();
      _userSettings.OnChanged += (kind) => saveUserSettings();
    }

    /// <summary>
    /// The handlers attach to the Player object itself, so each new Player needs this call; a null
    /// player is skipped.
    /// </summary>
    private void addHandlers() {
      if (_localPlayer == null)
        return;

      _localPlayer.onFbAccessTokenChanged += () => saveLocalPlayer();
      _localPlayer.onNameChanged += () => saveLocalPlayer();
      _localPlayer.onLoginFlagChanged += (v) => saveLocalPlayer();
      _localPlayer.onPictureUrlChanged += () => saveLocalPlayer();
    }

    /// <summary>
    /// Returns false and clears the cached player when UserData holds none (missing, or playerId
    /// zero or below); otherwise it builds a fresh Player from storage. Going from no player to
    /// stored id 42 raises OnLocalPlayerChanged, while reloading id 42 replaces the object
    /// silently.
    /// </summary>
    private bool loadLocalPlayer() {
      var userData = UserData.instance;
      if (userData == null || userData.playerId <= 0) {
        var hadLocalPlayer = localPlayerId != 0;
        _localPlayer = null;
        if (hadLocalPlayer) {
          OnLocalPlayerChanged();
        }
        return false;
      }

      var oldLocalPlayerId = localPlayerId;

      _localPlayer = new Player(userData.name, userData.playerId, userData.publicId, userData.userId, userData.fbAccessToken, userData.loginFlag, false);
      _localPlayer.SetPictureUrl(userData.pictureUrl, userData.pictureLargeUrl);
      addHandlers();

      if (oldLocalPlayerId != userData.playerId) {
        OnLocalPlayerChanged();
      }
      return true;
    }

    /// <summary>
    /// Without a player every field is written as empty or zero, so a later loadLocalPlayer sees
    /// playerId 0 and loads no player.
    /// </summary>
    private void saveLocalPlayer() {
      var userData = UserData.instance;
      if (_localPlayer != null) {
        userData.name = _localPlayer.name;
        userData.playerId = _localPlayer.playerId;
        userData.userId = _localPlayer.userId;
        userData.publicId = _localPlayer.publicId;
        userData.fbAccessToken = _localPlayer.fbAccessToken;
        userData.loginFlag = _localPlayer.loginFlag;
        userData.pictureUrl = _localPlayer.pictureUrl;
        userData.pictureLargeUrl = _localPlayer.pictureLargeUrl;
      } else {
        userData.name = string.Empty;
        userData.playerId = 0;
        userData.userId = 0;
        userData.publicId = string.Empty;
        userData.fbAccessToken = string.Empty;
        userData.loginFlag = false;
        userData.pictureUrl = string.Empty;
        userData.pictureLargeUrl = string.Empty;
      }
      UserData.Save();
    }

    /// <summary>
    /// The locale falls back to the device locale, and the game language falls back to that locale;
    /// a null result leaves the setting's current value.
    /// </summary>
    private void loadUserSettings() {
      var locale = UserData.GetString("settings.LOCALE", LocaleUtils.GetDeviceLocaleCode());
      var gameLocale = UserData.GetString("settings.GAME_LANG_LOCALE", locale);

      if (locale != null) {
        _userSettings.locale = locale;
      }
      if (gameLocale != null) {
        _userSettings.gameLocale = gameLocale;
      }
    }

    private void saveUserSettings() {
      UserData.SetString("settings.LOCALE", _userSettings.locale);
      UserData.SetString("settings.GAME_LANG_LOCALE", _userSettings.gameLocale);
    }


    #region CONTEXT API DECLARATION

    public static AppContext instance {
      get {
        if (s_instance == null)
          s_instance = new AppContext();

        return s_instance;
      }
    }

    public long localPlayerId {
      get {
        return _localPlayer != null ? _localPlayer.playerId : 0;
      }
    }

    public long localUserId {
      get {
        return _localPlayer != null ? _localPlayer.userId : 0;
      }
    }
       
    public Player localPlayer {
      get {
        return _localPlayer;
      }

      // Assigning the same instance does nothing; otherwise the player is stored and saved, and
      // OnLocalPlayerChanged is raised when it is cleared or its id differs from the old one.
      set {
        if (value == _localPlayer)
          return;


        var oldLocalPlayerId = localPlayerId;

        _localPlayer = value;
        addHandlers();

        saveLocalPlayer();

        if (value == null || oldLocalPlayerId != value.playerId) {
          OnLocalPlayerChanged();
        }
      }
    }

    public UserSettings userSettings {
      get {
        return _userSettings;
      }
    }

    public void invalidateCaches() {
    }

    /// <summary>
    /// The inventory service is queried only when the local player is valid.
    /// </summary>
    public bool isStopAdsEnabled {
      get {
        return Player.isValid(_localPlayer) && Svc<SvcPlayerInventory>.Instance.stopAds;
      }
    }

    /// <summary>
    /// Replaces any previous game context and notifies listeners.
    /// </summary>
    public GameContext setupGameContext(GameDataWithReplayResponseDto gameDto) {
      gameContext = new GameContext(gameDto);
      _onNewGameContext();
      return gameContext;
    }

    public void reset() {
      Debug.LogWarningFormat("full reset");
      UserData.Reset();
      // After Reset, the UserData player id is expected to be 0 or below, which clears the player
      // here. OnLocalPlayerChanged fires only if a player with an id was loaded.
      loadLocalPlayer();
      loadUserSettings();
    }

    #endregion
  }
}

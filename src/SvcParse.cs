/*
 * Keeps one Parse installation record per player in step with the device's push token and a set of
 * profile and purchase fields. RegisterPushForPlayer selects the player and marks a save as
 * pending. The event methods (purchases, words played, name change, game list) write fields into
 * the cached installation object, and some of them also mark a save as pending. FixedUpdate waits
 * until the cooldown has passed and a device token is available, then loads or creates the
 * installation, fills it through UpdateObject and saves it asynchronously. The installation's
 * object id is kept in PlayerPrefs under a per-player key so that later sessions reuse the same
 * record.
 */
using System;
using com.selrilio.core.services;
using Parse;
using unity.uCommons.notifications;
using UnityEngine;
using wordox.model;

public class SvcParse : SvcCanvasContainer<SvcParse>
{
	private const string INSTALLATION_ID_KEY = "currentInstallation{0}";

	/// <summary>
	/// False means a save is pending. FixedUpdate checks it each step and sets it back to true
	/// before saving, so one pending flag yields one save attempt.
	/// </summary>
	private bool tokenSent = true;
	/// <summary>
	/// Real time, in seconds since startup, before which FixedUpdate will not save. Starting at -1
	/// lets the first save through at once, and the value moves forward by the configured cooldown
	/// only after a successful save.
	/// </summary>
	private float nextTokenSentAvailability = -1f;
	private ParseObject _userInstallation;
	private string _userInstallationKey;
	private long _playerId;
	private INotificationService _notificationService;

	public SvcParse()
	{
		containerTag = "Canvas";
	}

	protected override string GetLogColor()
	{
		return "#5899FDFF";
	}

	public void Init()
	{
		ParseClient.Initialize(ConfigManager.PARSE_APP_ID, ConfigManager.PARSE_DOTNET_KEY);
	}

	public void ChangePushAvailability()
	{
		tokenSent = false;
	}

	public void CoinsBought()
	{
		UpdateInstallationData("buyCoins", DateTime.UtcNow);
		// payingUser is forced so the purchase gets saved. UtcNow differs on each call, so the
		// equality check in UpdateInstallationData rarely matches it.
		UpdateInstallationData("payingUser", DateTime.UtcNow, true);
	}

	public void JokerBought()
	{
		UpdateInstallationData("buyJoker", DateTime.UtcNow);
		UpdateInstallationData("payingUser", DateTime.UtcNow, true);
	}

	public void PlayWord()
	{
		UpdateInstallationData("lastWordPlayed", DateTime.UtcNow);
	}

	public void ChangeName()
	{
		UpdateInstallationData("hasOwnName", true);
	}

	private void UpdateInstallationData(string name, object value, bool forceUpdate = false)
	{
		// Until FixedUpdate creates or loads the installation, changes are dropped rather than
		// queued.
		if (_userInstallation == null)
		{
			return;
		}

		// Writing an identical value is skipped, so repeated calls with the same data neither
		// change the object nor mark a save as pending.
		if (_userInstallation.ContainsKey(name) && _userInstallation[name].Equals(value))
		{
			return;
		}

		_userInstallation[name] = value;
		// A normal change leaves tokenSent as it is, so it only goes out with the next save;
		// forceUpdate marks it pending so FixedUpdate saves it.
		tokenSent = tokenSent && !forceUpdate;
	}

	public void ListGamesLoaded(bool hasGameWithFriend, bool hasGamePassAndPlay, int nbCurrentGames)
	{
		if (_userInstallation == null)
		{
			return;
		}

		UpdateInstallationData("hasGameWithFriend", hasGameWithFriend);
		UpdateInstallationData("hasGamePassAndPlay", hasGamePassAndPlay);

		var forceUpdate = false;
		var keyContains = _userInstallation.ContainsKey("nbCurrentGames");
		var nbFromParse = -1;
		if (keyContains && int.TryParse(_userInstallation["nbCurrentGames"].ToString(), out nbFromParse))
		{
			// A save is forced only when the count crosses zero. Stored 0 and now 2, or stored 3
			// and now 0, forces one; stored 3 and now 5 only updates the field. A stored value
			// that does not parse as an int leaves forceUpdate false.
			forceUpdate = nbFromParse == 0 && nbCurrentGames > 0 || nbFromParse > 0 && nbCurrentGames == 0;
		}
		else if (!keyContains)
		{
			// No count has been stored yet, so the first one is pushed.
			forceUpdate = true;
		}
		UpdateInstallationData("nbCurrentGames", nbCurrentGames, forceUpdate);
	}

	private string GetToken()
	{
		string token = null;

		// The notification service is looked up lazily and cached once found.
		if (_notificationService == null)
		{
			_notificationService = ServiceRepository.TryGetService<INotificationService>();
		}
		// Returns null while the service is missing, not initialized or still UNINITIALIZED for
		// registration, and FixedUpdate then keeps the save pending.
		if (_notificationService != null
		    && _notificationService.IsInitialized()
		    && _notificationService.GetRegistrationStatus() != DevicePushRegistrationStatus.UNINITIALIZED)
		{
			token = _notificationService.GetDeviceToken();
		}
		return token;
	}

	public void RegisterPushForPlayer(Player pl)
	{
		_playerId = pl.playerId;
		_userInstallationKey = string.Format(INSTALLATION_ID_KEY, pl.playerId);
		// Clearing the cached installation makes the next save reload the object id stored under
		// this player's key, or create a new record.
		_userInstallation = null;
		tokenSent = false;
	}

	/// <summary>
	/// Runs only after GetToken returned a token, which means _notificationService is set, as the
	/// alertAllowed line needs. Coins and jokers are written only while the inventory service
	/// reports it is available.
	/// </summary>
	private void UpdateObject(ParseObject obj, string tokenString)
	{
		obj["deviceToken"] = tokenString;
		obj["appIdentifier"] = ConfigManager.BUNDLE_IDENTIFIER;
		obj["appName"] = ConfigManager.PRODUCT_NAME;
		obj["appVersion"] = ConfigManager.BUNDLE_VERSION;
		obj["parseDotNetVersion"] = "1.4.1";
		obj["playerId"] = _playerId.ToString();
		obj["deviceModel"] = SystemInfo.deviceModel;
		obj["locale"] = AppContext.instance.userSettings.locale;
		obj["soundEnabled"] = AppContext.instance.userSettings.soundEnabled;
		obj["stopPub"] = AppContext.instance.isStopAdsEnabled;
		obj["fbConnected"] = AppContext.instance.localPlayer.hasFBToken();
		if (Svc<SvcPlayerInventory>.Instance.IsAvailable)
		{
			obj["coins"] = Svc<SvcPlayerInventory>.Instance.coinsCount;
			obj["jokers"] = Svc<SvcPlayerInventory>.Instance.jokerCount;
		}
		obj["alertAllowed"] = _notificationService.IsAlertNotificationAllowed();
		obj["deviceType"] = "android";
		obj["pushType"] = "gcm";
		obj["GCMSenderId"] = ConfigManager.GCM_SENDER_ID;
	}

		#region Mono

	public override void FixedUpdate()
	{
		if (!tokenSent && nextTokenSentAvailability < Time.realtimeSinceStartup)
		{
			string tokenString = GetToken();
			if (!string.IsNullOrEmpty(tokenString))
			{
				// Marked as sent before the async save starts, so later steps do not start another
				// save while this one runs. A failed save does not set the flag back, so the next
				// attempt waits for another change that marks a save as pending.
				tokenSent = true;
				if (_userInstallation == null)
				{
					if (PlayerPrefs.HasKey(_userInstallationKey))
					{
						var _userInstallationObject = PlayerPrefs.GetString(_userInstallationKey);
						// Refers to the stored record by id without fetching it, and UpdateObject
						// then overwrites its fields before saving.
						_userInstallation = ParseObject.CreateWithoutData("_Installation", _userInstallationObject);
					}
					else
					{
						_userInstallation = new ParseObject("_Installation");
						// A new installation gets a channels list holding one empty string.
						_userInstallation.AddToList("channels", string.Empty);
					}
				}
				UpdateObject(_userInstallation, tokenString);
				try
				{
					_userInstallation.SaveAsync()
					.OnMainThread()
					.Then(
						t =>
						{
							// The callback runs on the main thread. The object id is persisted,
							// and the cooldown started, only when the task completed and Parse
							// assigned an id.
							if (t != null && t.IsCompleted && _userInstallation.ObjectId != null)
							{
								PlayerPrefs.SetString(_userInstallationKey, _userInstallation.ObjectId);
								nextTokenSentAvailability = Time.realtimeSinceStartup + Svc<SvcConfigManager>.Instance.ParseCooldown;
								LogWarning("saving token to parse succeed");
							}
							else
							{
								LogWarning("saving token to parse failed");
							}
						});
				}
				catch (Exception ex)
				{
					LogWarning("saving token to parse failed with exception {0}", ex.Message);
				}
			}
		}
	}

	#endregion
}

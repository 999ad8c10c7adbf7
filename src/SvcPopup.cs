/*
 * Manages a stack of modal popups drawn inside a tagged container over the main view. Each Show
 * method loads a prefab from Resources through InstantiatePopupPrefab, which parents it under the
 * container, gives it a key, pauses the current top popup and appends the new one to the active
 * list. ShowPopup then activates the popup and blocks input to the view. Closing by key runs Valid
 * or Cancel on the controller, removes it and unpauses the new top. PopupClosed destroys the
 * object and unblocks the view once no popup remains. Start must run before any popup is shown,
 * since it resolves the view canvas group and the mask.
 */
using System.Collections.Generic;
using commons.system;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using System;
using unity.uCommons.store;
using UnityEngine.Events;
using wordox.game.util;
using wordox.globals;
using wordox.model.dto;
using UnityEngine.UI;
using UnityEngine;

public class SvcPopup : SvcCanvasContainer<SvcPopup>
{
	private const string ALERT_GUEST_POPUP_KEY = "ALERT_GUEST_POPUP_KEY";
	private const string ASK_GIFT_KEY = "AskGift";
	private const string SEND_GIFT_KEY = "SendGift";
	private const string NOTIFICATION_KEY = "NotificationIOSPopup";
	private const string FIRST_WORD_KEY = "FirstWordPopupKey";
	private const string ELO_POPUP_ONCE_KEY = "Elo_Explain_Popup_Once";
	private const string ELO_POPUP_KEY = "Elo_Explain_Popup";
	private const string HOF_CONGRATS_POPUP_KEY = "HallOfFame_Congrats_Popup_Key";
	private const string LEVEL_UP_POPUP_KEY = "LevelUp_Popup";
	private const string LEAGUE_PRESENTATION_POPUP_KEY = "LeaguePresentation_Popup";
	private const string LEAGUE_ENDOFLEAGUE_POPUP_KEY = "LeagueEndOfLeague_Popup";
	private const string FACEBOOK_GAME_REWARD_INVITATION_POPUP_KEY = "FACEBOOK_GAME_REWARD_INVITATION_POPUP_KEY";

	/// <summary>
	/// Active popups in opening order, with the last element as the top one. Lookups by key return
	/// the first match.
	/// </summary>
	private readonly List<CanvasPopupController> _activePopups = new List<CanvasPopupController>(4);
	/// <summary>
	/// Canvas group of the object tagged ViewContainer. Its raycast blocking is switched off while
	/// popups are shown.
	/// </summary>
	private CanvasGroup _viewCanvasGroup;
	/// <summary>
	/// First Image found under the popup container, enabled while popups are shown.
	/// </summary>
	private Image _viewVisualMask;

	public SvcPopup()
	{
		containerTag = "PopupContainer";
	}

	protected override string GetLogColor()
	{
		return "olive";
	}

	public override void Start()
	{
		base.Start();
		_viewCanvasGroup = GameObject.FindGameObjectWithTag("ViewContainer").GetComponent<CanvasGroup>();
		_viewVisualMask = _container.GetComponentInChildren<Image>();
		// The container starts hidden and the view interactive until a popup is shown.
		_container.SetActive(false);
		_SetViewInteractable(true);
	}

	#region List of popups

	private void AddPopup(CanvasPopupController cpc)
	{
		// A popup with the same key is closed immediately first, so each key appears at most once
		// in the list.
		if (ContainsPopup(cpc.key))
		{
			LogError("AddPopup : popup {0} already present !!!", cpc.key);
			ClosePopupImmediatly(cpc.key);
		}

		_activePopups.Add(cpc);
	}

	private void RemovePopup(CanvasPopupController cpc)
	{
		// The check goes by key, while Remove goes by reference.
		if (!ContainsPopup(cpc.key))
		{
			LogError("RemovePopup : popup not present !!!");
			return;
		}
		_activePopups.Remove(cpc);
	}

	public bool ContainsPopup(string key)
	{
		foreach (CanvasPopupController cpc in _activePopups)
		{
			if (cpc.key.Equals(key))
			{
				return true;
			}
		}
		return false;
	}

	private bool HasActivePopup()
	{
		return _activePopups.Count > 0;
	}

	private CanvasPopupController GetTopPopup()
	{
		var nbPopups = _activePopups.Count;
		if (nbPopups == 0)
		{
			return null;
		}
		// The most recently added popup is the top one.
		return _activePopups[nbPopups - 1];
	}

	private CanvasPopupController GetPopupByKey(string key)
	{
		foreach (CanvasPopupController cpc in _activePopups)
		{
			if (cpc.key.Equals(key))
			{
				return cpc;
			}
		}
		return null;
	}

	#endregion

	#region Instantiate popup

	private T InstantiatePopupPrefab<T>(string prefabPath, string popupKey) where T : CanvasPopupController
	{
		// The prefab must carry a component of type T. The key is assigned before AddPopup so that
		// the duplicate check sees it.
		var prefab = Resources.Load(prefabPath, typeof(GameObject));
		var popupGo = Instantiate(prefab) as GameObject;

		var controller = popupGo.GetComponent<T>();
		controller.gameObject.transform.SetParent(_container.transform, false);
		controller.key = popupKey;

		// The current top is paused before the new controller is added; otherwise GetTopPopup
		// would already return the new one.
		PauseTopPopup();
		AddPopup(controller);

		controller.AddBackButtonListener();

		return controller;
	}

	private PopupMessageController InstantiateMessagePrefab(string popupKey, string message, UnityAction OnValid = null, string validText = null, UnityAction OnCancel = null, string cancelText = null, UnityAction OnQuit = null, bool boldable = false)
	{
		// boldable only picks a different message prefab, and both are configured the same way.
		var url = boldable ? "prefabs/Popups/PopupBoldableMessagePrefab" : "prefabs/Popups/PopupMessagePrefab";
		var controller = InstantiatePopupPrefab<PopupMessageController>(url, popupKey);
		controller.message = message;
		controller.Configure(OnValid, validText, OnCancel, cancelText, OnQuit);

		return controller;
	}

	#endregion

	#region Show Popup

	private void ShowPopup(string key)
	{
		ShowPopup(GetPopupByKey(key));
	}

	private void ShowPopup(CanvasPopupController cpc)
	{
		// Each shown popup disables the view and activates the container. Only PopupClosed
		// re-enables the view, and only once the list is empty.
		cpc.Active = true;
		_SetViewInteractable(false);
	}

	private void PauseTopPopup()
	{
		CanvasPopupController pc = GetTopPopup();
		if (pc != null)
		{
			pc.Pause();
		}
	}

	private void UnPauseTopPopup()
	{
		CanvasPopupController pc = GetTopPopup();
		if (pc != null)
		{
			pc.UnPause();
		}
	}

	public void ShowConfirmationMessagePopup(string popupKey, string title, string message, UnityAction OnValid)
	{
		// Uses a single localized OK label, and the title goes into the confirmation title field,
		// whereas the error variants fill the error title field.
		var controller = InstantiateMessagePrefab(popupKey, message, OnValid, LocaleUtils.Get("Txt.Popup.Buttons.Ok"), null, null, null, false);
		controller.confirmationTitle = title;
		ShowPopup(controller);
	}

	public void ShowErrorMesagePopup(string popupKey, string title, string message, UnityAction OnValid)
	{
		var controller = InstantiateMessagePrefab(popupKey, message, OnValid, LocaleUtils.Get("Txt.Popup.Buttons.Ok"), null, null, null, false);
		controller.errorTitle = title;
		ShowPopup(controller);
	}

	public void ShowBlockerErrorMesagePopup(string popupKey, string title, string message)
	{
		// Same as the error popup, but passes no callbacks or button labels to Configure.
		var controller = InstantiateMessagePrefab(popupKey, message, null, null, null, null, null, false);
		controller.errorTitle = title;
		ShowPopup(controller);
	}

	public void ShowRetryPopup(string popupKey, string title, string message, UnityAction OnRetry)
	{
		var controller = InstantiatePopupPrefab<PopupRetryController>("prefabs/Popups/PopupRetryPrefab", popupKey);
		controller.title = title;
		controller.message = message;

		// The callback is assigned only when one is given, so a null argument keeps whatever the
		// controller already holds.
		if (OnRetry != null)
		{
			controller.OnRetry = OnRetry;
		}

		ShowPopup(controller);
	}

	public void ShowAskConfirmationPopup(string popupKey, string title, string message, UnityAction OnValid, string validText, UnityAction OnCancel, string cancelText = null, UnityAction OnQuit = null, bool boldable = false)
	{
		// Null or empty labels fall back to the localized default valid and cancel texts.
		if (string.IsNullOrEmpty(validText))
		{
			validText = LocaleUtils.Get("Txt.Popup.Buttons.DefaultValid");
		}
		if (string.IsNullOrEmpty(cancelText))
		{
			cancelText = LocaleUtils.Get("Txt.Popup.Buttons.DefaultCancel");
		}
		var controller = InstantiateMessagePrefab(popupKey, message, OnValid, validText, OnCancel, cancelText, OnQuit, boldable);
		controller.title = title;
		ShowPopup(controller);
	}

	public void ShowMultipleChoicePopup(string popupKey, string title, string message, bool isCloseEnable, params commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityAction>[] buttonParams)
	{
		var controller = InstantiatePopupPrefab<PopupMultipleController>("prefabs/Popups/PopupMultiplePrefab", popupKey);
		controller.title = title;
		controller.message = message;
		// Sets the key again; InstantiatePopupPrefab already assigned the same value.
		controller.key = popupKey;
		controller.isCloseEnable = isCloseEnable;

		foreach (var tuple in buttonParams)
		{
			// The tuple holds text, button type and action, and AddButton receives them as text,
			// action, then type.
			controller.AddButton(
				tuple.Item1,
				tuple.Item3,
				tuple.Item2);
		}

		ShowPopup(controller);
	}

	public T ShowPrefabPopup<T>(string popupKey, string prefabPath) where T : CanvasPopupController
	{
		var controller = InstantiatePopupPrefab<T>(prefabPath, popupKey);
		ShowPopup(controller);
		return controller as T;
	}

	public void ShowWrongWordUseJokers(UnityAction pOnPass, UnityAction pOnBuy, EPlayerColor color, string wrongword = "", UnityAction pOnUseFirst = null, bool pVideoBonus = false)
	{
		// Keyed by the controller's own KEY constant, so a second call replaces an open one
		// through AddPopup's duplicate check.
		var popup = InstantiatePopupPrefab<PopupWrongWordUseJokersController>("prefabs/Popups/PopupWrongWordUseJokersPrefab", PopupWrongWordUseJokersController.KEY);
		popup.Configure(pOnPass, pOnBuy, color, wrongword, pOnUseFirst, pVideoBonus);
		ShowPopup(popup);
	}

	public void ShowFirstWrongWordUseJokers(UnityAction OnClick, EPlayerColor color, bool useFreeJoker, string wrongword = "")
	{
		var popup = InstantiatePopupPrefab<PopupFirstWrongWordController>("prefabs/Popups/PopupFirstWrongWordPrefab", PopupFirstWrongWordController.KEY);
		popup.Configure(OnClick, wrongword, color, useFreeJoker);
		ShowPopup(popup);
	}

	public void ShowPostPurchasePopup(IStoreProduct product, UnityAction oOnQuit = null)
	{
		var popup = InstantiatePopupPrefab<PopupPostPurchase>("prefabs/Popups/PopupPostPurchase", PopupPostPurchase.KEY);
		popup.Configure(product, oOnQuit);
		ShowPopup(popup);
	}

	public void ShowAlertGuest(UnityAction oOnGuest, UnityAction oOnFacebook)
	{
		var popup = InstantiatePopupPrefab<PopupAlertGuessController>("prefabs/Popups/PopupAlertGuestPrefab", ALERT_GUEST_POPUP_KEY);
		popup.Configure(oOnGuest, oOnFacebook);
		ShowPopup(popup);
	}

	public void ShowNoAdsPopup(string amount, UnityAction OnValid, UnityAction OnCancel)
	{
		var popup = InstantiatePopupPrefab<PopupNoAdsController>("prefabs/Popups/PopupNoAdsPrefab", PopupNoAdsController.KEY);
		popup.price = amount;
		if (OnValid != null)
		{
			popup.OnValid = OnValid;
		}
		if (OnCancel != null)
		{
			popup.OnCancel = OnCancel;
		}
		ShowPopup(popup);
	}

	public void CloseNoAdsPopup(bool valid)
	{
		ClosePopup(PopupNoAdsController.KEY, valid);
	}

	public void CloseNoAdsPopupImmediatly(bool valid)
	{
		ClosePopupImmediatly(PopupNoAdsController.KEY, valid);
	}

	public void ShowLeagueCupPopup(int cupLevel)
	{
		var popup = InstantiatePopupPrefab<PopupLeagueCupController>("prefabs/Popups/PopupLeagueCupPrefab", PopupLeagueCupController.KEY);
		popup.Configure(cupLevel);
		ShowPopup(popup);
	}
	#endregion

	#region Gift Popup
	private void ShowGiftPopup(bool isAuto, bool isSend, string key)
	{
		// Automatic gift popups skip the Facebook permission check. Manual ones open from the
		// callback only when the state is GRANTED, and otherwise only log a warning.
		if (isAuto)
		{
			_ShowGiftPopup(isAuto, isSend, key);
		}
		else
		{
			Svc<SvcFacebook>.Instance.CheckGiftPermission(isSend, (SvcFacebook.FacebookPermissionState granted) =>
			{
				if (granted == SvcFacebook.FacebookPermissionState.GRANTED)
				{
					_ShowGiftPopup(isAuto, isSend, key);
				}
				else
				{
					LogWarning("Gift Popup : no permission");
				}
			});
		}
	}

	private void _ShowGiftPopup(bool isAuto, bool isSend, string key)
	{
		var popup = InstantiatePopupPrefab<PopupGiftController>("prefabs/Popups/PopupGiftPrefab", key);
		popup.SetGiftType(isSend, isAuto);
		ShowPopup(popup);
	}

	public bool IsGiftPopupOpened()
	{
		// Ask and send gift popups use separate keys, so either one being open counts.
		return ContainsPopup(ASK_GIFT_KEY) || ContainsPopup(SEND_GIFT_KEY);
	}

	public bool IsPopupOpened()
	{
		return _activePopups.Count > 0;
	}

	public void ShowAskGiftPopup(bool isAuto = false)
	{
		ShowGiftPopup(isAuto, false, ASK_GIFT_KEY);
	}

	public void CloseAskGiftPopup()
	{
		ClosePopup(ASK_GIFT_KEY, false);
	}

	public void ShowSendGiftPopup(bool isAuto = false)
	{
		ShowGiftPopup(isAuto, true, SEND_GIFT_KEY);
	}

	public void CloseSendGiftPopup()
	{
		ClosePopup(SEND_GIFT_KEY, false);
	}
	#endregion

	#region Notification iOS Popup
	public void ShowNotificationPopup(UnityAction OnQuit)
	{
		var popup = InstantiatePopupPrefab<PopupNotificationsIOSController>("prefabs/Popups/PopupNotificationPrefab", NOTIFICATION_KEY);
		popup.Configure(OnQuit);
		ShowPopup(popup);
	}

	public void CloseNotificationPopup()
	{
		ClosePopup(NOTIFICATION_KEY, false);
	}
	#endregion

	#region First Word Popup
	public void ShowFirstWordPopup(UnityAction OnQuit)
	{
		var popup = InstantiatePopupPrefab<PopupFirstWordController>("prefabs/Popups/PopupFirstWord", FIRST_WORD_KEY);
		popup.Configure(OnQuit);
		ShowPopup(popup);
	}

	public void CloseFirstWordPopup()
	{
		ClosePopup(FIRST_WORD_KEY, false);
	}
	#endregion

	#region Elo popup once/fiest game from old version
	public void ShowEloPopupOnce(UnityAction OnQuit)
	{
		// Preference key whose presence makes this method show its popup at most once.
		const string ELO_DISPLAY_POPUP_ONCE = "ELO_DISPLAY_POPUP_ONCE";
		var service = ServiceRepository.GetService<UserPreferenceService>(true);
		var elo = service.LoadValue(ELO_DISPLAY_POPUP_ONCE);
		if (elo == null)
		{
			// The flag is saved before the finished-game check, so a player with no finished game
			// at this moment never gets this popup later either.
			service.SaveValue(ELO_DISPLAY_POPUP_ONCE, "hasBeenDisplayed");
			// The result of HasFinishedGame is compared to zero, and only a positive value shows
			// the popup.
			if (Svc<SvcPlayerStats>.Instance.HasFinishedGame() > 0)
			{
				var popup = InstantiatePopupPrefab<PopupEloController>("prefabs/Popups/PopupEloPrefab", ELO_POPUP_ONCE_KEY);
				ShowPopup(popup);
				// Configure runs after ShowPopup here, unlike in the other Show methods.
				popup.Configure(OnQuit);
			}
		}
	}

	public void CloseEloPopupOnce()
	{
		ClosePopup(ELO_POPUP_ONCE_KEY, false);
	}

	public void ShowEloPopup(UnityAction OnQuit)
	{
		// Same controller type as the one-time popup but with a different prefab and key, so both
		// can be open together.
		var popup = InstantiatePopupPrefab<PopupEloController>("prefabs/Popups/PopupEloPrefabPlayerInfo", ELO_POPUP_KEY);
		popup.Configure(OnQuit);
		ShowPopup(popup);
	}

	public void CloseEloPopup()
	{
		ClosePopup(ELO_POPUP_KEY, false);
	}
	#endregion

	#region Hof
	public void ShowCongratulationsHOFPopup(UnityAction OnQuit, MedalTypeDto medalType, DateTime date)
	{
		var popup = InstantiatePopupPrefab<PopupCongratulationHOF>("prefabs/Popups/PopupMedalHallOfFame", HOF_CONGRATS_POPUP_KEY);
		popup.Configure(OnQuit, medalType, date);
		ShowPopup(popup);
	}

	public void CloseCongratulationsHOFPopup()
	{
		ClosePopup(HOF_CONGRATS_POPUP_KEY, false);
	}
	#endregion

	#region Level Up Popup
	public void ShowLevelUpPopup(UnityAction OnQuit, int level)
	{
		var popup = InstantiatePopupPrefab<PopupLevelUpController>("prefabs/Popups/PopupLevelUp", LEVEL_UP_POPUP_KEY);
		popup.Configure(OnQuit, level);
		ShowPopup(popup);
	}

	public void CloseLevelUpPopup()
	{
		ClosePopup(LEVEL_UP_POPUP_KEY, false);
	}
	#endregion

	#region Leagues Presentation Popup
	public void ShowLeaguePresentationPopup(UnityAction OnQuit)
	{
		var popup = InstantiatePopupPrefab<PopupLeaguesPresentationController>("prefabs/Popups/LeaguesPresentation", LEAGUE_PRESENTATION_POPUP_KEY);
		popup.Configure(OnQuit);
		ShowPopup(popup);
	}

	public void CloseLeaguePresentationPopup()
	{
		ClosePopup(LEAGUE_PRESENTATION_POPUP_KEY, false);
	}
	#endregion

	#region Leagues EndOfLeague Popup
	public void ShowLeagueEndOfLeaguePopup(UnityAction OnQuit, int levelPlayer, int levelLeague, int rank, int pool, int coins, int jokers, PopupEndOfLeagueController.EndOfLeagueType type)
	{
		// The three overloads share one prefab and one key and differ only in the Configure
		// overload they call. Opening any of them closes an already open end-of-league popup
		// through AddPopup.
		var popup = InstantiatePopupPrefab<PopupEndOfLeagueController>("prefabs/Popups/PopupEndOfLeague", LEAGUE_ENDOFLEAGUE_POPUP_KEY);
		popup.Configure(OnQuit, levelPlayer, levelLeague, rank, pool, coins, jokers, type);
		ShowPopup(popup);
	}

	public void ShowLeagueEndOfLeaguePopup(UnityAction OnQuit, int levelPlayer, int rank, int pool, int coins, int jokers, int previousLevelLeague, int nextLevelLeague)
	{
		var popup = InstantiatePopupPrefab<PopupEndOfLeagueController>("prefabs/Popups/PopupEndOfLeague", LEAGUE_ENDOFLEAGUE_POPUP_KEY);
		popup.Configure(OnQuit, levelPlayer, rank, pool, coins, jokers, previousLevelLeague, nextLevelLeague);
		ShowPopup(popup);
	}

	public void ShowLeagueEndOfLeaguePopup(UnityAction OnQuit, int levelPlayer, int previousLevelLeague, int nextLevelLeague)
	{
		var popup = InstantiatePopupPrefab<PopupEndOfLeagueController>("prefabs/Popups/PopupEndOfLeague", LEAGUE_ENDOFLEAGUE_POPUP_KEY);
		popup.Configure(OnQuit, levelPlayer, previousLevelLeague, nextLevelLeague);
		ShowPopup(popup);
	}

	public void CloseLeagueEndOfLeaguePopup()
	{
		ClosePopup(LEAGUE_ENDOFLEAGUE_POPUP_KEY, false);
	}
	#endregion

	public void ShowFacebookGameRewardInvitation(int coins, int jokers)
	{
		var message = Localization.instance.Get("Txt.Popup.Facebook.Game.Invitation.Reward.Message");
		// The localized message is a format string filled with the coins and jokers text.
		message = string.Format(message, LabelKeyConstants.GetCoinsJokersText(coins, jokers));
		var popup = InstantiateMessagePrefab(FACEBOOK_GAME_REWARD_INVITATION_POPUP_KEY, message, () =>
		{
			// The valid button closes this popup immediately, which destroys it without calling
			// Valid or Cancel.
			Svc<SvcPopup>.Instance.ClosePopupImmediatly(FACEBOOK_GAME_REWARD_INVITATION_POPUP_KEY);
		}, Localization.instance.Get("Txt.Popup.Facebook.Game.Invitation.Reward.Button"), null, null, null, false);
		popup.confirmationTitle = Localization.instance.Get("Txt.Popup.Facebook.Game.Invitation.Reward.Title");
		ShowPopup(popup);
	}

	#region ClosePopup
	public void ClosePopup(string key, bool valid = false)
	{
		CanvasPopupController cpc = GetPopupByKey(key);
		if (cpc == null)
		{
			// A missing key is only logged, and the null is still passed on, so the private
			// overload logs again and returns.
			LogWarning("cannot find popup {0}", key);
		}
		ClosePopup(cpc, valid);
	}

	private void ClosePopup(CanvasPopupController cpc, bool valid)
	{
		if (cpc == null)
		{
			LogWarning("cannot find popup");
			return;
		}

		// Detaches the back-button listener attached in InstantiatePopupPrefab.
		cpc.RemoveBackButtonListener();

		if (valid)
		{
			cpc.Valid();
		}
		else
		{
			cpc.Cancel();
		}

		// Removes the popup and unpauses the new top, but leaves the GameObject alive and the view
		// blocked. PopupClosed handles the destruction and unblocking.
		RemovePopup(cpc);
		UnPauseTopPopup();
	}

	public void ClosePopupImmediatly(string key, bool valid)
	{
		CanvasPopupController cpc = GetPopupByKey(key);
		if (cpc == null)
		{
			LogWarning("cannot find popup {0}", key);
			return;
		}
		ClosePopupImmediatly(cpc, valid);
	}

	public void ClosePopupImmediatly(string key)
	{
		CanvasPopupController cpc = GetPopupByKey(key);
		if (cpc == null)
		{
			LogWarning("cannot find popup {0}", key);
			return;
		}
		ClosePopupImmediatly(cpc);
	}

	public void ClosePopupImmediatlyIfExist(string key)
	{
		CanvasPopupController cpc = GetPopupByKey(key);
		// Unlike the other key-based close methods, this one logs nothing when the key is absent,
		// since the private overload ignores null.
		ClosePopupImmediatly(cpc);
	}

	/// <summary>
	/// Closes without running Valid or Cancel, then destroys the object at once through
	/// PopupClosed.
	/// </summary>
	private void ClosePopupImmediatly(CanvasPopupController cpc)
	{
		if (cpc != null)
		{
			cpc.RemoveBackButtonListener();
			RemovePopup(cpc);
			UnPauseTopPopup();
			PopupClosed(cpc);
		}
	}

	private void ClosePopupImmediatly(CanvasPopupController cpc, bool valid)
	{
		if (cpc != null)
		{
			if (valid)
			{
				cpc.Valid();
			}
			else
			{
				cpc.Cancel();
			}

			// Runs the Valid or Cancel handler first, then the same immediate teardown.
			ClosePopupImmediatly(cpc);
		}
	}

	public void CloseAllPopupImmediatly()
	{
		// Each pass removes the oldest popup, so popups close oldest first and the loop ends once
		// the list is empty.
		while(HasActivePopup())
		{
			ClosePopupImmediatly(_activePopups[0]);
		}
	}

	public void CloseAllPopup()
	{
		while(HasActivePopup())
		{
			// Goes through the key path and runs Cancel on each popup. The objects stay alive
			// until PopupClosed is called for them.
			ClosePopup(_activePopups[0].key, false);
		}
	}
	#endregion

	public void PopupClosed(CanvasPopupController popup)
	{
		Destroy(popup.gameObject);

		// The view becomes interactive again only when this was the last popup; while others
		// remain open it stays blocked.
		if (!HasActivePopup())
		{
			_SetViewInteractable(true);
		}
	}

	private void _SetViewInteractable(bool isInteractable)
	{
		// With true, the view takes input, the mask is hidden and the container is inactive; false
		// reverses all three.
		if (_viewCanvasGroup != null)
		{
			_viewCanvasGroup.blocksRaycasts = isInteractable;
		}
		if (_viewVisualMask != null)
		{
			_viewVisualMask.enabled = !isInteractable;
		}
		_container.SetActive(!isInteractable);
	}
}

/*
 * Shows the tutorial once, then continues with whatever the caller asked for. ShowTutoIfNeeded
 * opens the Tutorial level when the saved flag says it is needed and passes the continuation as
 * "nextExec". parseInitParam reads that back along with a game id and a price, and starting the
 * view clears the flag. Play and close call the continuation by method name through Invoke;
 * without one, they fall back to Home or the previous screen.
 */
using System.Linq;
using UnityEngine;
using wordox.globals;

public class TutorialView : WordoxViewManager
{
	private static string IS_TUTORIAL_NEEDED_KEY = "isMyFirstGame";

	protected string _strNextExec;

	private long _gameId;

	private int _price;

	[SerializeField]
	private PagedAnimManager _animManager;

	private int _currentPage;

	/// <summary>
	/// Saved as "1" or "0". A missing value means the tutorial is needed, and any value other than
	/// "1" means it is not.
	/// </summary>
	public static bool IS_TUTORIAL_NEEDED
	{
		get
		{
			bool result = true;
			com.selrilio.core.preferences.UserPreferenceService service = com.selrilio.core.services.ServiceRepository.GetService<com.selrilio.core.preferences.UserPreferenceService>(true);
			string text = service.LoadValue(IS_TUTORIAL_NEEDED_KEY);
			if (text != null)
			{
				result = text.Equals("1");
			}
			return result;
		}
		private set
		{
			com.selrilio.core.preferences.UserPreferenceService service = com.selrilio.core.services.ServiceRepository.GetService<com.selrilio.core.preferences.UserPreferenceService>(true);
			service.SaveValue(IS_TUTORIAL_NEEDED_KEY, (!value) ? "0" : "1");
		}
	}

	public static bool ShowTutoIfNeeded(string nextExec, System.Collections.Generic.IDictionary<string, object> args = null)
	{
		if (IS_TUTORIAL_NEEDED)
		{
			// Values are converted with ToString. args must not already hold "nextExec", because
			// Dictionary.Add throws on a duplicate key.
			System.Collections.Generic.Dictionary<string, string> dictionary = ((args != null) ? args.ToDictionary((System.Collections.Generic.KeyValuePair<string, object> kv) => kv.Key, (System.Collections.Generic.KeyValuePair<string, object> kv) => kv.Value.ToString()) : new System.Collections.Generic.Dictionary<string, string>());
			dictionary.Add("nextExec", nextExec);
			WordoxAppRoot.root.switchToLevel("Tutorial", dictionary, ViewConstants.ForceReload, ViewConstants.DontPushToHistory);
			// True tells the caller that the tutorial took over navigation.
			return true;
		}
		return false;
	}

	protected override void OnAwake()
	{
		WordoxEvents.tutorialPlayEvent(_currentPage);
	}

	private void OnEnterPage(int page)
	{
		WordoxEvents.gotoTutorialPageEvent(page);
		_currentPage = page;
	}

	protected override void OnStart()
	{
		IS_TUTORIAL_NEEDED = false;
		_animManager.enterPage += OnEnterPage;
		setInitialized(true);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		_animManager.enterPage -= OnEnterPage;
	}

	/// <summary>
	/// Returns false for keys it does not handle; gameId and price must parse as numbers, or Parse
	/// throws.
	/// </summary>
	protected override bool parseInitParam(string key, string val)
	{
		switch (key)
		{
		case "nextExec":
			_strNextExec = val;
			break;
		case "gameId":
			_gameId = long.Parse(val);
			break;
		case "price":
			_price = int.Parse(val);
			break;
		default:
			return false;
		}
		return true;
	}

	public void HandleClickPlay()
	{
		WordoxEvents.tutorialPlayEvent(_currentPage);
		if (!string.IsNullOrEmpty(_strNextExec))
		{
			// The string is looked up as a method name on this component, so it must match one of
			// the private methods below. Renaming those methods breaks any caller that passes the
			// name.
			Invoke(_strNextExec, 0f);
		}
		else
		{
			WordoxAppRoot.root.switchToLevel("Home", "onPanel=party");
			WordoxAppRoot.root.clearLevelHistory();
		}
	}

	public void HandleClickClose()
	{
		WordoxEvents.skipTutorial(_currentPage);
		if (!string.IsNullOrEmpty(_strNextExec))
		{
			Invoke(_strNextExec, 0f);
		}
		else
		{
			OnBackClicked();
		}
	}

	/// <summary>
	/// This method and those below it are reached by name through Invoke.
	/// </summary>
	private void PlayFirstGame()
	{
		WordoxAppRoot.root.gameLauncher.createDefaultBetAndWin(null);
	}

	private void PlayRandom()
	{
		WordoxAppRoot.root.switchToLevel("BetChoice", BetChoiceView.CreateInitMatchmakingParam());
	}

	private void PlayFriendCode()
	{
		WordoxAppRoot.root.switchToLevel("AddWordoxFriend");
	}

	private void PlayFavoriteOpponents()
	{
		WordoxAppRoot.root.switchToLevel("PartyWithFavoriteOrLastOpponents", PartyWithFavoriteOrLastOpponentsView.CreateInitFavoriteOpponentsParam());
	}

	private void PlayLastOpponents()
	{
		WordoxAppRoot.root.switchToLevel("PartyWithFavoriteOrLastOpponents", PartyWithFavoriteOrLastOpponentsView.CreateInitLastOpponentsParam());
	}

	private void PlayFbFriends()
	{
		// Without granted permission, the player goes back instead of to the friend list.
		Svc<SvcFacebook>.Instance.CheckPartyWithFacebookFriendPermission(delegate(SvcFacebook.FacebookPermissionState granted)
		{
			if (granted == SvcFacebook.FacebookPermissionState.GRANTED)
			{
				WordoxAppRoot.root.showFacebookBuddies();
			}
			else
			{
				WordoxAppRoot.root.GoBack();
			}
		});
	}

	private void PlayLocal()
	{
		WordoxAppRoot.root.gameLauncher.createGameAndStart(wordox.model.GameType.PASS_AND_PLAY, null, null, false);
	}

	private void LoadGameAndStartNoCheck()
	{
		// _gameId and _price stay 0 unless the init parameters supplied them.
		WordoxAppRoot.root.gameLauncher.loadGameAndStartNoCheck(_gameId, _price);
	}
}

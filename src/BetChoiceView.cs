/*
 * Lists the stakes for a new game and starts the game when one is clicked. A static Create*Param
 * call stores the opponent profile in static fields and returns a comma-separated key=value string
 * whose keys parseInitParam reads. On start the bet configuration is requested, and each stake
 * becomes an unlocked or a locked list entry. An unlocked click checks coins, then sends a
 * Facebook invitation or creates the game, and failures are handled in onCreateGameError.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using wordox.model;
using wordox.model.dto;
using wordox.utils;
using wordox.game.util;

public class BetChoiceView : WordoxViewManager
{
	private const string POPUP_BET_LOCKED_KEY = "PopupBetLockedKey";


	[SerializeField]
	private RectTransform _rtContainerTips = null;
	[SerializeField]
	private Text _textTips = null;

	[SerializeField]
	private GameObject _entryBetUnlockedPrefab = null;
	[SerializeField]
	private GameObject _entryBetLockedPrefab = null;
	[SerializeField]
	private ScrollRect _listScroller = null;

	[SerializeField]
	protected GameObject _containerFbOpponent = null;
	[SerializeField]
	protected GameObject _containerFbOpponentSeparator = null;
	[SerializeField]
	protected Text _txtNameFbOpponent = null;
	[SerializeField]
	protected CtrlerListEntryStat _entryFb = null;
	[SerializeField]
	protected Graphic _imgBgUpGraphic = null;
	[SerializeField]
	protected PlayerImageController _playerImage = null;

	/// <summary>
	/// Static, so values set by a Create*Param call before the view exists are still there when it
	/// starts. The matchmaking and local variants leave the friend code, name, picture and level
	/// from earlier calls in place.
	/// </summary>
	protected static string _friendCode;
	protected static string _fbId;
	protected static string _pictureUrl;
	protected static string _name;
	protected static int _level;

	private GameType _gameType;
	private string _opponentId;
	private bool _fromProfile = false; 
	private bool _autoAddFriend = true; 
	/// <summary>
	/// Stored on each unlocked click before the coin check, because the Facebook invitation
	/// callback needs the stake id later.
	/// </summary>
	private BetConfDto _selectedBet;

	protected static bool _hasProfileInfo = false;

	/// <summary>
	/// The config request reports back through a callback, so the opponent header is set right away
	/// while the stake list is filled later.
	/// </summary>
	protected override void OnStart ()
	{
		GetConfigBet ();
		SetFbOpponent ();
	}

	protected override void OnAwake ()
	{
		_textTips.text = string.Empty;
	}

	protected void SetFbOpponent ()
	{
		if (_hasProfileInfo) {
			BetOpponentController c = _containerFbOpponent.GetComponent<BetOpponentController> ();
			if (c != null) {
				// Without a friend code the header button is disabled, for example for a Facebook
				// friend whose publicId is empty.
				c.clickAvailable = !string.IsNullOrEmpty (_friendCode);
			}

			_containerFbOpponent.gameObject.SetActive (true);
			_containerFbOpponentSeparator.gameObject.SetActive (true);
			_entryFb.eventSource = "Bet";
			_entryFb.FriendCode = _friendCode;
			_imgBgUpGraphic.color = _containerFbOpponent.GetComponent<Graphic> ().color;
			_txtNameFbOpponent.text = _name;
			_playerImage.SetWithUrlLevelMedal (_pictureUrl, _level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(_friendCode));
		} else {
			_containerFbOpponent.gameObject.SetActive (false);
			_containerFbOpponentSeparator.gameObject.SetActive (false);
		}
	}

	public static string CreateInitFacebookParam (FriendDto dto)
	{
		return CreateInitFacebookParam (dto.fbid, dto.publicId, dto.name, dto.picture, dto.level);
	}

	public static string CreateInitFacebookParam (string fbId, string publicId, string name, string picture, int level)
	{
		Debug.LogFormat ("CreateInitFacebookParam, friendCode: {0}", publicId);
		_fbId = fbId;
		_friendCode = publicId;
		_hasProfileInfo = true;
		_name = name;
		_pictureUrl = picture;
		_level = level;
		// GameType is appended by its enum name, which Enum.Parse turns back into the value. The
		// opponentId pair is added only when publicId is set, yet it carries fbId; e.g. fbId "f1"
		// and publicId "p1" give "gameType=FACEBOOK,opponentId=f1".
		string param = "gameType=" + GameType.FACEBOOK;
		if (!string.IsNullOrEmpty (_friendCode)) {
			param += ",opponentId=" + fbId;
		}
		return param;
	}


	public static string CreateInitFriendCodeParam (string friendCode, string name = null, string pictureUrl = null, int level = 0, bool fromProfile = false, bool autoAddFriend = true)
	{
		_fbId = null;
		_friendCode = friendCode;
		_hasProfileInfo = !string.IsNullOrEmpty (name);
		_name = name;
		_pictureUrl = pictureUrl;
		_level = level;

		// bool.ToString gives "True"/"False", which Boolean.TryParse reads back; e.g. code "AB12"
		// with defaults gives "gameType=FRIEND_CODE,opponentId=AB12,p=False,a=True".
		return "gameType=" + GameType.FRIEND_CODE + ",opponentId=" + friendCode + ",p=" + fromProfile.ToString () + ",a=" + autoAddFriend.ToString ();
	}

	public static string CreateInitMatchmakingParam ()
	{
		_fbId = null;
		_hasProfileInfo = false;
		return "gameType=" + GameType.BET_AND_WIN;
	}

	public static string CreateInitLocalParam ()
	{
		_fbId = null;
		_hasProfileInfo = false;
		return "gameType=" + GameType.PASS_AND_PLAY;
	}

	protected override bool parseInitParam (string key, string val)
	{
		// Returns true for a recognized key. Enum.Parse throws on an unknown type name, and a
		// failed Boolean.TryParse sets its field to false, so a malformed "a" value turns auto-add
		// off.
		if (key == "gameType") {
			_gameType = (GameType) Enum.Parse (typeof(GameType), val);
		} else if (key == "opponentId") {
			_opponentId = val;
		} else if (key == "p") {
			Boolean.TryParse (val, out _fromProfile);
		} else if (key == "a") {
			Boolean.TryParse (val, out _autoAddFriend);
		} else {
			return false;
		}
		return true;
	}

	private void GetConfigBet ()
	{
		Svc<network.SvcNetworkServices>.Instance.GetConfigBet (onGetConfigBetAndWinSuccess, onResponseError);
	}

	private void onGetConfigBetAndWinSuccess (GameConfigsDto dto)
	{
		// A destroyed MonoBehaviour compares equal to null in Unity, so a reply arriving after the
		// view closed is ignored.
		if (this == null) return;
		// Find returns null if the config has no entry for this game type; no stakes are listed then.
		GameConfDto conf = dto.gameConfs.Find (delegate(GameConfDto t) {
			return t.type.ToGameType () == _gameType;
		});
		if (conf == null) {
			Debug.LogWarningFormat ("no bet config for gameType: {0}", _gameType);
			setInitialized (true);
			return;
		}
		foreach (BetIdDto betId in conf.betIds) {
			var betConf = dto.betConfs.Find (delegate(BetConfDto t) {
				return t.id == betId.id;
			});
			// Unlocked when the stake's minimum level is at most the player's level: at level 5 a
			// stake needing 5 is playable, and one needing 6 shows as locked.
			if (betConf.minEloLevel <= Svc<SvcPlayerStats>.Instance.data.level) {
				GameObject g = Instantiate (_entryBetUnlockedPrefab.gameObject);
				BetEntryController entry = g.GetComponent<BetEntryController> ();
				entry.data = betConf;
				entry.transform.SetParent (_listScroller.content, false);
                entry.gameObject.SetActive(true);
				// Each iteration declares its own entry, so every listener reads the data of its
				// own row at click time.
				g.GetComponent<Button> ().onClick.AddListener (() => {
					if (this == null) return;
					OnBetEntryClick (entry.data);
				});
			} else {
				GameObject g = Instantiate (_entryBetLockedPrefab.gameObject);
				LockedBetEntryController entry = g.GetComponent<LockedBetEntryController> ();
				entry.data = betConf;
				entry.transform.SetParent (_listScroller.content, false);
                entry.gameObject.SetActive(true);
				g.GetComponent<Button> ().onClick.AddListener (() => {
					if (this == null) return;
					OnLockedBetEntryClick ();
				});
			}
		}
		// Integer division turns seconds into whole hours: 86400 gives 24, 5400 gives 1.
		_textTips.text = LocaleUtils.Get ("Txt.BetChoice.Tips1", conf.maxTurnDurationInSeconds / 3600);
		_rtContainerTips.transform.SetAsLastSibling ();

		setInitialized (true);
	}

	private bool _isValidGameType ()
	{
		switch (_gameType) {
		case GameType.FACEBOOK:
		case GameType.FRIEND_CODE:
		case GameType.BET_AND_WIN:
			return true;
		default:
			Debug.LogFormat ("gameType: {0} is not valid for the BetChoiceView", _gameType);
			return false;
		}
	}

	private void OnBetEntryClick (BetConfDto item)
	{
		Debug.Log ((String.Format ("clicked item: {0} ({1} available coins)", item.bet, Svc<SvcPlayerInventory>.Instance.coinsCount)));
		// The bet event is sent before the game-type check, so it fires even for clicks that are
		// then ignored.
		WordoxEvents.Bet(item.bet);
		Debug.LogFormat ("FBFriend: gameType: {0}, opponentId: {1}, FbId: {2}", _gameType, _opponentId, _fbId);

		if (!_isValidGameType ()) {
			return;
		}

		_selectedBet = item;

		// Short on coins (e.g. 80 held, stake 100): the shop popup's success callback reruns this
		// method with the same stake, so coins are checked again before any game is created.
		if (Svc<SvcPlayerInventory>.Instance.coinsCount < item.bet) {
			Svc<SvcSpecialShop>.Instance.ShowNoMoreCoinsPopup (delegate {
				OnBetEntryClick (item);//send again the request
			}, delegate {
				Debug.LogWarningFormat ("failed payment : cancel");
			});
		} else {

			// A Facebook opponent without an opponentId gets an invitation first, and the game is
			// created in OnGameInvitationSuccess.
			if (_gameType == GameType.FACEBOOK && string.IsNullOrEmpty (_opponentId)) {
				// send facebook invitation to play 
				Svc<SvcFacebook>.Instance.SendGameInvitationRequest (_fbId, OnGameInvitationSuccess, null, null);
			
			} else {
			
				application.gameLauncher.createGameAndStart (_gameType, _opponentId, item.id, _autoAddFriend, onCreateGameError);
			}
		}
	}

	private void OnLockedBetEntryClick ()
	{
		Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup (POPUP_BET_LOCKED_KEY, 
			LocaleUtils.Get ("Txt.Popup.Bet.Locked.Title"), 
			LocaleUtils.Get ("Txt.Popup.Bet.Locked.Message"), 
			delegate {
				Svc<SvcPopup>.Instance.ClosePopupImmediatly (POPUP_BET_LOCKED_KEY);
			});
	}

	private void OnGameInvitationSuccess (string gameRequestId)
	{
		application.gameLauncher.createGameInvitationAndStart (_gameType, gameRequestId, _name, _pictureUrl, _selectedBet.id, onCreateGameError);
	}

	private void onCreateGameError (ErrorResponseDto errRespDto)
	{
		// Three error codes get specific handling; a null response or any other code falls through
		// to a generic message and a return to Home. The coin error only refreshes the inventory
		// and leaves the player on this view.
		bool errHandled = false;
		if (errRespDto != null) {
			errHandled = true;
			if ("GA0003".Equals (errRespDto.code)) {
				Debug.Log ("no enough coins to create game");
				SvcPlayerInventory.Refresh();

			} else if ("ID1007".Equals (errRespDto.code)) {
				Debug.Log ("bad friend code");
				application.showErrorCanvasPopup (LocaleUtils.Get ("Txt.Popup.Message.FriendCodeSearchError"), delegate {
					application.GoBack();
				});
			} else if ("PB0001".Equals (errRespDto.code)) {
				Debug.Log ("bad friend code");
				SvcPlayerFriendsStats.Refresh();
				application.showErrorCanvasPopup (LocaleUtils.Get ("Txt.Popop.Message.BlockedPlayer"), delegate {
					application.GoBack();
				});
			} else {
				errHandled = false;
			}
		}
		if (!errHandled) {
			var message = LocaleUtils.GetError (errRespDto, 200, string.Empty);
			application.showErrorCanvasPopup (message);
			application.GoBackTo ("Home");
		}
	}
}

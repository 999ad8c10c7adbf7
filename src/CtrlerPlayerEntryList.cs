/*
 * A row in a scrollable list that shows either a game or a player: one of the SetWith methods
 * fills the name, score, avatar and right-side widget, and a swipe gesture reveals a back button
 * and a resign action. The TplMiddle and TplRight setters first hide every widget they own and
 * then show only the chosen ones, so later calls can switch layouts. Only the game-item setter
 * stores the item read by IsAccepted and HandleResignOrDeclineClick, and only it turns swiping on;
 * Awake leaves swiping off. Resigning goes through the player-games service, and
 * OnResignGameSuccessEvent fires only from that service's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using wordox.model.dto;

public class CtrlerPlayerEntryList : ItemInScrollableList
{
	[SerializeField] [Header("Player Image")]
	protected PlayerImageController _playerImageController;

	[SerializeField] [Header("Middle section concern")]
	protected Text _textMiddleOneFieldName;

	[SerializeField] protected Text _textMiddleTwoFieldName;
	[SerializeField] protected Text _textMiddleTwoFieldScore;

	[SerializeField] [Header("Right section concern")]
	protected Button _btnInsist;

	[SerializeField] protected Image _imgRightIcon;
	[SerializeField] [Header("All or no section concern")]
	protected Image _imgBg;

	[SerializeField] protected Image _imgFg;
	[SerializeField] protected IceSwipe _swipe;
	[SerializeField] protected Button _btnAction;
	[SerializeField] protected Button _btnSwipeBack;

	[SerializeField] protected GameObject _chatCountContainer;
	[SerializeField] protected Text _chatCountText;

	[SerializeField] [Header("Facebook Game Invitation Reward")]
	protected Text _textRewardGameInvitation;

	Color _colorBg = Color.white;

	/// <summary>
	/// Both events start with an empty delegate, so raising them needs no null check when nobody
	/// has subscribed.
	/// </summary>
	public event Action<CtrlerPlayerEntryList> OnResignGameSuccessEvent =
		delegate (CtrlerPlayerEntryList a) { };

	public event Action<CtrlerPlayerEntryList> OnSkipSuggestionEvent = delegate(CtrlerPlayerEntryList a) { };

	public void ForceSwipeClose()
	{
		if (_swipe != null) _swipe.SetInstantlyIn(Vector2.zero);
	}

	protected void Awake()
	{
		if (_swipe != null)
		{
			_swipe.OnLeftIsReached += HandleOnSwipeReachLeft;
			_swipe.OnRightIsReached += HandleOnSwipeReachRight;
		}

		if (_textRewardGameInvitation != null) _textRewardGameInvitation.gameObject.SetActive(false);

		// Swiping stays off until SetWithDto(ListGameItemDto) turns it on, so friend and opponent
		// rows cannot be swiped.
		IsSwipeButtonEnabled = false;
	}

	public enum ETplMiddle
	{
		nameOnly, // = 0
		nameNScore // = 1
	}

	public ETplMiddle TplMiddle
	{
		set
		{
			// Everything is hidden first; a value that matches no case therefore leaves the middle
			// section empty.
			if (_textMiddleOneFieldName != null) _textMiddleOneFieldName.gameObject.SetActive(false);

			// The two-field layout counts as present when its score text is assigned, and that
			// check gates both the name and the score objects.
			if (_textMiddleTwoFieldScore != null)
			{
				_textMiddleTwoFieldName.gameObject.SetActive(false);
				_textMiddleTwoFieldScore.gameObject.SetActive(false);
			}

			switch (value)
			{
				case ETplMiddle.nameOnly:
					if (_textMiddleOneFieldName != null) _textMiddleOneFieldName.gameObject.SetActive(true);
					break;
				case ETplMiddle.nameNScore:
					if (_textMiddleTwoFieldScore != null)
					{
						_textMiddleTwoFieldName.gameObject.SetActive(true);
						_textMiddleTwoFieldScore.gameObject.SetActive(true);
					}
					else
					{
						// Fallback: when no score text is assigned, nameNScore shows the single
						// name field.
						if (_textMiddleOneFieldName != null) _textMiddleOneFieldName.gameObject.SetActive(true);
					}

					break;
			}
		}
	}


	public enum ETplRight
	{
		none, // = 0
		icon, // = 1
		insist // = 2
	}

	public ETplRight TplRight
	{
		set
		{
			// With none, the section stays empty because the switch below has nothing to
			// re-enable.
			if (_btnInsist != null) _btnInsist.gameObject.SetActive(false);
			if (_imgRightIcon != null) _imgRightIcon.gameObject.SetActive(false);

			switch (value)
			{
				case ETplRight.none:
					break;
				case ETplRight.icon:
				    _imgRightIcon.gameObject.SetActive(true);
					break;
				case ETplRight.insist:
					_btnInsist.gameObject.SetActive(true);
					break;
			}
		}
	}

	public Color ColorBg
	{
		get => _colorBg;
		set
		{
			// The colour is stored even when no image is assigned, and background and foreground
			// always get the same colour.
			_colorBg = value;
			if (_imgBg != null) _imgBg.color = value;
			if (_imgFg != null) _imgFg.color = value;
		}
	}

	protected int _chatCount = 0;

	public int ChatCount
	{
		get { return _chatCount; }
		set
		{
			_chatCount = value;
			if (_chatCountContainer != null)
			{
				// The badge shows only for counts above zero, but its text is still updated when
				// the count is zero or below.
				_chatCountContainer.SetActive(_chatCount > 0);
				_chatCountText.text = value.ToString();
			}
		}
	}


	public bool IsActiveBtnInsist
	{
		get => _btnInsist != null && _btnInsist.gameObject.activeSelf;
		set
		{
			if (_btnInsist != null) _btnInsist.gameObject.SetActive(value);
		}
	}


	public bool IsSwipeButtonEnabled
	{
		get => _swipe != null && _swipe.enabled;
		set
		{
			if (_swipe != null) _swipe.enabled = value;
		}
	}


	
	/// <summary>
	/// AddListener adds to the button's existing listeners, so each call adds one more callback and
	/// a click runs all of them.
	/// </summary>
	public void SetBtnAction(Action cb)
	{
		_btnAction.onClick.AddListener(() => cb());
	}


	
	public void SetBtnInsist(Action cb)
	{
		_btnInsist.onClick.AddListener(() => cb());
	}


	
	public void SetScore(int scoreMine, int scoreOther)
	{
		if (_textMiddleTwoFieldScore == null)
		{
			return;
		}

		string str = null;
		// sort format
		if (scoreOther >= scoreMine)
		{
			str = string.Format("<b>{0}</b> - {1}", scoreOther, scoreMine);
		}
		else
		{
			str = string.Format("{0} - <b>{1}</b>", scoreOther, scoreMine);
		}

		_textMiddleTwoFieldScore.text = str;
	}


	
	public void SetName(string str)
	{
		// The name goes into both fields, so it shows whichever middle layout is active.
		if (_textMiddleOneFieldName != null) _textMiddleOneFieldName.text = str;
		if (_textMiddleTwoFieldName != null) _textMiddleTwoFieldName.text = str;
	}

	public string GetName()
	{
		// Reads only the single-field name text.
		return _textMiddleOneFieldName.text;
	}


	public struct SPlayerInfo
	{
		public string _friendCode;
	}

	
	protected SPlayerInfo _playerInfo;

	
	public SPlayerInfo PlayerInfoPlayerInfo => _playerInfo;



	protected void HandleOnSwipeReachLeft()
	{
		WordoxEvents.GamesSwipe();
		// Reaching the left end shows the back button, and reaching the right end hides it again.
		_btnSwipeBack.gameObject.SetActive(true);
	}

	protected void HandleOnSwipeReachRight()
	{
		_btnSwipeBack.gameObject.SetActive(false);
	}

	
	protected ListGameItemDto _dtoListGameItem;
	protected FriendDto _dtoFriend;

	
	public ListGameItemDto DtoListGameItem => _dtoListGameItem;
	public FriendDto DtoFriend => _dtoFriend;



	
	public bool IsAccepted()
	{
		return DtoListGameItem.accepted;
	}

	
	/// <summary>
	/// The service reports success only through the callback, so listeners hear of it later. The
	/// swipe is sent right without waiting for that result.
	/// </summary>
	public void HandleResignOrDeclineClick()
	{
		WordoxEvents.GamesDelete();

		Svc<SvcPlayerGames>.Instance
			.ResignOrDeclineGame(DtoListGameItem, delegate()
			{
				OnResignGameSuccessEvent(this);
			});

		// This is just so the swiping card will get animated back and hide
		// the swipe button
		if (_swipe != null) _swipe.SetManuallyGoRight();
	}

	
	public void HandleSkipSuggestionClick()
	{
		OnSkipSuggestionEvent(this);
	}



	
	public void SetWithDto(ListGameItemDto dto, bool isTheirMove)
	{
		_dtoListGameItem = dto;

		_btnAction.gameObject.SetActive(true);
		// The icon is set first and may be replaced below by the insist button. That happens only
		// when it is the opponent's move, insisting is not blocked for this game id, an opponent
		// name exists and the game is not against the remote AI.
		TplRight = ETplRight.icon;

		if (!string.IsNullOrEmpty(dto.opponentName))
		{
			TplMiddle = ETplMiddle.nameNScore;
		}
		else
		{
			TplMiddle = ETplMiddle.nameOnly;
		}

		if (isTheirMove && !Svc<SvcInsistButton>.Instance.IsInsistBlocked(dto.id) &&
		    !string.IsNullOrEmpty(dto.opponentName) && dto.type != GameTypeDto.REMOTE_AI)
		{
			TplRight = ETplRight.insist;
		}

		if (string.IsNullOrEmpty(dto.opponentName))
		{
			// With no opponent, the single name field re-applies its own localized text, and the
			// avatar is not updated.
			_textMiddleOneFieldName.GetComponent<UGuiLocalize>().Localize();
		}
		else
		{
			// Remote AI games show a localized label instead of the opponent's name.
			SetName(dto.type == GameTypeDto.REMOTE_AI
				? Localization.instance.Get("Txt.Home.Party.ListEntry.RemoteAi")
				: dto.opponentName);
			_playerImageController.SetWithDto(dto);
		}
		SetScore(dto.yourScore, dto.theirScore);

		IsSwipeButtonEnabled = true;
		_playerInfo._friendCode = null;
	}


	
	public void SetWithDto(FriendDto dto)
	{
		_playerImageController.SetWithDto(dto);
		_dtoFriend = dto;
		SetName(dto.name);
		TplMiddle = ETplMiddle.nameOnly;
		TplRight = ETplRight.icon;
		_playerInfo._friendCode = null;

		// Friend rows may show the invitation reward line, depending on the configured reward
		// amounts.
		_showRewardIfNeeded();
	}

	public void SetWithFacebookFriendData(FacebookFriendData data)
	{
		_playerImageController.SetWithUrlLevelMedal(data.pictureUrl, data.level,
			Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(data.friendCode));
		SetName(data.name);
		TplMiddle = ETplMiddle.nameOnly;
		TplRight = ETplRight.icon;
		_playerInfo._friendCode = null;

		// The reward is offered only for entries with no friend code; any other entry hides it.
		if (data.friendCode == null)
			_showRewardIfNeeded();
		else
			_hideReward();
	}

	
	public void SetWithDto(OpponentDto dto)
	{
		_playerImageController.SetWithDto(dto);
		SetName(dto.name);
		TplMiddle = ETplMiddle.nameOnly;
		TplRight = ETplRight.icon;
		// This publicId becomes the code exposed through PlayerInfoPlayerInfo, which the other
		// setters clear to null.
		_playerInfo._friendCode = dto.publicId;
	}



	
	public void SetWithDto(FriendsStatsListItemDto dto)
	{
		_playerImageController.SetWithDto(dto);
		SetName(dto.opponentName);
		SetScore(dto.playerScore, dto.opponentScore);
		TplMiddle = ETplMiddle.nameNScore;
		TplRight = ETplRight.icon;
		_playerInfo._friendCode = dto.publicId;
	}

	
	/// <summary>
	/// Both data hooks from the base class do nothing for this row.
	/// </summary>
	public override void ApplyImmediateData()
	{
	}


	public override void ApplyDelayedData()
	{
	}

	private void _hideReward()
	{
		_textRewardGameInvitation.gameObject.SetActive(false);
	}

	private void _showRewardIfNeeded()
	{
		if (_textRewardGameInvitation == null) return;

		int reward_coins = Svc<SvcConfigManager>.Instance.FacebookGameInvitationRewardCoins;
		int reward_jockers = Svc<SvcConfigManager>.Instance.FacebookGameInvitationRewardJokers;

		// Shown when either reward is positive; for example, 0 coins and 2 jokers shows the
		// localized prefix, a space, then the combined coins-and-jokers text.
		bool show = reward_jockers > 0 || reward_coins > 0;

		_textRewardGameInvitation.gameObject.SetActive(show);

		if (show)
		{
			string reward_text = Localization.Localize("Txt.Facebook.Game.Invitation.Reward.Opponent");
			reward_text = reward_text + " " + LabelKeyConstants.GetCoinsJokersText(reward_coins, reward_jockers);
			_textRewardGameInvitation.text = reward_text;
		}
	}
}

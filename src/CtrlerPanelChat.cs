/*
 * In-game chat side panel. Start binds the panel to the current game's chat room service,
 * subscribes to its message, block and load events, and draws the stored messages. OnDestroy
 * removes exactly the same subscriptions. Each message becomes an instantiated entry appended
 * under the scroll content, and the oldest entries are destroyed to stay within
 * _maxMessagesNumber. The animator bool "isChatActive" serves as the visibility state. It decides
 * whether incoming messages are marked read and the footer counter is reset. Blocking state drives
 * the toggle slider, the player-block animation and the admin-block container.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using System.Linq;
using com.selrilio.core.services;
using wordox.model;
using wordox.game.util;
using wordox.model.dto;
using wordox.services.chat;
using wordox.model.chat;
using wordox.globals;

public class CtrlerPanelChat : MonoBehaviour, ISidePanel {

	/**
	 * My dependencies
	 */
	[SerializeField]
	protected int _maxMessagesNumber = 100;
	[SerializeField]
	protected ImprovedSlider _tglBlock;
	[SerializeField]
	protected Animator _animatorBlockedByPlayer;
	[SerializeField]
	protected RectTransform _containerBlockedByAdmin;

	[SerializeField]
	protected ScrollRect _scrollMessagesList;
	[SerializeField]
	protected CtrlerListEntryChat _tplChatPlayerEntry;
	[SerializeField]
	protected CtrlerListEntryChat _tplChatOpponentEntry;

	[SerializeField]
	protected InputField _input;

	[SerializeField]
	protected Animator _animatorOpenChat;

	[SerializeField]
	protected IceHDragAnimated _openDragManager;

	[SerializeField]
	protected IceHDragAnimated _closeDragManager;

	[SerializeField]
	protected GameboardFooterManager _footerManager;

	[SerializeField]
	protected GameObject _trash;

	[SerializeField]
	private AudioSource _sendSound;

	/// <summary>
	/// OnToggleActiveChat returns early while this is false. SetBlockedStatus clears it around its
	/// programmatic slider updates, so toggle callbacks raised there send no block or unblock
	/// request.
	/// </summary>
	private bool _isUserAction = true;

	protected Color _colPlayer;
	protected Color _colOpponent;

	protected GameInfo _gameInfo;

	protected ChatRoomService _svcChatRoom;

	/// <summary>
	/// Reads the animator parameter rather than a field, so it follows whatever Show, Hide or the
	/// animator controller last set.
	/// </summary>
	public bool IsShowed
	{
		get
		{
			return _animatorOpenChat.GetBool("isChatActive");
		}
	}

	/// <summary>
	/// Order matters here. The room must be set on the service before the data events are bound,
	/// and the handlers need colors to exist before DisplayMessages draws entries.
	/// </summary>
	protected void Start()
	{
		_gameInfo = AppContext.instance.gameContext.gameDto.info;

        _svcChatRoom = ServiceRepository.GetService<ChatRoomService>(true);
        InitColors();

		_svcChatRoom.SetChatRoom (_gameInfo);
		_svcChatRoom.data.onNewMessage += OnNewMessageReceived;
		_svcChatRoom.data.onNewMessageList += OnNewMessagesListReceived;
		_svcChatRoom.data.onBlockedStatusChanged += _OnBlockedStatusChanged;
		_svcChatRoom.onChatRoomSetted += _OnChatRoomSetted;
		_svcChatRoom.onChatMessagesLoaded += this._OnChatMessagesLoaded;

		_openDragManager.openLeft += OpenChatByDrag;
		_closeDragManager.closeLeft += CloseChatByDrag;
		DisplayMessages();

        Debug.LogFormat("Chat Popup Started");

		// The trash button appears only when the config manager's ChatHistoric setting is on.
		_trash.SetActive (Svc<SvcConfigManager>.Instance.ChatHistoric);
	}

	protected void OpenChatByDrag()
	{
		Showed ();
	}
	protected void CloseChatByDrag()
	{
	}

	/// <summary>
	/// Forces a layout pass so the rect sizes are current. Once the content is taller than the
	/// scroll view, it pins the content by its bottom edge (pivot y 0). While the content still
	/// fits, it pins it by its top edge (pivot y 1).
	/// </summary>
	void CheckContentSize()
	{
	    Canvas.ForceUpdateCanvases();
	    if (_scrollMessagesList.content.rect.size.y > (_scrollMessagesList.transform as RectTransform).rect.size.y )
	    {
	        _scrollMessagesList.content.pivot = new Vector2(0.5f, 0f);
	    }
	    else
	    {
	        _scrollMessagesList.content.pivot = new Vector2(0.5f, 1f);
	    }
	}

	/// <summary>
	/// A slider value of true means the chat is active. Switching it off requests a block and
	/// switching it on requests an unblock.
	/// </summary>
	public void OnToggleActiveChat(bool isActive)
	{
		if (!this._isUserAction)
		{
			return;
		}
		if (!isActive)
		{
			_svcChatRoom.RequestBlock ();
		}
		else
		{
			_svcChatRoom.RequestUnblock ();
		}

	}

	public void OnSubmitMessage(string iStrInput)
	{
		// Rejects whitespace-only text, a cancelled edit, or a submit fired while the input field
		// is not the selected object. The field is cleared in every case.
		if (string.IsNullOrEmpty(_input.text.Trim()) || _input.wasCanceled || EventSystem.current.currentSelectedGameObject != _input.gameObject)
		{
			_input.text = string.Empty;
			return;
		}
		WordoxEvents.ChatSendMessage();
		// The message body is the submitted string, and it is stamped with the current local time
		// in ticks.
		ChatMessage msg = new ChatMessage(AppContext.instance.localUserId, iStrInput, System.DateTime.Now.Ticks);
		_svcChatRoom.RequestSendMsg (msg);
		Svc<SvcSound>.Instance.Play (_sendSound, 0f);
		_input.text = string.Empty;

	}

	/// <summary>
	/// Mirrors the subscriptions made in Start.
	/// </summary>
	protected void OnDestroy()
	{
		_svcChatRoom.data.onNewMessage -= OnNewMessageReceived;
		_svcChatRoom.data.onNewMessageList -= OnNewMessagesListReceived;
		_svcChatRoom.data.onBlockedStatusChanged -= _OnBlockedStatusChanged;
		_svcChatRoom.onChatRoomSetted -= this._OnChatRoomSetted;
		_svcChatRoom.onChatMessagesLoaded -= this._OnChatMessagesLoaded;

		_openDragManager.openLeft -= OpenChatByDrag;
		_closeDragManager.closeLeft -= CloseChatByDrag;

	}
	// native called

	// because of swipe down / up on device
	protected void OnApplicationPause(bool iIsPaused)
	{
		if (iIsPaused)
		{
		}
		else
		{
		}
	}
	// ISidePanel
	

	public void Show()
	{
		// With no room id there is nothing to show, so the panel stays closed.
		if (string.IsNullOrEmpty (_svcChatRoom.data.RoomId))
			return;

		WordoxEvents.GameBoardShowChat ();
		this._animatorOpenChat.SetBool ("isChatActive", true);
		Showed ();
	}
	/// <summary>
	/// Shared by Show and a drag-open. It asks the service to Invalidate and resets the unread
	/// counter in the footer.
	/// </summary>
	private void Showed()
	{
		this._svcChatRoom.Invalidate();

		//If chat has been opened, we reset footer count
		this._footerManager.ChatCount = 0;
	}
	public void Hide()
	{
		this._animatorOpenChat.SetBool ("isChatActive", false);
	}

	/// <summary>
	/// Both colors fall back to GREY when there is no game context.
	/// </summary>
	protected void InitColors()
	{
		EPlayerColor pPlayerColor = EPlayerColor.GREY, pOpponentColor = EPlayerColor.GREY;
        if (AppContext.instance.gameContext != null)
        {
            pPlayerColor = AppContext.instance.gameContext.playerColor;
            pOpponentColor = AppContext.instance.gameContext.opponentColor;
        }
        this._colPlayer = ColorUtil.GetRealColor(pPlayerColor);
		this._colOpponent = ColorUtil.GetRealColor(pOpponentColor);
	}

	/// <summary>
	/// Trims old entries first and then appends the whole list. A null list counts as empty. The
	/// list is marked read only while the panel is visible.
	/// </summary>
	void OnNewMessagesListReceived(IChatRoom iChatroom, List<ChatMessage> msgs)
	{
		// Keeps at most _maxMessagesNumber - 1 existing entries, leaving room for new ones.
		this.ClearMessages (_maxMessagesNumber - 1);
		int nb = msgs == null ? 0 : msgs.Count;
		for (int i = 0; i < nb; i++)
		{
			ChatMessage msg = msgs[i];
			this._DisplayMessage (msg);
		}
        if (!IsShowed)
            return;
		this._svcChatRoom.RequestSetAsRead ();
		this._footerManager.ChatCount = 0;
	}

	/// <summary>
	/// Only opponent messages trigger a read acknowledgement. The user's own messages need none.
	/// </summary>
	void OnNewMessageReceived(IChatRoom iChatroom, ChatMessage message)
	{
		this.ClearMessages (_maxMessagesNumber - 1);
		this._DisplayMessage (message);

		//If message comes from opponent AND user is active on chat we will send a 
		//setAsRead event
		if (!message.IsCurrentUser && IsShowed) {
			this._svcChatRoom.RequestSetAsRead ();
			this._footerManager.ChatCount = 0;
		} 
	}

	/// <summary>
	/// A blocked room shows no messages, so they are cleared. Unblocking redraws the full history
	/// from the service data.
	/// </summary>
	void _OnBlockedStatusChanged(IChatRoom room, bool isBlocked)
	{
		Debug.LogFormat ("_OnBlockedStatusChanged isBlocked ? {0}", isBlocked);
		// Guards against the event arriving when the service or its room data is not available.
		if (_svcChatRoom == null || _svcChatRoom.data == null)
			return;
		this.SetBlockedStatus ();
		if (isBlocked) {
			ClearMessages ();
		} else {
			DisplayMessages ();
		}
	}
	/// <summary>
	/// Only a reset of the chat room discards the drawn entries. Setting the same room again keeps
	/// them.
	/// </summary>
	void _OnChatRoomSetted(bool isChatRoomReset)
	{
		if (isChatRoomReset)
		{
			ClearMessages ();
		}
	}

	void _OnChatMessagesLoaded()
	{
		// Reuses the block handler with the room's current state, so loading refreshes the block
		// UI and either clears or redraws the messages.
		this._OnBlockedStatusChanged (this._svcChatRoom.data, this._svcChatRoom.data.IsBlocked); 
		if (IsShowed)
			this._svcChatRoom.RequestSetAsRead ();
	}

	/// <summary>
	/// With the default of 0 it removes every entry. Otherwise it removes all but the newest
	/// abs(nbMax) entries, and negative values are treated like positive ones.
	/// </summary>
	protected void ClearMessages(int nbMax = 0)
	{
		if (_scrollMessagesList == null || _scrollMessagesList.content == null)
			return;

		// Entries are appended in order, so the lowest indices are the oldest. For example, with
		// 105 children and nbMax 99, the first 6 children are removed. A result of zero or less
		// removes nothing.
		int nbItems = this._scrollMessagesList.content.childCount - Math.Abs(nbMax);
		// Destroy takes effect at the end of the frame, so childCount and the child indices stay
		// stable during this loop.
		for (int i = 0; i < nbItems; i++)
		{
			Transform messageNode =_scrollMessagesList.content.GetChild (i);
			Destroy (messageNode.gameObject);
		}
	}

	/// <summary>
	/// Opens a confirmation popup with the id "TrashHistoric". The other callbacks only close the
	/// popup by that id.
	/// </summary>
	public void TrashHistoric()
	{
        Svc<SvcPopup>.Instance.ShowAskConfirmationPopup(
            "TrashHistoric",
            LocaleUtils.Get("Txt.Popup.Title.Message"),
            LocaleUtils.Get("Txt.Popop.Message.TrashHistoric"),
            delegate()
            {
                // On success the service's trash request clears the drawn entries and closes the
                // popup. On failure it just closes the popup.
                _svcChatRoom.RequestTrashHistoric(
                    delegate()
                    {
                        ClearMessages();
                        Svc<SvcPopup>.Instance.ClosePopupImmediatly("TrashHistoric");
                    },
                    delegate()
                    {
                        Svc<SvcPopup>.Instance.ClosePopupImmediatly("TrashHistoric");
                    }
                );
            },
            null,
            delegate () {
                Svc<SvcPopup>.Instance.ClosePopupImmediatly("TrashHistoric");
            },
            null,
            null,
            false
        );
	}

	/// <summary>
	/// Always redraws from scratch. A blocked room is left empty.
	/// </summary>
	private void DisplayMessages()
	{
		this.ClearMessages ();
		if (_svcChatRoom.data.IsBlocked) {
			return;
		}
		// Sorts the service's list in place before it is drawn, so entries are created in that
		// order.
		_svcChatRoom.data.SortMessages ();
		int nb = _svcChatRoom.data.Messages.Count;
		for (int i = 0; i < nb; i++)
		{
			ChatMessage msg = _svcChatRoom.data.Messages[i];
			this._DisplayMessage (msg);
		}
	}

	/// <summary>
	/// Does nothing without room data. The toggle callback is muted for the whole update.
	/// </summary>
	protected void SetBlockedStatus()
	{
		IChatRoom room = _svcChatRoom.data;
		if (room == null)
			return;
		_isUserAction = false;

		if (room.IsBlocked) {
			if (room.IsBlockedByMe)
			{
				_tglBlock.gameObject.SetActive (true);
				_animatorBlockedByPlayer.SetBool ("isActive", true);
				_containerBlockedByAdmin.gameObject.SetActive (false);
			}
			if(room.IsBlockedByOpponent)
			{
				_tglBlock.gameObject.SetActive (true);
				_animatorBlockedByPlayer.SetBool ("isActive", true);
				_containerBlockedByAdmin.gameObject.SetActive (false);
			}
			// Checked last, so an admin block wins over a player block when both flags are set.
			// The slider is then hidden and the admin container shown.
			if (room.IsBlockedByAdmin)
			{
				_tglBlock.gameObject.SetActive (false);
				_animatorBlockedByPlayer.SetBool ("isActive", false);
				_containerBlockedByAdmin.gameObject.SetActive (true);
			}

			// Blocked for any reason sets the slider to inactive.
			_tglBlock.InitValue (false);

		} else {
			_tglBlock.gameObject.SetActive (true);
			_animatorBlockedByPlayer.SetBool ("isActive", false);
			_containerBlockedByAdmin.gameObject.SetActive (false);
			// A room that is not blocked shows the slider set to active and no block indicators.
			_tglBlock.InitValue (true);
		}
		_isUserAction = true;
	}

	/// <summary>
	/// Chooses the template and color from IsCurrentUser. Because the entry is appended as the last
	/// child, ClearMessages can treat low indices as the oldest.
	/// </summary>
	private void _DisplayMessage(ChatMessage message)
	{
		CtrlerListEntryChat _oMessageEntry;
		if(message.IsCurrentUser)
		{
			Debug.LogFormat("OnNewMessageReceived: user is Local. LocalUserId: {0}, msg userId: {1}", AppContext.instance.localUserId, message.userId);
			_oMessageEntry = Instantiate(_tplChatPlayerEntry);
			_oMessageEntry.Color = _colPlayer;
		}
		else
		{
			Debug.LogFormat("OnNewMessageReceived: user is Opponent. LocalUserId: {0}, msg userId: {1}", AppContext.instance.localUserId, message.userId);
			_oMessageEntry = Instantiate(_tplChatOpponentEntry);
			_oMessageEntry.Color = _colOpponent;
		}
		_oMessageEntry.Message = message;
		// Passing worldPositionStays false keeps the template's local layout under the content.
		_oMessageEntry.transform.SetParent(_scrollMessagesList.content, false);
	}

}

/*
 * Keeps a cache of chat rooms, with one of them current, and runs that room's network calls.
 * SetChatRoom picks or creates the current room from a GameInfo. For a new room it raises the
 * invalidated flag and calls Update, which sends one fetch for the messages after the room's
 * LastMessageId. OnGetChatMsgListSuccess then loads blockers and messages into the room, unless
 * the reply names another room. Send, mark-as-read, block, unblock and trash requests go through
 * the same network service, and failures reach onUpdateError through OnChatError.
 */
using commons.services;
using wordox.model.dto;
using network;
using com.selrilio.core.services;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using wordox.model;
using UnityEngine.Events;
using wordox.model.chat;

namespace wordox.services.chat
{
	public class ChatRoomService : Service, Updatable
	{
		/// <summary>
		/// Each event starts with an empty handler, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event Action<IChatRoom, string> onUpdateError = (IChatRoom a, string b) => {};
        public event Action<long> onChatMsgRead             = (long a) => {};
        public event Action<bool> onChatRoomSetted          = (bool a) => {};
        public event Action onChatMessagesLoaded            = ()       => {};

		/// <summary>
		/// Reading this property can start a network fetch, because an invalidated room calls
		/// Update first.
		/// </summary>
		public IChatRoom data {
			get{ if(_invalidated) Update();
				 return _chatRoom; }
		}
		/// <summary>
		/// Rooms are appended at the end, so index 0 holds the oldest entry and Purge removes from
		/// there.
		/// </summary>
		private List<ChatRoom> _lstChatRooms = new List<ChatRoom>(100);
        private ChatRoom _chatRoom = new ChatRoom();
		/// <summary>
		/// The LastMessageId sent in the latest mark-as-read request, kept so the same id is not
		/// sent twice.
		/// </summary>
		private long _idLastRequestedAsRead;
		private bool _invalidated;
		private string _msgSended;
		public void SetChatRoom(GameInfo iGameInfo)
		{
			// Reports false and changes nothing when there is no game info, the room id is empty,
			// or the room is already current.
			if(iGameInfo==null || string.IsNullOrEmpty(iGameInfo.roomId) ||
				(iGameInfo != null && _chatRoom!=null && _chatRoom.RoomId==iGameInfo.roomId)) {

				onChatRoomSetted(false);
				return;
			}
			var rm = _lstChatRooms.Find(it=>it.RoomId==iGameInfo.roomId);
			// A cached room becomes current without a new fetch.
			if(rm!=null) {
				Debug.LogFormat("Chatroom with id {0} already exist", iGameInfo.roomId);
				_chatRoom = rm;
				onChatRoomSetted(true);
				return;
			}
			Debug.LogFormat("Chatroom create room with id {0}", iGameInfo.roomId);
			_chatRoom = new ChatRoom(iGameInfo.roomId, AppContext.instance.localUserId, iGameInfo.id, 100);
			_lstChatRooms.Add(_chatRoom);
			// Once the cache reaches 100 rooms after the add, the 10 oldest are dropped, so the
			// 100th room leaves 90, with the new room last.
			if(_lstChatRooms.Count>=100) Purge();
			Debug.LogFormat("Chat Room Setted: rid: "+iGameInfo.roomId+" / uid: "+AppContext.instance.localUserId+" / gameId: "+iGameInfo.id);
			_invalidated = true;
			// Update runs before onChatRoomSetted(true), so the fetch for the new room is already
			// sent when listeners hear of it.
			Update();
			onChatRoomSetted(true);
		}



		protected void Purge(int nbToPurge = 10) {
			// Clamping to Count keeps RemoveRange inside the list when fewer rooms than requested
			// exist.
			nbToPurge = Math.Min(nbToPurge, _lstChatRooms.Count);
			_lstChatRooms.RemoveRange(0, nbToPurge);
		}
		public void Invalidate() {
			_invalidated = true;
		}
		public void Update(float dt = 0)
		{
			// The flag is cleared when the request is sent, not when the reply arrives. Repeated
			// calls do not resend a pending fetch, and after an error a new fetch needs
			// Invalidate.
			if(_invalidated && !string.IsNullOrEmpty(_chatRoom.RoomId)) {
				Svc<SvcNetworkServices>.Instance.GetChatMsgListUncrypted(AppContext.instance.localPlayerId, _chatRoom.RoomId, _chatRoom.LastMessageId,
					OnGetChatMsgListSuccess, OnChatError);
				_invalidated = false;
			}
		}
		public bool IsValid {
			get {
				// True once the fetch has been sent, even if its reply has not arrived yet.
				return !_invalidated;
			}
		}
		public void RequestSetAsRead() 
		{	
			var lastMsgId = _chatRoom.LastMessageId;
			// The id is recorded before the reply, so a failed request for it is not retried until
			// LastMessageId changes.
			if(_idLastRequestedAsRead != lastMsgId)
			{
				Debug.LogFormat("[RequestSetAsRead] mark message {0} as read. last requestId: {1}", lastMsgId, _idLastRequestedAsRead);
				_idLastRequestedAsRead = lastMsgId;
				Svc<SvcNetworkServices>.Instance.SetChatRoomAsRead(AppContext.instance.localPlayerId, _chatRoom.RoomId, lastMsgId,
					OnSetChatRoomAsReadSuccess, OnChatError);
			}
			else {
				Debug.LogFormat("this message {0} id already requested as read, request not executed. last requestId: {1}", lastMsgId, _idLastRequestedAsRead);
			}
		}
		public void RequestBlock()
		{
			// The room is captured so the lock reply updates the room that was current when the
			// request was made, even if SetChatRoom switches rooms meanwhile.
			var room = _chatRoom;
			Svc<SvcNetworkServices>.Instance.LockChatRoom(AppContext.instance.localPlayerId, room.RoomId, true,
				response => OnLockChatRoomSuccess(room, response), OnChatError);
		}
		public void RequestUnblock()
		{	
			var room = _chatRoom;
			Svc<SvcNetworkServices>.Instance.LockChatRoom(AppContext.instance.localPlayerId, room.RoomId, false,
				response => OnLockChatRoomSuccess(room, response), OnChatError);
		}
                
        public void RequestSendMsg( ChatMessage message )
		{	
			// The message shows locally as SENDING before the call. On success it gets the server
			// id and SENT status. On error it stays in the room marked ERROR.
			message.status = ChatMessageStatus.SENDING;
			_chatRoom.AddMessage(message, true, true);
				
			Svc<SvcNetworkServices>.Instance.SendChatMsgUncrypted(AppContext.instance.localPlayerId, _chatRoom.RoomId, message.content, AppContext.instance.gameContext.gameId,
				dto => {
					message.id = dto.messageId;
						
					message.status = ChatMessageStatus.SENT;
					Debug.LogFormat("[RequestSendMsg] message id: {0}, content: {1} . sent with success", message.id, message.content);
						
					// These callbacks use _chatRoom as it is when the reply arrives, so sorting
					// and mark-as-read act on the room current at that time.
					_chatRoom.SortMessages();
					RequestSetAsRead();
				},
				error => {
					message.status = ChatMessageStatus.ERROR;
				}
			);
		}
		
		public void RequestTrashHistoric(UnityAction OnSuccess , UnityAction OnFail)
		{	
			// On a success flag the captured room is purged by its current message count. A false
			// flag and a network error both call OnFail.
			var room = _chatRoom;
			Svc<SvcNetworkServices>.Instance.TrashChatHistoric(AppContext.instance.localPlayerId, room.RoomId, room.LastMessageId, dto => {
				if(dto.success) {
					room.Purge(((ICollection<ChatMessage>)room.Messages).Count);
					OnSuccess();
				}else{
					OnFail();
				}
			},
			error => {
				OnFail();
			}
			); 
		}
		private void OnSetChatRoomAsReadSuccess(ChatMarkAsReadResponseDto response)
		{
			if(response.succes) {
				onChatMsgRead(AppContext.instance.gameContext.gameId);
			}
		}
		
		private void OnLockChatRoomSuccess(ChatRoom room, ChatLockResponseDto response)
		{
			room.SetBlockers(response.blockers.Select(it=>it.userId).ToList(), null);
		}
		
		private void OnGetChatMsgListSuccess(ChatMessageListResponseDto response)
		{
            List<ChatMessage> msgList = new List<ChatMessage>();
            Debug.LogFormat("onGetChatListSuccess");
			// A reply for another room is logged and ignored, so it never touches the current room.
			if(response.roomId!=_chatRoom.RoomId) {
				Debug.LogWarningFormat("WTF! roomId in response ({0}) not equals current room id ({1})", response.roomId, _chatRoom.RoomId);
				return;
			}
			List<long> blockers = new List<long>();
			List<long> adminBlockers = new List<long>();
			foreach (var b in response.blockers)
				blockers.Add(b.userId);
			foreach (var b in response.blockedByAdmin)
				adminBlockers.Add(b.userId);
			_chatRoom.SetBlockers(blockers, adminBlockers);

            // Server messages are mapped and added to the room, then onChatMessagesLoaded fires.
            msgList = response.messages.Select(it => 
				new ChatMessage(it.id, it.time, it.userId, it.content)).ToList();
			_chatRoom.AddMessages(msgList, false);
            onChatMessagesLoaded();
		}
		private void OnChatError(ErrorResponseDto errResponse)
		{
			// A null error response is logged with an empty message and reported with an empty
			// code.
			Debug.LogErrorFormat("ChatError : errDto={0} msg={1}", errResponse, errResponse==null?string.Empty:errResponse.message);
			onUpdateError(_chatRoom, errResponse!=null?errResponse.code:string.Empty);
		}
	}
}

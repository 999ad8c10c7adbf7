/*
 * Holds one room's messages in ascending id order, with unsent (id -1) messages first, plus the
 * blocker lists behind the blocked-state properties. Messages enter through AddMessage or
 * AddMessages, which reject duplicates via InsertMsg and trim the list once it passes its cap.
 * SetBlockers replaces the blocker lists and raises onBlockedStatusChanged once per call when
 * either list changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace wordox.model.chat
{
	public class ChatRoom : IChatRoom
	{
		public event Action<IChatRoom, List<ChatMessage>> 	onNewMessageList 									= delegate {};
		public event Action<IChatRoom, ChatMessage> 		onNewMessage 										= delegate {};
		public event Action<IChatRoom, bool> 				onBlockedStatusChanged								= delegate {};

		public const long ID_NONE = -1;

		protected string _roomId;
		protected long _userId;
		protected long _gameId = ID_NONE;

		protected List<long> _blockerUserIds = new List<long>(); // list of userId
		protected List<long> _blockedByAdmin = new List<long>(); // list of userId

		protected int _maxMessageCount;
		protected List<ChatMessage> _messages;

		public ChatRoom()
		{
			_messages = new List<ChatMessage>();
		}

		public ChatRoom(string roomId, long userId, long gameId, int maxMessageCount = 100)
		{
			_roomId = roomId;
			_userId = userId;
			_gameId = gameId;
			_maxMessageCount = maxMessageCount;
			_messages = new List<ChatMessage>();
		}

		public string RoomId { get { return _roomId; } }
		public long UserId { get { return _userId; } }

		public long GameId
		{
			get { return _gameId; }
			set { _gameId = value; }
		}

		/// <summary>
		/// True only when the sole blocker is the local user: [me] gives true, [me, opponent] gives
		/// false.
		/// </summary>
		public bool CanUnblock {
			get {
				return _blockerUserIds.Count == 1 && _blockerUserIds[0] == _userId;
			}
		}

		/// <summary>
		/// Lists are compared in order, so the same ids in another order count as a change. A null
		/// admin list leaves the stored one untouched.
		/// </summary>
		public void SetBlockers(IList<long> lstBlockers, IList<long> lstBlockedByAdmin = null)
		{
			var beforeCountBlocker = _blockerUserIds.Count;
			var beforeCountBlockedByAdmin = _blockedByAdmin.Count;

			var dispatchChangedEvent = false;
			// Blockers
			if ((beforeCountBlocker != lstBlockers.Count) || (_blockerUserIds.SequenceEqual(lstBlockers) == false))
			{
				_blockerUserIds.Clear();
				_blockerUserIds.AddRange(lstBlockers);
				dispatchChangedEvent = true;
			}

			// Blocked By Admin
			if (lstBlockedByAdmin != null)
			{
				if ((beforeCountBlockedByAdmin != lstBlockedByAdmin.Count) || (_blockedByAdmin.SequenceEqual(lstBlockedByAdmin) == false))
				{
					_blockedByAdmin.Clear();
					_blockedByAdmin.AddRange(lstBlockedByAdmin);
					dispatchChangedEvent = true;
				}
			}

			if (dispatchChangedEvent)
			{
				onBlockedStatusChanged(this, IsBlocked);
			}
		}

		public bool IsBlockedByMe { get {
				return _blockerUserIds.Contains(_userId);
			} }

		public bool IsBlockedByOpponent { get {
				foreach (var userId in _blockerUserIds)
				{
					if (userId != 0 // could be an admin 
						&& userId != _userId)
					{
						return true;
					}
				}

				return false;
			} }

		public bool IsBlockedByAdmin { get {
				return _blockedByAdmin.Count > 0;
			} }

		public bool IsImBlockedByAdmin { get {
				return _blockedByAdmin.Contains(_userId);
			} }

		public bool IsBlocked { get {
				return _blockerUserIds.Count > 0 || _blockedByAdmin.Count > 0;
			} }

		/// <summary>
		/// Scans from the end for the last positive id, relying on ascending order, and returns
		/// ID_NONE when no message has one.
		/// </summary>
		public long LastMessageId {
			get {
				var count = _messages.Count;
				for (int i = count - 1; i >= 0; i--) {
					var msg = _messages[i];
					if (msg.id > 0) {
						return msg.id;
					}
				}
				
				return ID_NONE;
			}
		}

		/// <summary>
		/// Sorts the caller's list in place and adds each message without a per-message sort or
		/// event. It then sorts once and raises onNewMessageList with only the accepted messages,
		/// which is an empty list when all of them were duplicates.
		/// </summary>
		public void AddMessages(List<ChatMessage> iLstMsg, bool purgeBefore = false)
		{
			var msgCount = iLstMsg == null ? 0 : iLstMsg.Count;
			if (msgCount == 0)
			{
				return;
			}

			if (purgeBefore)
			{
				_messages.RemoveAll(s => { return true; });
			}

			iLstMsg.Sort();

			var loadedMessages = new List<ChatMessage>();
			for (int i = 0; i < msgCount; i++)
			{
				var msg = iLstMsg[i];
				if (AddMessage(msg, false, false))
				{
					loadedMessages.Add(msg);
				}
			}

			SortMessages();
			onNewMessageList(this, loadedMessages);
		}

		/// <summary>
		/// A message counts as already present when it is the same object or shares a real id, so
		/// two distinct id -1 messages are both kept.
		/// </summary>
		private bool InsertMsg(ChatMessage msg)
		{
			// check if the message is already inside the list
			var inserted = _messages.Find(it =>
			{
				return ReferenceEquals(it, msg) || (it.id == msg.id && msg.id != ID_NONE);
			});
			if (inserted != null)
			{
				Debug.LogFormat("message {0} already into the room", msg);
				return false;
			}

			_messages.Add(msg);
			return true;
		}

		/// <summary>
		/// Orders by id alone. List.Sort is not stable, so messages that share id -1 may change
		/// their relative order.
		/// </summary>
		public void SortMessages()
		{
			if (_messages == null)
			{
				return;
			}

			_messages.Sort((x, y) =>
			{
				return x.id.CompareTo(y.id);
			});
		}

		public bool AddMessage(ChatMessage message, bool sort = true, bool dispatchEvent = true)
		{
			if (InsertMsg(message) == false)
			{
				return false;
			}

			if (sort)
			{
				SortMessages();
			}

			if (dispatchEvent)
			{
				onNewMessage(this, message);
			}

			// Drops the ten oldest sent messages: a cap of 100 and 101 messages leaves 91. Unsent
			// messages (id -1) sort first and are kept.
			if (_messages.Count > _maxMessageCount)
			{
				var start = _messages.TakeWhile(it => it.id == ID_NONE).Count();
				_messages.RemoveRange(start, Math.Min(10, _messages.Count - start));
			}

			return true;
		}

		/// <summary>
		/// Removes up to nbToPurge entries from the front of the list and raises no event.
		/// </summary>
		public void Purge(int nbToPurge = 10)
		{
			nbToPurge = Math.Min(nbToPurge, _messages.Count);
			_messages.RemoveRange(0, nbToPurge);
		}

		/// <summary>
		/// Returns the live list, not a copy, so edits made through it skip the duplicate checks
		/// and events.
		/// </summary>
		public IList<ChatMessage> Messages
		{
			get { return _messages; }
		}
	}
}

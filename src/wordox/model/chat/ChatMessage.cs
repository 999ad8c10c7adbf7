/*
 * Chat message model. The (userId, content, timestamp) constructor leaves id at -1, while the
 * four-argument one sets it. Status changes raise onStatusChanged, and CompareTo defines list
 * ordering.
 */
using System;
using UnityEngine;

namespace wordox.model.chat
{
	public class ChatMessage : IComparable
	{
		public event Action<ChatMessageStatus> 	onStatusChanged 				= delegate {};

		private long _id = -1;
		private long _timestamp;
		private long _userId;
		private string _content;
		private ChatMessageStatus _status;

		public ChatMessage(long userId, string content, long timestamp)
		{
			_userId = userId;
			_content = content;
			_timestamp = timestamp;
		}

		public ChatMessage(long id, long timestamp, long userId, string content)
		{
			_id = id;
			_timestamp = timestamp;
			_userId = userId;
			_content = content;
		}

		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}

		public long userId
		{
			get { return _userId; }
			set { _userId = value; }
		}

		public string content
		{
			get { return _content; }
			set { _content = value; }
		}

		public ChatMessageStatus status
		{
			get { return _status; }
			// Listeners receive SENT, but the stored status then falls back to NONE, so the getter
			// never returns SENT after this setter.
			set {
				_status = value;
				onStatusChanged(_status);
				if (ChatMessageStatus.SENT.Equals(_status)) 
				{
					_status = ChatMessageStatus.NONE;
				}
			}
		}

		public bool IsCurrentUser
		{
			get { return _userId == AppContext.instance.localUserId; }
		}

		public String ToString()
		{
			return string.Format("[ChatMessage id: {0}, timestamp: {1}, userId: {2}, content: {3}", _id, _timestamp, _userId, _content);
		}

		/// <summary>
		/// Two messages with id -1 are ordered by timestamp, newest first, and this never returns 0
		/// for them. Otherwise messages are ordered by ascending id, so -1 comes before any
		/// positive id: ids -1, 3, 7.
		/// </summary>
		public int CompareTo(object obj)
		{
			ChatMessage other = (ChatMessage)obj;

			if (this.id == -1 && other.id == -1)
			{
				return this._timestamp > other.timestamp ? -1 : 1;
			}

			return this.id.CompareTo(other.id);
		}
	}
}

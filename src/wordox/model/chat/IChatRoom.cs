/*
 * Chat room bound to a user and a game: it raises events for single and batched new messages and
 * for block changes, reports blocking by its source, sorts messages, and takes blocker ids with
 * optional admin-blocked ids.
 */
using System;
using System.Collections.Generic;

namespace wordox.model.chat
{
	public interface IChatRoom
	{
		event Action<IChatRoom, ChatMessage> onNewMessage;
		event Action<IChatRoom, List<ChatMessage>> onNewMessageList;
		event Action<IChatRoom, bool> onBlockedStatusChanged;

		string RoomId { get; }
		
		long UserId { get; }
		
		long GameId { get; }
		
		bool CanUnblock { get; }
		
		bool IsBlocked { get; }
		
		bool IsBlockedByMe { get; }
		
		bool IsBlockedByOpponent { get; }
		
		bool IsBlockedByAdmin { get; }
		
		bool IsImBlockedByAdmin { get; }
		
		long LastMessageId { get; }
		
		IList<ChatMessage> Messages { get; }

		void SortMessages();
		
		void SetBlockers(IList<long> lstBlockers, IList<long> lstBlockedByAdmin = null);
	}
}

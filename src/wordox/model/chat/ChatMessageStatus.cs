/*
 * Delivery states of a chat message: none, sending, sent or error.
 */
namespace wordox.model.chat
{
	public enum ChatMessageStatus
	{
		NONE,
		SENDING,
		SENT,
		ERROR
	}
}

/*
 * Describes a received gift: sender identity and picture, coin and joker counts, and the sender's
 * level, tagged as elements 1 to 7. It implements MessageDto.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class GiftMessageDto : ClosObfuscationHelper, MessageDto
	{
		[ClosElement(1)]
		public string id;
		[ClosElement(2)]
		public string senderName;
		[ClosElement(3)]
		public string senderPicture;
		[ClosElement(4)]
		public int coins;
		[ClosElement(5)]
		public int jokers;
		[ClosElement(6)]
		public int playerLevel;
		[ClosElement(7)]
		public string senderPublicId;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Eight null slots cover elements 0 to 7, because none of the fields needs possible
			// types.
			return new Type[8][];
		}
	}
}

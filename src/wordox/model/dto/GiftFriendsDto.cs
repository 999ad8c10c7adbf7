/*
 * Describes one friend entry for gifting: id, name, picture, an alreadySent flag, fbid, level and
 * current medal, tagged as elements 1 to 7.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class GiftFriendsDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long id;
		[ClosElement(2)]
		public string name;
		[ClosElement(3)]
		public string picture;
		[ClosElement(4)]
		public bool alreadySent;
		[ClosElement(5)]
		public string fbid;
		[ClosElement(6)]
		public int level;
		[ClosElement(7)]
		public MedalTypeDto currentMedal;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Eight slots span element numbers 0 to 7. All are null because no field here carries
			// a ClosPossibleTypes list.
			return new Type[8][];
		}
	}
}

using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1421800987u)]
	public class HallOfFameResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long startTime;
		[ClosElement(2)]
		public long remainingTime;
		[ClosElement(3), ClosPossibleTypes(new Type[]
		{
			typeof(HallOfFamePlayerInfoDto)
		})]
		public List<HallOfFamePlayerInfoDto> bestPlayers;
		[ClosElement(4), ClosPossibleTypes(new Type[]
		{
			typeof(HallOfFamePlayerInfoDto)
		})]
		public List<HallOfFamePlayerInfoDto> mostActivePlayers;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slots follow element numbers 0 to 4. Slots 1 and 2 are the long time fields and need
			// no types. Slots 3 and 4 name HallOfFamePlayerInfoDto for the two lists, so
			// renumbering a list means moving its slot too.
			return new Type[][]
			{
				null,
				null,
				null,
				new Type[]
				{
					typeof(HallOfFamePlayerInfoDto)
				},
				new Type[]
				{
					typeof(HallOfFamePlayerInfoDto)
				}
			};
		}
	}
}

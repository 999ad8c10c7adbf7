/*
 * Root message holding a GameTypeDto and a list of actions. It implements ActionAwareDto.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(3618797027u)]
	public class NudgeResponseDto : ClosObfuscationHelper, ActionAwareDto
	{
		[ClosElement(1)]
		public GameTypeDto type;
		[ClosElement(2), ClosPossibleTypes(new Type[]
		{
			typeof(FacebookNotificationDto)
		})]
		public List<ActionDto> actions;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three slots cover elements 0 to 2. Only slot 2, for actions, carries a type.
			return new Type[][]
			{
				null,
				null,
				new Type[]
				{
					typeof(FacebookNotificationDto)
				}
			};
		}
	}
}

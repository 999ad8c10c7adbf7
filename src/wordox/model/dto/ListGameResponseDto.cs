/*
 * Root message with two lists of ListGameItemDto, yourMoves and theirMoves. Each list declares its
 * element type on the field and again at the slot for its element number.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(169776622u)]
	public class ListGameResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(ListGameItemDto)
		})]
		public List<ListGameItemDto> yourMoves;
		[ClosElement(2), ClosPossibleTypes(new Type[]
		{
			typeof(ListGameItemDto)
		})]
		public List<ListGameItemDto> theirMoves;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slot 0 has no element. Slots 1 and 2 mirror the attributes on yourMoves and
			// theirMoves, so reordering these elements means reordering the slots.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(ListGameItemDto)
				},
				new Type[]
				{
					typeof(ListGameItemDto)
				}
			};
		}
	}
}

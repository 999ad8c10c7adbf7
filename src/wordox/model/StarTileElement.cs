/*
 * Empty subclass of TileSpecialElement with only a parameterless constructor.
 */
using UnityEngine;

namespace wordox.model
{
	public class StarTileElement : TileSpecialElement
	{
		public StarTileElement()
		{
		}
	}
}

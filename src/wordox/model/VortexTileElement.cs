/*
 * Another empty TileSpecialElement subclass, told apart from the others only by its type.
 */
using UnityEngine;

namespace wordox.model
{
	public class VortexTileElement : TileSpecialElement
	{
		public VortexTileElement()
		{
		}
	}
}

/*
 * Board square with fixed x and y coordinates and a replaceable special element; position builds a
 * new Vector2I from the coordinates on each read.
 */
using UnityEngine;
using commons.utils;

namespace wordox.model
{
	public class Tile
	{
		private TileSpecialElement _specialElement;
		public readonly int x;
		public readonly int y;

		public Tile(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public TileSpecialElement specialElement
		{
			get { return _specialElement; }
			set { _specialElement = value; }
		}

		public Vector2I position
		{
			get { return new Vector2I(x, y); }
		}
	}
}

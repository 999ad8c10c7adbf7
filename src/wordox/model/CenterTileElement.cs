/*
 * Declares a tile special element with no data or behaviour of its own.
 */
using UnityEngine;

namespace wordox.model
{
    public class CenterTileElement : TileSpecialElement
    {
        public CenterTileElement() : base(){}
    }
}

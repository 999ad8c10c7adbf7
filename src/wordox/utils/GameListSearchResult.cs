/*
 * Holds a game list entry together with whether it was found in the your-moves list (true) or the
 * their-moves list.
 */
using wordox.model;
using wordox.model.dto;
using wordox.utils.extensions;

namespace wordox.utils
{
    public class GameListSearchResult
    {
        public readonly ListGameItemDto item;
        public readonly bool yourMove;

        public GameListSearchResult(ListGameItemDto _item, bool _yourMove)
        {
            this.item = _item;
            this.yourMove = _yourMove;
        }
    }
}

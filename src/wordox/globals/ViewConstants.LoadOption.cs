namespace wordox.globals
{
    public static partial class ViewConstants
    {
        /// <summary>
        /// An option passed when loading a view; the view loader picks each one out by its type.
        /// </summary>
        public interface LoadOption
        {
        }

        /// <summary>
        /// Names of the levels (view prefabs) that views switch to.
        /// </summary>
        public static class LevelName
        {
            public const string Home = AppGlobals.LEVEL_MENU;
            public const string BetChoice = AppGlobals.LEVEL_BET;
            public const string AddWordoxFriend = AppGlobals.LEVEL_ADD_WORDOX_FRIEND;
            public const string PartyWithFbFriends = AppGlobals.LEVEL_FACEBOOK_BUDDIES;
            public const string PartyWithFavoriteOrLastOpponents = AppGlobals.LEVEL_FAVORITE_OR_LAST_OPPONENTS;
        }
    }
}

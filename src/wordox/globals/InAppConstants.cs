/*
 * Maps in-app feature keys to the display bindings for a shop entry: logo sprite name, title key,
 * description key and sort order. GetInAppFeatureBindings looks a name up in a private dictionary.
 * Any unknown name falls back to a private sentinel entry with an upgrades logo, empty keys and
 * order 999.
 */
using System.Collections.Generic;

namespace wordox.globals
{
public static class InAppConstants
{
    /// <summary>
    /// Sentinel key. It is private and not in VALID_FEATURE_KEYS, so it is only reached as the
    /// fallback.
    /// </summary>
    private const string FEATURE_NONE_NAME      = "$$$_feature_none_$$$";
    public const string FEATURE_STOP_ADS_KEY    = "stopads";
    public const string FEATURE_USER_STATS_KEY  = "userstats";
    public const string FEATURE_FRIENDS_STATS_KEY = "friendsstats";
    public const string FEATURE_PREMIUM_KEY     = "premium";
    public static readonly string[] VALID_FEATURE_KEYS = new string[] { FEATURE_STOP_ADS_KEY, FEATURE_USER_STATS_KEY, FEATURE_FRIENDS_STATS_KEY, FEATURE_PREMIUM_KEY };

    /// <summary>
    /// Order runs 1 to 4 for the real features, and the fallback's 999 places it after them when
    /// sorted ascending.
    /// </summary>
    private static readonly Dictionary<string, InAppFeatureBindings> FEATURE_BINDINGS_MAP =
        new Dictionary<string, InAppFeatureBindings>
    {
        { FEATURE_NONE_NAME, new InAppFeatureBindings("logo_upgrades", string.Empty, string.Empty, 999) },
        { FEATURE_PREMIUM_KEY , new InAppFeatureBindings("logo_deluxe", "labelPremiumOptionTitle", "labelPremiumOptionDesc", 1) },
        { FEATURE_STOP_ADS_KEY, new InAppFeatureBindings("logo_stop", "labelStopPubOptionTitle", "labelStopPubOptionDesc", 2) },
        { FEATURE_USER_STATS_KEY, new InAppFeatureBindings("logo_stats", "labelStatsPersoOptionTitle", "labelStatsPersoOptionDesc", 3) },
        { FEATURE_FRIENDS_STATS_KEY, new InAppFeatureBindings("logo_cup", "labelStatsWithFriendsOptionTitle", "labelStatsWithFriendsOptionDesc", 4) }
    };

    /// <summary>
    /// Immutable once built, because every field is readonly.
    /// </summary>
    public struct InAppFeatureBindings
    {
        public readonly string logoSprite;
        public readonly string titleKey;
        public readonly string descKey;
        public readonly int order;

        public InAppFeatureBindings(string logoSprite, string titleKey, string descKey, int order)
        {
            this.logoSprite = logoSprite;
            this.titleKey = titleKey;
            this.descKey = descKey;
            this.order = order;
        }
    }

    /// <summary>
    /// For example, "premium" gives logo_deluxe with order 1, and "foo" gives the fallback with
    /// empty keys. A null name makes Dictionary.ContainsKey throw ArgumentNullException.
    /// </summary>
    public static InAppFeatureBindings GetInAppFeatureBindings(string internalName)
    {
        return FEATURE_BINDINGS_MAP.ContainsKey(internalName) ? FEATURE_BINDINGS_MAP[internalName] : FEATURE_BINDINGS_MAP[FEATURE_NONE_NAME];
    }
}
}

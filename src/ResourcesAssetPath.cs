using UnityEngine;

/// <summary>
/// Container of resources asset path when loading through Resources.Load or any variation
/// </summary>
public static class ResourcesAssetPath
{
    /// <summary>
    /// Paths are relative to a Resources folder and end in a separator or underscore, so callers
    /// append only a name; e.g. FAKE_AVATAR_ASSET_PATH + 3 gives "textures/fakeStats/avatar_3".
    /// </summary>
    public const string FAKE_AVATAR_ASSET_PATH = "textures/fakeStats/avatar_";
    public const string LEAGUE_ICON_ASSET_PATH = "textures/league/stats/";
    public const string BADGE_ASSET_PATH = "textures/levels/";
    public const string CARTOUCHE_ASSET_PATH = "textures/levels/cartouches/";
    public const string CUP_ASSET_PATH = "textures/league/cups/";
    public const string BLAZON_ASSET_PATH = "textures/league/blazons/";
}

using System;

/// <summary>
/// Associates a bundle Id to a specific config file.
/// </summary>
[Serializable]
public struct BundleIdToAbstractConfig
{
    ///////////////////////////////////////////////////////////
    // VARIABLES
    ///////////////////////////////////////////////////////////

    /// <summary>
    /// The package name.
    /// </summary>
    public string bundleID;

    /// <summary>
    /// The config related.
    /// </summary>
    public AbstractConfigScriptableObject config;
}

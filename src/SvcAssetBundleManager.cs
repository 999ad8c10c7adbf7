using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles by URL and version and keeps them loaded until unloaded. A bundle whose
/// download failed is not kept, so getAssetBundle then returns null.
/// </summary>
public class SvcAssetBundleManager : Svc<SvcAssetBundleManager>
{
    private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

    protected override string GetLogColor()
    {
        return "#2a6080";
    }

    private static string Key(string url, int version)
    {
        return url + "#" + version;
    }

    /// <summary>
    /// A bundle already loaded for this URL and version is not downloaded again.
    /// </summary>
    public IEnumerator downloadAssetBundle(string url, int version)
    {
        string key = Key(url, version);
        if (_bundles.ContainsKey(key))
        {
            yield break;
        }

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                LogWarning("download of {0} failed: {1}", url, www.error);
                yield break;
            }
            // Another download of the same bundle may have finished meanwhile.
            if (!_bundles.ContainsKey(key) && www.assetBundle != null)
            {
                _bundles.Add(key, www.assetBundle);
            }
        }
    }

    public AssetBundle getAssetBundle(string url, int version)
    {
        AssetBundle bundle;
        _bundles.TryGetValue(Key(url, version), out bundle);
        return bundle;
    }

    public void Unload(string url, int version, bool allObjects)
    {
        string key = Key(url, version);
        AssetBundle bundle;
        if (_bundles.TryGetValue(key, out bundle))
        {
            bundle.Unload(allObjects);
            _bundles.Remove(key);
        }
    }
}

/*
 * Keeps a table of named league skins and hands out SkinLeague assets for them, either from
 * Resources or from a downloaded asset bundle, depending on two config flags. DownloadSkinLeague
 * and GetSkinLeague make the same three-way choice: bundles plus local, bundles only, or local
 * only. In the mixed mode, names registered in the table go local and any other name goes to a
 * bundle. Local loads are cached and reference counted, so each local GetSkinLeague should be
 * matched by one UnloadSkinLeague with the same name, which frees the asset when the count reaches
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SvcSkinManager : Svc<SvcSkinManager>
{
    /// <summary>
    /// Registers six all-language skins: "Default" at the default path plus "Default", and
    /// "Default0" to "Default4" at the path plus the digit, so "Default3" loads from
    /// DEFAULT_SKIN_WAY followed by "3". All six share DEFAULT_SKIN_JSON.
    /// </summary>
    private SvcSkinManager()
    {
        _dictSkin = new Dictionary<string, Skin>();

        _dictLoadSkin = new Dictionary<string, SkinLeague>();

        Skin subline = new Skin(true);
        subline.AddResource(LOCALE_ALL, string.Concat(DEFAULT_SKIN_WAY, DEFAULT_SKIN), DEFAULT_SKIN_JSON);
        _dictSkin.Add(DEFAULT_SKIN, subline);
        
        subline = new Skin(true);
        subline.AddResource(LOCALE_ALL, string.Concat(DEFAULT_SKIN_WAY, 0), DEFAULT_SKIN_JSON);
        _dictSkin.Add(string.Concat(DEFAULT_SKIN, 0), subline);
        subline = new Skin(true);
        subline.AddResource(LOCALE_ALL, string.Concat(DEFAULT_SKIN_WAY, 1), DEFAULT_SKIN_JSON);
        _dictSkin.Add(string.Concat(DEFAULT_SKIN, 1), subline);
        subline = new Skin(true);
        subline.AddResource(LOCALE_ALL, string.Concat(DEFAULT_SKIN_WAY, 2), DEFAULT_SKIN_JSON);
        _dictSkin.Add(string.Concat(DEFAULT_SKIN, 2), subline);
        subline = new Skin(true);
        subline.AddResource(LOCALE_ALL, string.Concat(DEFAULT_SKIN_WAY, 3), DEFAULT_SKIN_JSON);
        _dictSkin.Add(string.Concat(DEFAULT_SKIN, 3), subline);
        subline = new Skin(true);
        subline.AddResource(LOCALE_ALL, string.Concat(DEFAULT_SKIN_WAY, 4), DEFAULT_SKIN_JSON);
        _dictSkin.Add(string.Concat(DEFAULT_SKIN, 4), subline);
    }
    private const string DEFAULT_SKIN = "Default";
    private const string DEFAULT_SKIN_WAY = "Skins/SkinWordoxCupDefault/WordoxLeague";
    private const string DEFAULT_SKIN_JSON = "{\"bcn\" : \"#1F2425FF\",\"tn\" : \"#FFFFFFFF\"," +
                                             "\"bl\" : \"#00FF00FF\",\"tld\" : \"#FFFFFFFF\"," +
                                             "\"bmi\" : \"#1F2425FF\",\"tmi\" : \"#FFFFFFFF\"," +
                                             "\"tc\" : \"#0000FFFF\"}";
    private const string LOCALE_ALL = "all_ALL";

    /// <summary>
    /// SkinLeague assets already loaded from Resources, keyed by skin name; an entry stays here
    /// while that skin's refCount is above zero.
    /// </summary>
    private Dictionary<string, SkinLeague> _dictLoadSkin;
    /// <summary>
    /// Skin names that can be loaded locally, with their per-locale resource paths and JSON; a name
    /// missing here is treated as a bundle skin by the mixed-mode methods and by UnloadSkinLeague.
    /// </summary>
    private Dictionary<string, Skin> _dictSkin;

    #region helpers
    
    protected override string GetLogColor()
    {
        return "#80002a";
    }
    #endregion

    #region Implementation
    /// <summary>
    /// Prepares a skin before GetSkinLeague is called with the same arguments; both methods pick
    /// their branch from the same flags, so a bundle fetched here is the one GetSkinLeagueRemote
    /// later reads.
    /// </summary>
    public IEnumerator DownloadSkinLeague(string oName, string url)
    {
        if (Svc<SvcConfigManager>.Instance.UseAssetBunble && Svc<SvcConfigManager>.Instance.UseLocalAssetBundle)
        {
            yield return coroutineLauncher.StartCoroutine(DownloadSkinLeagueBoth(oName, url));
        }
        else if (Svc<SvcConfigManager>.Instance.UseAssetBunble)
        {
            yield return coroutineLauncher.StartCoroutine(DownloadSkinLeagueRemote(oName, url));
        }
        else
        {
            yield return coroutineLauncher.StartCoroutine(DownloadSkinLeagueLocal());
        }
    }

    private IEnumerator DownloadSkinLeagueBoth(string oName, string url)
    {
        if (!_dictSkin.ContainsKey(oName))
        {
            yield return coroutineLauncher.StartCoroutine(DownloadSkinLeagueRemote(oName, url));
        }

        // In the mixed mode this runs whether or not a bundle was fetched, and it only waits one
        // frame.
        yield return coroutineLauncher.StartCoroutine(DownloadSkinLeagueLocal());
    }

    /// <summary>
    /// Uses version 0, the same version GetSkinLeagueRemote and UnloadSkinLeague pass to the asset
    /// bundle manager.
    /// </summary>
    private IEnumerator DownloadSkinLeagueRemote(string oName, string url)
    {
        yield return coroutineLauncher.StartCoroutine(Svc<SvcAssetBundleManager>.Instance.downloadAssetBundle(url, 0));
    }

    private IEnumerator DownloadSkinLeagueLocal()
    {
        yield return null;
    }

    public SkinLeague GetSkinLeague(string oName, string url)
    {
        if (Svc<SvcConfigManager>.Instance.UseAssetBunble && Svc<SvcConfigManager>.Instance.UseLocalAssetBundle)
        {
            return GetSkinLeagueBoth(oName, url);
        }
        else if (Svc<SvcConfigManager>.Instance.UseAssetBunble)
        {
            return GetSkinLeagueRemote(oName, url);
        }
        else
        {
            return GetSkinLeagueLocal(oName);
        }
    }

    private SkinLeague GetSkinLeagueBoth(string oName, string url)
    {
        if (!_dictSkin.ContainsKey(oName))
        {
            return GetSkinLeagueRemote(oName, url);
        }
        else
        {
            return GetSkinLeagueLocal(oName);
        }
    }

    private SkinLeague GetSkinLeagueRemote(string oName, string url)
    {
        AssetBundle bundle = Svc<SvcAssetBundleManager>.Instance.getAssetBundle(url, 0);
        // A missing bundle falls back to the local "Default" skin instead of returning null; a
        // present bundle returns its asset named "Skin", which is not reference counted here.
        if (bundle == null)
        {
            oName = DEFAULT_SKIN;
        }
        else 
        {
            return bundle.LoadAsset<SkinLeague>("Skin");
        }

        return GetSkinLeagueLocal(oName);
    }

    /// <summary>
    /// Returns null for an unregistered name; otherwise the first call loads and caches the asset
    /// and later calls return the cached one.
    /// </summary>
    private SkinLeague GetSkinLeagueLocal(string oName)
    {
        Skin subLine;
        if (_dictSkin.TryGetValue(oName, out subLine))
        {
            SkinLeague skinLeague = null;
            // Both branches add one to refCount, so two calls followed by one unload keep the
            // asset loaded.
            if (_dictLoadSkin.ContainsKey(oName))
            {
                subLine.refCount = subLine.refCount + 1;
                skinLeague = _dictLoadSkin[oName];
            }
            else
            {
                // Non-all-language skins are looked up by the current language, which must have a
                // resource entry or the dictionary indexer throws.
                if (subLine.isAllLangages)
                {
                    skinLeague = Resources.Load<SkinLeague>(_dictSkin[oName].resources[LOCALE_ALL].locationSkinLeague);
                }
                else
                {
                    skinLeague = Resources.Load<SkinLeague>(_dictSkin[oName].resources[Localization.instance.currentLanguage].locationSkinLeague);
                }

                _dictSkin[oName].refCount = _dictSkin[oName].refCount + 1;
                _dictLoadSkin.Add(oName, skinLeague);
            }

            return skinLeague;
        }

        return null;
    }
    
    /// <summary>
    /// Returns false with null JSON for an unregistered name; otherwise picks the resource by the
    /// same locale rule as GetSkinLeagueLocal, without loading anything or changing refCount.
    /// </summary>
    public bool GetSkinLeagueJSON(string oName, out string oJson)
    {
        if (_dictSkin.ContainsKey(oName))
        {
            if (_dictSkin[oName].isAllLangages)
            {
                oJson = _dictSkin[oName].resources[LOCALE_ALL].json;
            }
            else
            {
                oJson = _dictSkin[oName].resources[Localization.instance.currentLanguage].json;
            }

            return true;
        }

        oJson = null;
        
        return false;
    }

    /// <summary>
    /// A null or empty name does nothing. A name outside the skin table has its bundle unloaded,
    /// with allObjects passed through. A registered, currently loaded name loses one reference, and
    /// at zero its asset is unloaded and dropped from the cache, so the next request loads it
    /// again.
    /// </summary>
    public void UnloadSkinLeague(string oName, string url, bool allObjects)
    {
        Skin subLine;
        if (!string.IsNullOrEmpty(oName))
        {
            if (!_dictSkin.ContainsKey(oName))
            {
                Svc<SvcAssetBundleManager>.Instance.Unload(url, 0, allObjects);
            }
            else if (_dictLoadSkin.ContainsKey(oName) && _dictSkin.TryGetValue(oName, out subLine))
            {
                subLine.refCount = subLine.refCount - 1;
                if (subLine.refCount == 0)
                {
                    Resources.UnloadAsset(_dictLoadSkin[oName]);
                    _dictLoadSkin.Remove(oName);
                }
            }
        }
    }
    #endregion
    
    #region Classes publiques

    /// <summary>
    /// One registered skin: its resources keyed by locale code, its count of outstanding local
    /// loads, and whether the single LOCALE_ALL resource serves every language.
    /// </summary>
    public class Skin

    {
        public Dictionary<string, SkinResource> resources;

        public int refCount;

        public bool isAllLangages;
        

        public Skin(bool AllLangages = false)
        {
            resources = new Dictionary<string, SkinResource>();
            refCount = 0;
            isAllLangages = AllLangages;
        }
        
        /// <summary>
        /// Dictionary.Add throws if the same language is added twice to one skin.
        /// </summary>
        public void AddResource(string oLanguage, string oLocationSkinLeague, string oJson = null)
        {
            resources.Add(oLanguage, new SkinResource(oLocationSkinLeague, oJson));
        }
        
        /// <summary>
        /// The Resources path of the SkinLeague asset, plus the JSON that GetSkinLeagueJSON returns
        /// for that locale.
        /// </summary>
        public struct SkinResource
        {
            public string locationSkinLeague;
            public string json;

            public SkinResource(string oLocationSkinLeague, string oJson = null)
            {
                locationSkinLeague = oLocationSkinLeague;
                json = oJson;
            }
        }
    }
    #endregion
}

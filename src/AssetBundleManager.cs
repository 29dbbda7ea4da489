/*
 * Loads assets by name from AssetBundle files in the streaming assets folder, opening each bundle
 * once and keeping it in a static cache keyed by bundle name. LoadAsset goes through LoadBundle,
 * which creates the cache on first use and reloads any bundle whose cached entry has become null.
 * A failed load logs a warning and yields null instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AssetBundleManager
{
    public static Dictionary<string, AssetBundle> cachedAssetBundles;

    public static UnityEngine.Object LoadAsset(string assetName, string bundleName)
    {
        return LoadAsset<UnityEngine.Object>(assetName, bundleName);
    }

    public static T LoadAsset<T>(string assetName, string bundleName) where T : UnityEngine.Object
    {
        // A null or empty asset name returns null without opening the bundle.
        if (assetName == null || assetName == "")
            return null;

        var bundle = LoadBundle(bundleName);

        if (bundle != null)
        {
            return bundle.LoadAsset<T>(assetName);
        }

        return null;
    }

    public static AssetBundle LoadBundle(string bundleName)
    {
        if (cachedAssetBundles == null)
        {
            cachedAssetBundles = new Dictionary<string, AssetBundle>();
        }

        if (!cachedAssetBundles.ContainsKey(bundleName) || cachedAssetBundles[bundleName] == null)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(UnityEngine.Application.streamingAssetsPath, bundleName));
            if (bundle == null)
            {
                Debug.LogWarning("Failed to load asset bundle " + bundleName + ". Returning a null object.");
                return null;
            }

            cachedAssetBundles[bundleName] = bundle;
        }

        return cachedAssetBundles[bundleName];
    }

}

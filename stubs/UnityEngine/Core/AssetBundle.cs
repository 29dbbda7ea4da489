// Stand-in for the Unity engine: AssetBundle, read from a plain bundle list (format: Serialization.cs).
// An asset that the list doesn't hold loads as null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        internal readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Serialization.ReadBundle(path);
        }

        // A prefab loads as its root object, or as its root's component of the asked type.
        public T LoadAsset<T>(string name) where T : Object
        {
            if (!m_assets.TryGetValue(name, out Object asset)) return null;
            if (asset is T found) return found;
            return asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null;
        }
    }
}

// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest and Caching: bundles that hold nothing (the game's data comes from Resources).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public Object LoadAsset(string name) => null;

        public Object[] LoadAllAssets() => new Object[0];

        public string[] GetAllAssetNames() => new string[0];

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
    }

    public static class Caching
    {
        /// <summary>The download cache is always ready here.</summary>
        public static bool ready => true;

        /// <summary>There is no cache to clear; reports success.</summary>
        public static bool CleanCache() => true;
    }
}

/*
 * Downloads asset bundles from the streaming assets folder through Unity's cache, loads every
 * asset of each bundle into allAssets, then unloads the bundle so later lookups read only that
 * dictionary. Awake starts the download of the manifest bundle, and Update polls allAssets until
 * the manifest object appears, then sets IsReady. Once the manifest is set, LoadAssetBundle adds
 * the "resbundle/" folder to paths and first fetches the bundle's dependencies that are not yet
 * recorded, counting their completions in static fields before fetching the main bundle. Keys are
 * the full URL with the version number appended.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文件名规则文件名.assetbundle版本号
/// 目录为Assetsbundles/resbundle/
/// 文件名中不存在".assetbundle",则从manifest下载。
/// </summary>
public class BundleLoader : BaseAllSceneSingleton<BundleLoader>
{
    /// <summary>
    /// 存储所有资源文件
    /// </summary>
    private Dictionary<string,Object> allAssets = new Dictionary<string, Object>();

    /// <summary>
    /// With no manifest yet, this request gets no folder prefix and no dependencies, so it fetches
    /// the manifest bundle directly at bundleUrl + "Assetsbundles".
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        //清空缓存
        Caching.CleanCache();

        LoadAssetBundle("Assetsbundles");
    }

    public override void Update()
    {
        base.Update();
        // Runs every frame until the manifest bundle has been loaded; GetAsset lower-cases the
        // name, so it finds "assetbundlemanifest" in allAssets.
        if (manifest == null)
        {
            var result = this.GetAsset("AssetBundleManifest");
            if (result != null)
            {
                manifest = result as AssetBundleManifest;
                IsReady = true;
            }
        }
    }

    /// <summary>
    /// 下载文件版本号
    /// </summary>
    public static int bundleVersion = 0;  //从配置中来

    /// <summary>
    /// Example key: with bundleVersion 0 and url "ui.assetbundle" after the manifest is set,
    /// LoadAssetBundle builds bundleUrl + "resbundle/ui.assetbundle0".
    /// </summary>
    public static string bundleUrl = string.Format("file:///{0}/Assetsbundles/", Application.streamingAssetsPath);

    public static AssetBundleManifest manifest = null;
    public static bool IsReady = false;

    /// <summary>
    /// These hold one dependency batch: how many dependency downloads were started, how many
    /// finished, and which main bundle to fetch afterwards; a later call with dependencies
    /// overwrites them.
    /// </summary>
    private static bool dpdLoaded = false;
    private static int dpdCount = 0;
    private static int curDpd = 0;
    public static bool SingleLoadOver = true;
    private static string curUrl = string.Empty;

    /// <summary>
    /// 存储可用bundle
    /// </summary>
    private static Dictionary<string, AssetBundleRef> dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();

    /// <summary>
    /// 存储已经准备好的资源
    /// </summary>
    private static List<string> dictReadyToLoad = new List<string>();
    /// <summary>
    /// 存储已载入的目录
    /// </summary>
    private static Dictionary<string, List<string>> dictAssetBundleLoadedRes = new Dictionary<string, List<string>>();

    public AssetBundle getAssetBundle(string url, int version)
    {
        string key = url + version.ToString();
        AssetBundleRef abRef;
        if (dictAssetBundleRefs.TryGetValue(key, out abRef))
            return abRef.assetBundle;
        else
            return null;
    }

    /// <summary>
    /// 第一次下载AB,直接调用此方法。所有资源一次性全部Load。
    /// Load后的Obj对象被存储在一个incache字典中，可使用Instantiate 进行对象实例化创建。
    /// </summary>
    /// <param name="url">指定url位置开始下载，该路径从资源服务器根目录下回溯至assetbundle文件 直接填目录名称</param>
    /// <param name="dgtAfterLoad">下载完成后调用的方法</param>
    public void LoadAssetBundle(string url, System.Action dgtAfterLoad = null)
    {
        string _resdname = string.Empty;
        if (manifest != null)
        {
            _resdname = "resbundle/";  // 资源目录名称
            if (!url.Contains(".assetbundle"))
            {
                //文件名中不存在".assetbundle",则从manifest下载
            }
        }

        string key = bundleUrl + _resdname + url + bundleVersion.ToString();

        // A bundle already held or already recorded as loaded is skipped, and dgtAfterLoad is then
        // not called.
        if (dictAssetBundleRefs.ContainsKey(key) || dictAssetBundleLoadedRes.ContainsKey(key))
        {   //此文件存在
            return;
        }

        SingleLoadOver = false;

        // If Unity's cache is not ready, the call returns without starting any download.
        while (!Caching.ready)
        {
            return;
        }

        string[] dependencies = new string[0];
        if (manifest != null)
        {
            // Dependencies whose assets are already recorded are dropped, so only missing ones are
            // fetched.
            dependencies = manifest.GetAllDependencies(url)
                .Where(d => !dictAssetBundleLoadedRes.ContainsKey(bundleUrl + _resdname + d + bundleVersion.ToString()))
                .ToArray();
        }
        if (dependencies.Length == 0)
        {
            dpdLoaded = true;
            StartCoroutine(downloadAssetBundle(bundleUrl + _resdname + url, bundleVersion, dgtAfterLoad));
            return;
        }
        else
        {
            // With dpdLoaded false, each finished dependency increments curDpd instead of calling
            // back; e.g. with two dependencies, the second completion makes curDpd 2, equal to
            // dpdCount, and the main bundle starts.
            dpdLoaded = false;
            dpdCount = dependencies.Length;
            curDpd = 0;
            curUrl = bundleUrl + _resdname + url;
        }

        for (int i = 0; i < dependencies.Length; ++i)
        {
            StartCoroutine(downloadAssetBundle(bundleUrl + _resdname + dependencies[i], bundleVersion, dgtAfterLoad));
        }
    }

    IEnumerator downloadAssetBundle(string url, int version, System.Action dgtAfterLoad = null)
    {//url需要指定到文件名

        string keyName = url + version.ToString();

        // A bundle already held makes the coroutine wait one frame and end without loading assets
        // or calling back.
        if (dictAssetBundleRefs.ContainsKey(keyName))
        {
            yield return null;
        }
        else
        {

            while (!Caching.ready)
                yield return null;

            // The cache is keyed on url and version, so a different bundleVersion makes Unity
            // download the file again.
            using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
            {
                yield return www;

                // A download error throws inside the coroutine and ends it before anything is
                // stored or called back.
                if (www.error != null)
                    throw new System.Exception("WWW download:" + www.error);


                AssetBundleRef abRef = new AssetBundleRef(url, version);
                abRef.assetBundle = www.assetBundle;
                // The ref must be registered before LoadAllAssets, whose Unload call finds it by
                // the same url and version to release the bundle.
                dictAssetBundleRefs.Add(keyName, abRef);

                // LoadAllAssets unloads the bundle straight away, so getAssetBundle then returns
                // null for it and only allAssets holds the objects (LoadAsset reads them there).
                LoadAllAssets(abRef);

                //当完成依赖文件载入后加载主文件
                if (!dpdLoaded)
                {
                    curDpd++;
                    if (dpdCount == curDpd)
                    {
                        //加载主文件开始
                        //加载完成后不再进行依赖回调
                        dpdLoaded = true;
                        StartCoroutine(downloadAssetBundle(curUrl, bundleVersion, dgtAfterLoad));
                    }
                }
                else
                {
                    // Only a bundle loaded with dpdLoaded true reaches this branch: the main
                    // bundle after its dependencies, or one that had none.
                    SingleLoadOver = true;

                    if (dgtAfterLoad != null)
                        dgtAfterLoad();
                }
            }
        }
    }

    /// <summary>
    /// With removeAllLoadedObjects true, the loaded-names record is removed as well, so
    /// LoadAssetBundle would fetch the bundle again.
    /// </summary>
    public void Unload(string url, int version, bool removeAllLoadedObjects = false)
    {
        string key = url + version.ToString();
        AssetBundleRef abRef;
        if (dictAssetBundleRefs.TryGetValue(key, out abRef))
        {
            abRef.assetBundle.Unload(removeAllLoadedObjects);
            abRef.assetBundle = null;

            dictAssetBundleRefs.Remove(key);
            if (removeAllLoadedObjects)
                dictAssetBundleLoadedRes.Remove(key);
        }
    }

    /// <summary>
    /// Removes only the loaded-names record, so LoadAssetBundle no longer treats the bundle as
    /// loaded; allAssets keeps its objects.
    /// </summary>
    public void UnloadRes(string url, int version)
    {
        string key = url + version;
        dictAssetBundleLoadedRes.Remove(key);
    }

    /// <summary>
    /// 加载Bundle未加载资源
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public UnityEngine.Object LoadAsset(string url)
    {
        // Maps an asset path to the bundle named after its folder: "ui/panel/icon.png" gives
        // "ui/panel.assetbundle". A url without '/' makes LastIndexOf return -1 and Substring
        // throw.
        string _url = url.Substring(0, url.LastIndexOf('/')) + ".assetbundle";


        AssetBundle assetBundle = getAssetBundle(bundleUrl + _url, bundleVersion);
        if (assetBundle == null)
        {
            // A loaded bundle is released at once (LoadAllAssets), its objects kept in allAssets.
            return GetAsset(url);
        }

        // Reached only while a bundle is still held; asset names inside it start with "Assets/".
        return assetBundle.LoadAsset("Assets/" + url);
    }


    /// <summary>
    /// 直接按照文件名提取资源
    /// 提取前请先调用LoadAssetBundle加载该文件目录
    /// 资源文件需要按照Assets/开始的全路径存储。
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public Object GetAsset(string url)
    {
        Object _result = null;
        // Only the exact manifest name skips the prefix; e.g. "UI/Icon.png" is looked up as
        // "assets/resbundle/ui/icon.png", and a missing name yields null.
        if (url != "AssetBundleManifest")
        {
            url = "Assets/resbundle/" + url;
        }
        bool flag = allAssets.TryGetValue(url.ToLower(), out _result);
        if (flag)
        {
            return _result;
        }
        return null;
    }

    /// <summary>
    /// Pairs each asset name with a loaded object, records the names under url + version, then
    /// unloads the bundle with removeAllLoadedObjects false so the objects stay usable.
    /// </summary>
    void LoadAllAssets(AssetBundleRef bd)
    {
        string[] _assetName = bd.assetBundle.GetAllAssetNames();
        Object[] _loadAsset = bd.assetBundle.LoadAllAssets();

        int assetnum = _assetName.Length;
        int j = 0;
        for (var i = 0; i < assetnum; i++)
        {

            // A Texture2D object is skipped so the next object pairs with the name: names
            // ["ui/a.png"] and objects [Texture2D, Sprite] give j = 1, mapping "ui/a.png" to the
            // Sprite. allAssets.Add throws if the name is already stored.
            if (_loadAsset[j].GetType() == typeof(Texture2D))
            {
                j++;
            }

            allAssets.Add(_assetName[i], _loadAsset[j]);

            j++;
        }

        //进行资源加载后，manifest无法卸载内容
        dictAssetBundleLoadedRes.Add(bd.url + bd.version, _assetName.ToList());
        // Unload drops the ref from dictAssetBundleRefs but keeps the record made above, so the
        // bundle still counts as loaded.
        Unload(bd.url, bd.version);
    }

    /// <summary>
    /// Ties a downloaded bundle to the url and version it was fetched with; Unload nulls
    /// assetBundle after releasing it.
    /// </summary>
    public class AssetBundleRef
    {
        public AssetBundle assetBundle;
        public int version;
        public string url;

        public AssetBundleRef(string strUrlIn, int intVersionIn)
        {
            url = strUrlIn;
            version = intVersionIn;
        }
    };
}

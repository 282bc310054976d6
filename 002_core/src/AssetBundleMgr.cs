/*
 * Loads Unity assets out of asset bundles that the download layer already holds. GetAssetBundle
 * first asks WWWDownloadUtilty for a cached WWW under the mapped path, and failing that it reopens
 * the bundle from Unity's cache using the version recorded in RefAssetVersionMgr. LoadAsset reads
 * from the bundle at once, while Co_LoadAsset loads asynchronously and reports through a callback.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleMgr : PluginSingleton<AssetBundleMgr>
{
    public AssetBundleMgr()
    {
    }

    /// <summary>
    /// Returns null when neither the cache nor a downloaded version entry can supply the bundle; a
    /// bundle reopened here is cached under the entry's own path so later calls find it.
    /// </summary>
    AssetBundle GetAssetBundle(string shortUrl)
    {
        AssetBundle assetbundle = null;
        shortUrl = WWWDownloadUtilty.ChangeResourcePath(shortUrl);
        WWW w = WWWDownloadUtilty.Instance.GetCachedWWW(shortUrl);
        if (w != null)
        {
            assetbundle = w.assetBundle;
        }

        if (null == assetbundle)
        {
            RefAssetVersion r = null;
            
            // Only entries whose download has completed are reopened, so a bundle that was never
            // fetched is not fetched from here.
            if (PluginSingleton<RefAssetVersionMgr>.Instance.assetVersions.TryGetValue(shortUrl, out r) && r.IsDownloadedWWW())
            {
                Debug.LogWarning("GetAssetBundle ReLoadCache shortUrl : " + shortUrl +" version:" +r.Version );
                w = WWW.LoadFromCacheOrDownload(r.GetUrl(),r.Version );
                assetbundle = w.assetBundle;

                WWWDownloadUtilty.Instance.AddCachedWWW(r.GetPath(), w);
            }
        }
        
        return assetbundle;
    }

    public T LoadAsset<T>(string _shortUrl, string _name, bool _logError = true, bool unload = false) where T : UnityEngine.Object
    {
        AssetBundle ab = GetAssetBundle(_shortUrl);
        if (null == ab)
            return null;

        T obj = null;
        // An empty name selects the bundle's main asset; any other name is loaded by name and
        // type, and an object that is not a T also yields null.
        if (_name == string.Empty)
        {
            obj = ab.mainAsset as T;
            if (null == obj && _logError)
                Debug.LogError("Failed to load " + _name + " from " + _shortUrl + " 找不到这个资源了，找版本策划确认" + _name + "资源是不是正常部署了");
            return obj;
        }
        else
        {
            obj = ab.Load(_name,typeof(T)) as T;
            if (null == obj && _logError)
                Debug.Log("Failed to load " + _name + " from " + _shortUrl + " 找不到这个资源了，找版本策划确认" + _name + "资源是不是正常部署了");
            return obj;
        }
    }

    public IEnumerator Co_LoadAsset<T>(System.Action<T> _onComplete, string _shortUrl, string _name, bool _logError = true, bool unload = false) where T : UnityEngine.Object
    {
        AssetBundle ab = GetAssetBundle(_shortUrl);
        if (null == ab)
        {
            _onComplete(null);
            yield break;
        }

        T asset = null;
        if (_name == string.Empty)
        {
            // The main-asset case has no asynchronous path: an empty name logs an error whatever
            // _logError says and completes with null.
            Debug.LogError("Co_LoadAsset Failed to load name = '' from " + _shortUrl + " 找不到这个资源了，找版本策划确认" + _name + "资源是不是正常部署了");
            _onComplete(asset);
        }
        else
        {
            AssetBundleRequest r = ab.LoadAsync(_name, typeof(T));
            // The coroutine resumes once the asynchronous request finishes; on every path the
            // callback is invoked exactly once.
            yield return r;

            asset = r.asset as T;
            if (null == asset && _logError)
                Debug.LogError("Co_LoadAsset Failed to load " + _name + " from " + _shortUrl + " 找不到这个资源了，找版本策划确认" + _name + "资源是不是正常部署了");
            
            _onComplete(asset);
        }      
    }
}

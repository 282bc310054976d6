using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads files with WWW, one request per short url at a time, and keeps each finished WWW
/// cached under its short url until ClearByShortUrl. Launch adds it to its own object.
/// </summary>
public class WWWDownloadUtilty : MonoBehaviour
{
    public static WWWDownloadUtilty Instance = null;

    /// <summary>
    /// Bare file name to versioned file name, e.g. "main.unity3d" → "main_5.unity3d"; filled by
    /// ClientVersionMgr from the asset version table.
    /// </summary>
    public static Dictionary<string, string> fileRenameList = new Dictionary<string, string>();

    private Dictionary<string, WWW> cachedWWW = new Dictionary<string, WWW>();
    private HashSet<string> loading = new HashSet<string>();

    public void Init()
    {
        cachedWWW.Clear();
        loading.Clear();
    }

    /// <summary>
    /// Replaces the file name of a path by its versioned name when the version table renamed it,
    /// e.g. "ui/main.unity3d" → "ui/main_5.unity3d". Other paths come back unchanged.
    /// </summary>
    public static string ChangeResourcePath(string _path)
    {
        if (string.IsNullOrEmpty(_path))
            return _path;

        int slash = _path.LastIndexOf('/');
        string fileName = slash >= 0 ? _path.Substring(slash + 1) : _path;
        string newFileName = null;
        if (fileRenameList.TryGetValue(fileName, out newFileName))
        {
            return (slash >= 0 ? _path.Substring(0, slash + 1) : string.Empty) + newFileName;
        }
        return _path;
    }

    public WWW GetCachedWWW(string _shortUrl)
    {
        WWW w = null;
        cachedWWW.TryGetValue(_shortUrl, out w);
        return w;
    }

    public void AddCachedWWW(string _shortUrl, WWW _www)
    {
        cachedWWW[_shortUrl] = _www;
    }

    public void ClearByShortUrl(string _shortUrl)
    {
        cachedWWW.Remove(_shortUrl);
    }

    /// <summary>
    /// Starts the download and returns at once; the callback gets the WWW and the result when it
    /// ends. A version other than 0 loads through the cache (WWW.LoadFromCacheOrDownload).
    /// </summary>
    public void AddDownload(string _shortUrl, string _url, Action<WWW, EResult> _callBack, Action<float> _process = null, int _version = 0)
    {
        StartCoroutine(AddDownloadAndWait(_shortUrl, _url, _callBack, _process, _version));
    }

    /// <summary>
    /// Downloads the url and calls back when done; the coroutine ends after the callback. A short
    /// url already cached answers from the cache; one still loading waits for that download.
    /// </summary>
    public IEnumerator AddDownloadAndWait(string _shortUrl, string _url, Action<WWW, EResult> _callBack, Action<float> _process = null, int _version = 0)
    {
        while (loading.Contains(_shortUrl))
            yield return null;

        WWW w = GetCachedWWW(_shortUrl);
        if (w == null)
        {
            loading.Add(_shortUrl);
            w = _version != 0 ? WWW.LoadFromCacheOrDownload(_url, _version) : new WWW(_url);
            if (_process != null)
                _process(0f);
            yield return w;
            loading.Remove(_shortUrl);

            if (!string.IsNullOrEmpty(w.error))
            {
                Debug.LogError("WWWDownloadUtilty download failed: " + _url + " error: " + w.error);
                if (_callBack != null)
                    _callBack(w, EResult.Failed);
                yield break;
            }
            cachedWWW[_shortUrl] = w;
        }

        if (_process != null)
            _process(1f);
        if (_callBack != null)
            _callBack(w, EResult.Success);
    }
}

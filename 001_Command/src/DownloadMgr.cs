using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the asset bundles of the version table by priority. At launch LocalAssetMgr queues
/// the entries of the first priorities (AddDownload) and Launch waits for them (WaitPrority); the
/// rest wait in delayDownLoadList until the download window fetches them in game.
/// </summary>
public class DownloadMgr : PluginSingleton<DownloadMgr>
{
    /// <summary>
    /// Entries left for later, downloaded by DownLoadWindow.
    /// </summary>
    public List<RefAssetVersion> delayDownLoadList = new List<RefAssetVersion>();

    // Entries queued now and not yet finished.
    private List<RefAssetVersion> downloading = new List<RefAssetVersion>();

    /// <summary>
    /// Starts downloading the entry; it counts as pending for WaitPrority until it ends, whether
    /// the download succeeds or fails.
    /// </summary>
    public void AddDownload(RefAssetVersion _data)
    {
        if (_data == null || downloading.Contains(_data))
            return;

        downloading.Add(_data);
        WWWDownloadUtilty.Instance.AddDownload(_data.GetPath(), _data.GetUrl(), (www, result) =>
        {
            if (result != EResult.Success)
                Debug.LogError("DownloadMgr download failed: " + _data.GetUrl());
            downloading.Remove(_data);
        }, null, _data.Version);
    }

    /// <summary>
    /// Waits until no queued download of priority _priority or lower is pending; with none queued
    /// it ends at once.
    /// </summary>
    public IEnumerator WaitPrority(int _priority)
    {
        while (HasPending(_priority))
        {
            yield return null;
        }
    }

    private bool HasPending(int _priority)
    {
        for (int i = 0; i < downloading.Count; i++)
        {
            if (downloading[i].Priority <= _priority)
                return true;
        }
        return false;
    }
}

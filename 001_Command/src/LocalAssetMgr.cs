using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the client's assets by kind (windows, UI assets, effects, mobs, music, scenes) from the
/// resources under Game/Resources/game/. Init prepares the asset version table and queues the
/// downloads of the first priorities; Inited is set when that is done. Prefabs of mobs and effects
/// are kept once loaded, until the stage that used them is left.
/// </summary>
public class LocalAssetMgr : PluginSingleton<LocalAssetMgr>
{
    /// <summary>
    /// Short url of the tables' asset bundle.
    /// </summary>
    public static string ab_refdata = "refdata.unity3d";

    /// <summary>
    /// Version of the tables' asset bundle, from the asset version table.
    /// </summary>
    public static int version_refdata = 0;

    /// <summary>
    /// Priorities downloaded at launch; higher ones wait in DownloadMgr.delayDownLoadList.
    /// </summary>
    public const int LaunchPriority = 2;

    public const string Path_UI = "game/ui/window/";
    public const string Path_UIAsset = "game/ui/asset/";
    public const string Path_UIEffect = "game/ui/effect/";
    public const string Path_Effect = "game/effect/";
    public const string Path_Mob = "game/mob/";
    public const string Path_Music = "game/sound/";
    public const string Path_MusicBg = "game/sound/bg/";
    public const string Path_DungeonStatic = "game/dungeon/";

    public bool Inited = false;

    private string curScene = string.Empty;
    private Dictionary<string, GameObject> mobs = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();

    public IEnumerator Init()
    {
        Inited = false;

        yield return CoDelegator.Coroutine(PluginSingleton<RefAssetVersionMgr>.Instance.WaitInit());

        DownloadMgr downloadMgr = PluginSingleton<DownloadMgr>.Instance;
        downloadMgr.delayDownLoadList.Clear();
        foreach (RefAssetVersion rav in PluginSingleton<RefAssetVersionMgr>.Instance.assetVersions.Values)
        {
            if (!rav.Enable() || rav.IsDownloadedWWW())
                continue;

            if (rav.Priority <= LaunchPriority)
                downloadMgr.AddDownload(rav);
            else
                downloadMgr.delayDownLoadList.Add(rav);
        }

        Inited = true;
    }

    private static string NoExtension(string _name)
    {
        int dot = _name.LastIndexOf('.');
        return dot > 0 ? _name.Substring(0, dot) : _name;
    }

    private static T Load<T>(string _path, bool _logError) where T : UnityEngine.Object
    {
        T asset = Resources.Load(_path, typeof(T)) as T;
        if (asset == null && _logError)
            Debug.LogError("LocalAssetMgr: asset not found " + _path);
        return asset;
    }

    /// <summary>
    /// The prefab of a window (e.g. "Win_Main"); the caller instantiates it.
    /// </summary>
    public GameObject Load_UI(string _name, bool _fromLocal = false, bool _logError = true)
    {
        return Load<GameObject>(Path_UI + _name, _logError);
    }

    /// <summary>
    /// A UI asset by file name with extension, e.g. "Reward.prefab" or "LoadingBg_1.mat".
    /// </summary>
    public T Load_UIAsset<T>(string _fileName) where T : UnityEngine.Object
    {
        return Load<T>(Path_UIAsset + NoExtension(_fileName), true);
    }

    public GameObject Load_UIEffect(string _name)
    {
        return LoadCached(effects, Path_UIEffect + _name);
    }

    public IEnumerator CO_LoadUIEffect(Action<GameObject> _onComplete, string _name)
    {
        yield return null;
        GameObject prefab = Load_UIEffect(_name);
        if (_onComplete != null)
            _onComplete(prefab);
    }

    public GameObject Load_Effect(string _name)
    {
        return LoadCached(effects, Path_Effect + _name);
    }

    /// <summary>
    /// Loads the effect's prefab ahead of the fight so its first use does not wait.
    /// </summary>
    public void PreLoadEffect(string _name)
    {
        Load_Effect(_name);
    }

    public void ClearAllEffect()
    {
        effects.Clear();
    }

    /// <summary>
    /// A copy of the mob's model (the board's dice asks for one), or the prefab itself when
    /// _instantiate is false.
    /// </summary>
    public GameObject Load_Mob(string _name, bool _instantiate = true)
    {
        GameObject prefab = LoadCached(mobs, Path_Mob + _name);
        if (prefab == null || !_instantiate)
            return prefab;

        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = _name;
        // The model child (named like the model) plays the clips: it takes their events' receiver.
        Transform model = go.transform.Find(_name);
        if (model != null)
            Send.SendMsg(SendType.AddAnimEventRec, model.gameObject);
        return go;
    }

    public IEnumerator CO_LoadMob(Action<GameObject> _onComplete, string _name, bool _instantiate)
    {
        yield return null;
        GameObject go = Load_Mob(_name, _instantiate);
        if (_onComplete != null)
            _onComplete(go);
    }

    public void UnloadMob()
    {
        mobs.Clear();
    }

    /// <summary>
    /// Drops the cached mob prefabs that were destroyed.
    /// </summary>
    public void CheckMobList()
    {
        List<string> gone = new List<string>();
        foreach (KeyValuePair<string, GameObject> pair in mobs)
        {
            if (pair.Value == null)
                gone.Add(pair.Key);
        }
        for (int i = 0; i < gone.Count; i++)
        {
            mobs.Remove(gone[i]);
        }
    }

    private GameObject LoadCached(Dictionary<string, GameObject> _cache, string _path)
    {
        GameObject prefab = null;
        if (_cache.TryGetValue(_path, out prefab) && prefab != null)
            return prefab;

        prefab = Load<GameObject>(_path, true);
        if (prefab != null)
            _cache[_path] = prefab;
        return prefab;
    }

    /// <summary>
    /// Places the dungeon's static scenery (the prefab named by the level's static position).
    /// </summary>
    public void Load_DungeonStatic(string _staticPos)
    {
        if (string.IsNullOrEmpty(_staticPos))
            return;

        GameObject prefab = Load<GameObject>(Path_DungeonStatic + _staticPos, true);
        if (prefab != null)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
            go.name = _staticPos;
        }
    }

    public AudioClip Load_Music(string _name)
    {
        return Load<AudioClip>(Path_Music + _name, false);
    }

    public AudioClip Load_Music_Bg(string _name, bool _isLocal = false)
    {
        return Load<AudioClip>(Path_MusicBg + _name, false);
    }

    /// <summary>
    /// Prepares the scene's assets before the scene loads; the scenes of this build need none
    /// beyond the resources, so this only records the scene.
    /// </summary>
    public IEnumerator Load_Scene(string _sceneName)
    {
        curScene = _sceneName;
        yield return null;
    }

    /// <summary>
    /// Releases what the previous scene loaded (nothing is held per scene in this build).
    /// </summary>
    public void UnloadScene()
    {
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where and what a dungeon spawns: the mob refresh rows of a dungeon (all of them, or one wave),
/// and the spawn points, which are named objects of the loaded combat scene (their position and
/// facing). A point that the scene does not hold gives the origin and no rotation.
/// </summary>
public class MobRefreshMgr : PluginSingleton<MobRefreshMgr>
{
    /// <summary>
    /// Every refresh row of the dungeon, keyed by row ID.
    /// </summary>
    public Dictionary<int, RefRefreshMob> GetDungeonMob(int _dungeonId)
    {
        Dictionary<int, RefRefreshMob> result = new Dictionary<int, RefRefreshMob>();
        foreach (KeyValuePair<int, RefRefreshMob> kv in RefRefreshMob.refreshMob)
        {
            if (kv.Value.DungeonID == _dungeonId)
            {
                result.Add(kv.Key, kv.Value);
            }
        }
        return result;
    }

    /// <summary>
    /// The refresh rows of one wave of the dungeon, keyed by row ID; empty after the last wave.
    /// </summary>
    public Dictionary<int, RefRefreshMob> GetDungeonMobWithWave(int _dungeonId, int _wave)
    {
        Dictionary<int, RefRefreshMob> result = new Dictionary<int, RefRefreshMob>();
        foreach (KeyValuePair<int, RefRefreshMob> kv in RefRefreshMob.refreshMob)
        {
            if (kv.Value.DungeonID == _dungeonId && kv.Value.CreatWave == _wave)
            {
                result.Add(kv.Key, kv.Value);
            }
        }
        return result;
    }

    /// <summary>
    /// Position of the scene's spawn point with that name.
    /// </summary>
    public Vector3 GetPosByName(string _posName)
    {
        Transform point = FindPoint(_posName);
        return point != null ? point.position : Vector3.zero;
    }

    /// <summary>
    /// Position of the spawn point of the dungeon (the dungeon's scene is the one loaded).
    /// </summary>
    public Vector3 GetPosByID(int _dungeonId, string _posName)
    {
        return GetPosByName(_posName);
    }

    /// <summary>
    /// Facing (Euler angles) of the spawn point of the dungeon.
    /// </summary>
    public Vector3 GetEularByID(int _dungeonId, string _posName)
    {
        Transform point = FindPoint(_posName);
        return point != null ? point.eulerAngles : Vector3.zero;
    }

    static Transform FindPoint(string _posName)
    {
        if (string.IsNullOrEmpty(_posName))
        {
            return null;
        }
        GameObject go = GameObject.Find(_posName);
        return go != null ? go.transform : null;
    }
}

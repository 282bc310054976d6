/*
 * Gives out rising integer ids from two separate counters, one general and one for dungeons; each
 * counter's first id is 101.
 */
using UnityEngine;

/// <summary>
/// 管理对象的sid
/// </summary>
public class SidCreatMgr : Singleton<SidCreatMgr>
{
    private int sidSeed = 100;
    private int dungeonSidSeed = 100;

    public int GetSid()
    {
        sidSeed++;
        return sidSeed;
    }

    public int GetDungeonSid()
    {
        dungeonSidSeed++;
        return dungeonSidSeed;
    }

}

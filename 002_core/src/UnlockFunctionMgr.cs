/*
 * Tracks which entries of RefUnlockFunction.unlockFunction the player has reached by level. Init
 * marks every entry at or below the starting level as unlocked and subscribes OnReachLevel to
 * level-up messages. Each level-up queues newly reached entries into readyUnlock and, for most
 * types, into levelUpUnlock. Callers read the queue with GetUnlockType or PullReadyUnlock, then
 * call FinishUnlock to move an entry from the ready queue into the unlocked list.
 */
using System;
using System.Collections.Generic;

public class UnlockFunctionMgr : PluginSingleton<UnlockFunctionMgr>
{

    private List<RefUnlockFunction> unlockList =  new List<RefUnlockFunction>();
    private List<RefUnlockFunction> readyUnlock =  new List<RefUnlockFunction>();

    /// <summary>
    /// Rebuilt on every level-up message, so it holds only the entries queued by that message,
    /// sorted by unlock level.
    /// </summary>
    public List<RefUnlockFunction> levelUpUnlock =  new List<RefUnlockFunction>();

    public void Init(int _level)
    {
        unlockList.Clear();
        readyUnlock.Clear();

        foreach (var data in RefUnlockFunction.unlockFunction.Values)
        {
            if (_level >= data.UnlockLevel)
            {
                unlockList.Add(data);
            }
        }

        WinMsg.RegisterMsg(WinMsgType.ReachLevel, OnReachLevel);
    }

    private static int SortUnlock(RefUnlockFunction s1, RefUnlockFunction s2)
    {
        return s1.UnlockLevel.CompareTo(s2.UnlockLevel);
    }

    /// <summary>
    /// 升级时候 检查是否解锁新功能
    /// </summary>
    private void OnReachLevel(params object[] _objs)
    {
        // The new level is read from the second message argument, so the sender must put it at
        // index 1.
        int _level = (int)_objs[1];

        levelUpUnlock.Clear();
        foreach (var data in RefUnlockFunction.unlockFunction.Values)
        {
            // Only entries with NeedFunction set are queued here. An entry already queued or
            // unlocked is skipped, so repeated level messages never add it twice.
            if (data.NeedFunction && _level >= data.UnlockLevel)
            {
                if (!readyUnlock.Contains(data) && !unlockList.Contains(data))
                {
                    readyUnlock.Add(data);
                    if (data.UnlockType != UnlockType.Recycle &&
                        data.UnlockType != UnlockType.Shop &&
                        data.UnlockType != UnlockType.Challenge &&
                        data.UnlockType != UnlockType.Arena &&
						data.UnlockType != UnlockType.WeRec)
                    {
                        levelUpUnlock.Add(data);
                    }

                    if (data.UnlockType == UnlockType.LadderArena)
                    {
                        PluginSingleton<LadderArenaMgr>.Instance.Send_QueryLadderArenaInfo();
                    }

                    if (data.UnlockType == UnlockType.PuzzleLink)
                    {
                        WinMsg.SendMsg(WinMsgType.UnLockPuzzleLint);
                    }
                }
            }
        }
        // Sorts by ascending UnlockLevel, so index 0 is the lowest-level pending entry. List.Sort
        // is not stable, so entries with equal levels may come out in any order.
        readyUnlock.Sort(SortUnlock);
        levelUpUnlock.Sort(SortUnlock);
    }


    /// <summary>
    /// 获取待解锁功能 type（首位是七日览功能时跳过） 返回第一个
    /// </summary>
    public UnlockType GetUnlockType()
    {
        //有未解锁
        if (readyUnlock.Count > 0 && readyUnlock[0].UnlockType != UnlockType.HappySevenDay)
        {
            return readyUnlock[0].UnlockType;
        }

        //第一个是7日览 返回第二个解锁的
        if (readyUnlock.Count >= 2)
        {
            // Reached only when the queue is empty or starts with HappySevenDay. Example: the
            // queue [HappySevenDay, Arena] gives Arena, while [HappySevenDay] alone gives None.
            return readyUnlock[1].UnlockType;
        }

        return UnlockType.None;
    }

    //x 是否已经解锁
    public bool CheckUnlock(UnlockType _type)
    {
        for (int i = 0; i < unlockList.Count; i++)
        {
            if (unlockList[i].UnlockType == _type)
            {
                return true;
            }
        }
        return false;
    }

    //x 是否可以解锁
    public bool IsReadyUnlock(UnlockType _type)
    {
        for (int i = 0; i < readyUnlock.Count; i++)
        {
            if (readyUnlock[i].UnlockType == _type)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsReadyOrUnlock(UnlockType _type, bool _pop = false)
    {
        bool can = true;
        RefUnlockFunction data = RefUnlockFunction.GetUnlockData(_type);
        if (data != null )
        {
            // Does not consult unlockList or readyUnlock. It asks PlayerInforMgr to check the
            // entry's UnlockLevel, passes _pop through, and answers true when the type has no
            // unlock data.
            can = PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(data.UnlockLevel, _pop);
        }
        return can;
    }


    /// <summary>
    /// return UnlockType.None when not found
    /// </summary>
    /// <param name="_checkList"></param>
    /// <returns></returns>
    //x 获取解锁 (用在挨个解锁弹框)
    public UnlockType PullReadyUnlock(List<UnlockType> _checkList)
    {
        if (readyUnlock.Count == 0)
        {
            return UnlockType.None;
        }
        for (int i = 0; i < readyUnlock.Count; i++)
        {
            // Walks the queue in its sorted order, so the lowest-level pending type that appears
            // in _checkList is returned.
            if (_checkList.Contains(readyUnlock[i].UnlockType))
            {
                return readyUnlock[i].UnlockType;
            }
        }

        return UnlockType.None;
    }

    /// <summary>
    /// finish unlock one
    /// </summary>
    /// <param name="_type"></param>
    public void FinishUnlock(UnlockType _type)
    {
        RefUnlockFunction data = RefUnlockFunction.GetUnlockData(_type);

        if (data != null)
        {
            if (!unlockList.Contains(data))
            {
                unlockList.Add(data);
            }

            // For a type that was never queued, the entry is still added to unlockList and this
            // Remove simply finds nothing.
            readyUnlock.Remove(data);
        }
    }

}

/*
 * Keeps the client-side state for the element level challenges and turns it into counts and reward
 * lists for the windows. Init binds six reply handlers, and Clear unbinds the same module and id
 * pairs. Replies to the query, sweep and reward-selection requests rewrite the shared group,
 * element and pending-reward fields. GetElementLevelList, the challenge-count properties and the
 * reward builders then read those fields. The jpElement version flag switches the allowance, the
 * cost and the reward source to the activity data sent in the query reply.
 */
using System;
using System.Collections.Generic;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;

public class ElementLevelMgr : Singleton<ElementLevelMgr>
{
    /// <summary>
    /// Set only from the first activityInfo entry of a jpElement query reply, and reset to null at
    /// the start of each such reply, so the jp reward branch falls back to the level's own reward
    /// ids when it is null.
    /// </summary>
    public ElementActivityInfo.data elementActivityInfo;

    public bool useServerConfig;

    public int jpDailyChallengeTimes;

    public static Action<int> onChallengeCountUpdate;

    public int groupID;

    private int activityCost;

    public int curElementLevelID;

    public int elementLevelRes;

    /// <summary>
    /// Stays null until something else assigns it.
    /// </summary>
    public S_CommitElemLevel.data elementResData;

    /// <summary>
    /// Stays null until something else assigns it.
    /// </summary>
    public RefElementLevel refElementLevel;

    public bool hasQuery;

    public int myRank;

    public int myScore;

    public int mySingleScore;

    /// <summary>
    /// Stays empty until something else fills it.
    /// </summary>
    public List<UniformItem.data> commitToSelectItemList = new List<UniformItem.data>();

    public List<UniformItem.data> backupToSelectItemList = new List<UniformItem.data>();

    public List<ElementType> elements = new List<ElementType>();

    public List<int> reward2Select = new List<int>();

    public List<int> dropItem = new List<int>();

    public List<int> dropItemCount = new List<int>();

    // The counters' water, wood, gold and fire are the windows' Water, Earth, Wind and Fire (the challenge window's
    // blue, green, yellow and red stones).
    public List<ElementType> elementList = new List<ElementType> { ElementType.Water, ElementType.Earth, ElementType.Wind, ElementType.Fire };

    public List<ElementPointInfo> elementPointInfoList = new List<ElementPointInfo>();

    public List<ElementPointRank> elementPointRanklist = new List<ElementPointRank>();

    /// <summary>
    /// Outside jpElement mode the base is the VIP level's ElementLevelCount. During a
    /// double-challenge activity that covers element levels, the RefVIP count is added on top. For
    /// example, a base of 3 and an extra 3 give 6 challenges per element.
    /// </summary>
    public int DailyChallengeTimes
    {
        get
        {
            if (PluginSingleton<VersionMgr>.Instance.jpElement)
            {
                // In jpElement mode the allowance is the challengeTime stored from the query reply.
                return jpDailyChallengeTimes;
            }
            int num = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.ElementLevelCount;
            if (PluginSingleton<ActivityMgr>.Instance.isDoubleChallenge && PluginSingleton<ActivityMgr>.Instance.doubleChallengeData.elementLvOpen == 1)
            {
                num += RefVIP.GetRefVIPInfo().ElementLevelCount;
            }
            return num;
        }
    }

    /// <summary>
    /// Outside jpElement mode the allowance applies to each element the server opened. For example,
    /// 3 per day with 4 elements gives 12. In jpElement mode one shared pool is returned unchanged.
    /// </summary>
    public int TotalChallengeCount
    {
        get
        {
            if (PluginSingleton<VersionMgr>.Instance.jpElement)
            {
                return DailyChallengeTimes;
            }
            return DailyChallengeTimes * elements.Count;
        }
    }

    /// <summary>
    /// Usage is summed over the four fixed elementList entries, not over the server's elements
    /// list. The result is clamped at zero, so a total of 12 with 14 used gives 0.
    /// </summary>
    public int TotalLeftCount
    {
        get
        {
            int num = 0;
            foreach (ElementType element in elementList)
            {
                num += GetChallengeCount(element);
            }
            int num2 = TotalChallengeCount - num;
            return (num2 <= 0) ? 0 : num2;
        }
    }

    /// <summary>
    /// Zero doubles as the "not loaded" marker, so the factor is fetched on first use. A jpElement
    /// query reply can overwrite the cached value with the server's activity cost. If either source
    /// yields 0, the factor is read again on the next access.
    /// </summary>
    public int ActivityCost
    {
        get
        {
            if (activityCost == 0)
            {
                activityCost = RefFactor.GetRefFactor("ElementLevelActivityCost").Value;
            }
            return activityCost;
        }
    }

    public void Init()
    {
        // All six handlers listen on module 5. The number in each handler's name does not match
        // its message id, so any new registration needs the id from the protocol, not from the
        // name.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 96, S0560_QueryElemLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 99, S0562_SelectElemLevelReward);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 101, S0565_ElemLevelSweepBtn);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 102, S0566_SweepElemLevel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 103, S0567_QueryElemLevelRank);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 104, S0568_ElemLevelRankAwardPanel);
    }

    /// <summary>
    /// Must name the same module, id and method as Init for each handler, or that handler stays
    /// bound after Clear.
    /// </summary>
    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 96, S0560_QueryElemLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 99, S0562_SelectElemLevelReward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 101, S0565_ElemLevelSweepBtn);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 102, S0566_SweepElemLevel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 103, S0567_QueryElemLevelRank);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 104, S0568_ElemLevelRankAwardPanel);
    }

    /// <summary>
    /// Filters the whole level table by the groupID taken from the last query reply. Before any
    /// query groupID is 0, so only levels in group 0 can match.
    /// </summary>
    public List<RefElementLevel> GetElementLevelList(ElementType _type)
    {
        List<RefElementLevel> list = new List<RefElementLevel>();
        foreach (RefElementLevel value2 in RefElementLevel.elementLevels.Values)
        {
            if (value2.Group == groupID && value2.Element == _type)
            {
                list.Add(value2);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns one entry per item id. In jpElement mode with activity data, the level's Diff picks
    /// the easy, normal or hard list. Any other Diff gives an empty result, and a repeated item id
    /// keeps its last entry. Otherwise the level's reward ids are expanded, and a repeated item id
    /// keeps its first entry without adding the counts.
    /// </summary>
    public List<RewardStruct> GetCardChipRewardList(RefElementLevel _elementLevel)
    {
        if (_elementLevel == null)
        {
            return new List<RewardStruct>();
        }
        Dictionary<int, RewardStruct> dictionary = new Dictionary<int, RewardStruct>();
        if (PluginSingleton<VersionMgr>.Instance.jpElement && elementActivityInfo != null)
        {
            List<int> list = null;
            if (_elementLevel.Diff == 1)
            {
                list = elementActivityInfo.easyReward;
            }
            else if (_elementLevel.Diff == 2)
            {
                list = elementActivityInfo.normalReward;
            }
            else if (_elementLevel.Diff == 3)
            {
                list = elementActivityInfo.hardReward;
            }
            if (list != null)
            {
                foreach (int item in list)
                {
                    RewardStruct rewardStruct = new RewardStruct(RefUniformItem.GetRef(item));
                    dictionary[rewardStruct.ItemID] = rewardStruct;
                }
            }
        }
        else
        {
            foreach (int rewardID in _elementLevel.RewardIDList)
            {
                List<RewardStruct> itemRewardList = RefReward.GetItemRewardList(rewardID);
                foreach (RewardStruct item2 in itemRewardList)
                {
                    // Doubles each count only while a double-drop activity is open and its
                    // element-level switch is 1.
                    item2.count = ((PluginSingleton<ActivityMgr>.Instance.doubleDropData.elementLvOpen == 1 && PluginSingleton<ActivityMgr>.Instance.DoubleDropOpen) ? (item2.count * 2) : item2.count);
                    if (!dictionary.ContainsKey(item2.ItemID))
                    {
                        dictionary[item2.ItemID] = item2;
                    }
                }
            }
        }
        return new List<RewardStruct>(dictionary.Values);
    }

    /// <summary>
    /// _rewardId and _count are read as parallel lists, so _count must have at least as many
    /// entries as _rewardId. Unknown items and counts of zero or less are skipped. Enhancing items
    /// are expanded to one single entry per unit. Other items are merged by UniformID with their
    /// counts summed, and the merged entries come before the expanded ones.
    /// </summary>
    public List<RewardStruct> GetExtraRewardList(List<int> _rewardId, List<int> _count)
    {
        List<RewardStruct> list = new List<RewardStruct>();
        if (_rewardId == null)
        {
            return list;
        }
        Dictionary<int, RewardStruct> dictionary = new Dictionary<int, RewardStruct>();
        List<RewardStruct> list2 = new List<RewardStruct>();
        for (int i = 0; i < _rewardId.Count; i++)
        {
            RefUniformItem refUniformItem = RefUniformItem.GetRef(_rewardId[i]);
            if (refUniformItem == null || _count[i] <= 0)
            {
                continue;
            }
            // Example with double drop active: ids [A, A, E] with counts [2, 3, 2] give A a count
            // of 10 and add eight single E entries.
            int num = (PluginSingleton<ActivityMgr>.Instance.doubleDropData.elementLvOpen == 1 && PluginSingleton<ActivityMgr>.Instance.DoubleDropOpen) ? (_count[i] * 2) : _count[i];
            switch (refUniformItem.ItemType)
            {
                case PrizeType.EnhancingItem:
                    {
                        for (int j = 0; j < num; j++)
                        {
                            list2.Add(new RewardStruct(refUniformItem));
                        }
                        break;
                    }
                default:
                    {
                        if (!dictionary.ContainsKey(refUniformItem.UniformID))
                        {
                            dictionary[refUniformItem.UniformID] = new RewardStruct(refUniformItem, num);
                        }
                        else
                        {
                            dictionary[refUniformItem.UniformID].count += num;
                        }
                        break;
                    }
            }
        }
        list = new List<RewardStruct>(dictionary.Values);
        list.AddRange(list2);
        return list;
    }

    /// <summary>
    /// Gives how _attacter relates to _target. For example, target WATER with attacker FIRE gives
    /// Overcome, and target WATER with attacker WOOD gives BeOvercomed. Targets other than WATER,
    /// WOOD, GOLD and FIRE, and any attacker not listed under a target, give Others.
    /// </summary>
    public static RelationshipType CheckRelationshipType(ElementType _target, ElementType _attacter)
    {
        switch (_target)
        {
            case ElementType.WATER:
                switch (_attacter)
                {
                    case ElementType.FIRE:
                    case ElementType.STORM:
                        return RelationshipType.Overcome;
                    case ElementType.WOOD:
                    case ElementType.EARTH:
                        return RelationshipType.BeOvercomed;
                }
                break;
            case ElementType.WOOD:
                switch (_attacter)
                {
                    case ElementType.WATER:
                    case ElementType.ICE:
                        return RelationshipType.Overcome;
                    case ElementType.GOLD:
                    case ElementType.THUNDER:
                        return RelationshipType.BeOvercomed;
                }
                break;
            case ElementType.GOLD:
                switch (_attacter)
                {
                    case ElementType.WOOD:
                    case ElementType.EARTH:
                        return RelationshipType.Overcome;
                    case ElementType.FIRE:
                    case ElementType.STORM:
                        return RelationshipType.BeOvercomed;
                }
                break;
            case ElementType.FIRE:
                switch (_attacter)
                {
                    case ElementType.GOLD:
                    case ElementType.THUNDER:
                        return RelationshipType.Overcome;
                    case ElementType.WATER:
                    case ElementType.ICE:
                        return RelationshipType.BeOvercomed;
                }
                break;
        }
        return RelationshipType.Others;
    }

    /// <summary>
    /// Reads today's used-challenge counter for the element from the daily refresh values. Elements
    /// outside the four handled here count as 0 used.
    /// </summary>
    public int GetChallengeCount(ElementType _type)
    {
        switch (_type)
        {
            case ElementType.Water:
                return PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ELEMENTLEVEL_WATER);
            case ElementType.Earth:
                return PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ELEMENTLEVEL_WOOD);
            case ElementType.Wind:
                return PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ELEMENTLEVEL_GOLD);
            case ElementType.Fire:
                return PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ELEMENTLEVEL_FIRE);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Not clamped, so it goes negative when the used count exceeds the allowance.
    /// </summary>
    public int GetLeftCount(ElementType _type)
    {
        return DailyChallengeTimes - GetChallengeCount(_type);
    }

    /// <summary>
    /// Opens the reward window only while unchosen rewards from the last query or sweep are
    /// pending. It passes the drop id and count lists with them.
    /// </summary>
    public void DoCheckHasReward()
    {
        if (reward2Select.Count > 0)
        {
            WinMsg.SendMsg(WinMsgType.OpenWindow, "ElementRewardWindow", reward2Select, dropItem, dropItemCount);
        }
    }

    /// <summary>
    /// Opens the reward window from the jpElement backup selection list.
    /// </summary>
    public void DoCheckHasReward_JP()
    {
        if (backupToSelectItemList.Count > 0)
        {
            WinMsg.SendMsg(WinMsgType.OpenWindow, "ElementRewardWindow", backupToSelectItemList);
        }
    }

    /// <summary>
    /// Always replaces the group, elements, pending rewards and drop lists. dropItem and
    /// dropItemCount then refer to the reply's own lists, so a later Clear empties those lists. The
    /// jp fields are reset first. When activityInfo is empty the method returns before the backup
    /// list and useServerConfig are touched, so both keep their values from an earlier reply.
    /// </summary>
    private void S0560_QueryElemLevelInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_QueryElemLevelInfo.data packetData = _packet.GetPacketData<S_QueryElemLevelInfo.data>();
        groupID = packetData.group;
        elements.Clear();
        foreach (int element in packetData.elements)
        {
            elements.Add((ElementType)element);
        }
        reward2Select.Clear();
        reward2Select.AddRange(packetData.toSelect);
        dropItem = packetData.dropItem;
        dropItemCount = packetData.dropItemCount;
        if (!hasQuery)
        {
            hasQuery = true;
        }
        if (!PluginSingleton<VersionMgr>.Instance.jpElement)
        {
            return;
        }
        jpDailyChallengeTimes = 0;
        elementActivityInfo = null;
        if (packetData.activityInfo.Count == 0)
        {
            return;
        }
        elementActivityInfo = packetData.activityInfo[0];
        if (packetData.activityInfo.Count != 0)
        {
            // Overwrites the lazily cached cost, so ActivityCost returns the server's value from
            // here on unless that value is 0.
            activityCost = packetData.activityInfo[0].activity;
            jpDailyChallengeTimes = packetData.activityInfo[0].challengeTime;
        }
        backupToSelectItemList.Clear();
        foreach (UniformItem.data item in packetData.toSelectEx)
        {
            backupToSelectItemList.Add(item);
        }
        useServerConfig = packetData.useServerConfig;
    }

    private void S0562_SelectElemLevelReward(CrystalNetClient.NetworkPacket _packet)
    {
        // A failed selection shows a notice and leaves the pending rewards in place, so the reward
        // window can be opened again.
        S_SelectElemLevelReward.data packetData = _packet.GetPacketData<S_SelectElemLevelReward.data>();
        if (!packetData.success)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("GetRewardFaild"), MessageWindowType.Red);
            return;
        }
        reward2Select.Clear();
        dropItem.Clear();
        dropItemCount.Clear();
    }

    private void S0565_ElemLevelSweepBtn(CrystalNetClient.NetworkPacket _packet)
    {
    }

    private void S0566_SweepElemLevel(CrystalNetClient.NetworkPacket _packet)
    {
        // On success the new pending rewards replace the old ones in the same way as a query
        // reply. On failure the earlier state is kept.
        S_SweepElemLevel.data packetData = _packet.GetPacketData<S_SweepElemLevel.data>();
        if (!packetData.success)
        {
            GameMessage.ShowMessage("ElementLevelSweepFaild");
            return;
        }
        reward2Select.Clear();
        reward2Select.AddRange(packetData.toSelect);
        dropItem = packetData.dropItem;
        dropItemCount = packetData.dropItemCount;
    }

    private void S0567_QueryElemLevelRank(CrystalNetClient.NetworkPacket _packet)
    {
        // The ranking, rank and score change only on a Success result. Any other result leaves the
        // previous ranking in place.
        S_QueryElemLevelRank.data packetData = _packet.GetPacketData<S_QueryElemLevelRank.data>();
        if (packetData.ret == ProtoEnum.GeneralErrorResult.Success)
        {
            elementPointInfoList.Clear();
            for (int i = 0; i < packetData.ranks.Count; i++)
            {
                ElementPointInfo item = new ElementPointInfo(packetData.ranks[i]);
                elementPointInfoList.Add(item);
            }
            myRank = packetData.myRank;
            myScore = packetData.myScore;
        }
    }

    private void S0568_ElemLevelRankAwardPanel(CrystalNetClient.NetworkPacket _packet)
    {
        // Rebuilds the reward-tier list from the reply's flameAwards, one tier per entry.
        S_ElemLevelRankAwardPanel.data packetData = _packet.GetPacketData<S_ElemLevelRankAwardPanel.data>();
        elementPointRanklist.Clear();
        for (int i = 0; i < packetData.flameAwards.Count; i++)
        {
            ElementPointRank item = new ElementPointRank(packetData.flameAwards[i]);
            elementPointRanklist.Add(item);
        }
    }

    public void Send_C0560_QueryElemLevelInfo()
    {
        Session.session.Send(make_C0560_QueryElemLevelInfo.Make());
    }

    public void Send_C0561_EnterElemLevel(int _id)
    {
        Session.session.Send(make_C0561_EnterElemLevel.Make(_id));
    }

    /// <summary>
    /// Sends curElementLevelID, so that field must hold the level being played before this is
    /// called. elementLevelRes stores the result as 1 for true and 0 for false.
    /// </summary>
    public void Send_C0562_CommitElemLevel(bool _res, List<FightCheck.data> checks)
    {
        elementLevelRes = (_res ? 1 : 0);
        Session.session.Send(make_C0562_CommitElemLevel.Make(curElementLevelID, _res, checks));
    }

    public void Send_C0563_SelectElemLevelReward(int _rewardId)
    {
        Session.session.Send(make_C0563_SelectElemLevelReward.Make(_rewardId));
    }

    public void Send_C0564_SelectElemLevelRewardEx(int _rewardId, int _amount)
    {
        Session.session.Send(make_C0564_SelectElemLevelRewardEx.Make(_rewardId, _amount));
    }

    public void Send_C0565_ElemLevelSweepBtn(int _id)
    {
        Session.session.Send(make_C0565_ElemLevelSweepBtn.Make(_id));
    }

    public void Send_C0566_SweepElemLevel(int _id)
    {
        Session.session.Send(make_C0566_SweepElemLevel.Make(_id));
    }

    public void Send_C0567_QueryElemLevelRank(int _elementLevelID)
    {
        Session.session.Send(make_C0567_QueryElemLevelRank.Make(_elementLevelID));
    }

    public void Send_C0568_ElemLevelRankAwardPanel(int _elementLevelID)
    {
        Session.session.Send(make_C0568_ElemLevelRankAwardPanel.Make(_elementLevelID));
    }
}
/// <summary>
/// Holds one ranking row copied from a server rank entry: its rank, player name and score.
/// </summary>
public class ElementPointInfo
{
    public int rank;

    public string playerName;

    public int score;

    public ElementPointInfo(FGActivityRankInfo.data _data)
    {
        rank = _data.rank;
        playerName = _data.name;
        score = _data.score;
    }
}
/// <summary>
/// Holds one reward tier for a span of ranks, from minRank to maxRank, with its item list expanded
/// into reward entries through RefReward.
/// </summary>
public class ElementPointRank
{
    public int minIndex;

    public int maxIndex;

    public List<RewardStruct> reward;

    public ElementPointRank(FGActivityAward.data _data)
    {
        minIndex = _data.minRank;
        maxIndex = _data.maxRank;
        reward = RefReward.GetRewardList(_data.itemList);
    }
}

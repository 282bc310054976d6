using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The board adventure: the board of the current chapter (mapInfo, mapIndex of mapCount), where the
/// player stands (currentNode), the roll waiting to be walked (moveNumber), the square chosen and the
/// one reached (selectNode, destNode: a teleport square leads elsewhere), dice, score, buffs and the
/// score rewards. The handlers are registered first, so the windows' handlers of the same replies
/// read the new state.
/// </summary>
public class RichRiskMgr : PluginSingleton<RichRiskMgr>
{
    public RichRiskMapInfo mapInfo = new RichRiskMapInfo();
    public int mapIndex;
    public int mapCount;
    public RichRiskNode currentNode;
    public RichRiskNode selectNode;
    public RichRiskNode destNode;
    public int moveNumber;
    public int dice;
    public int luckyDice;
    public int score;
    public List<int> buff = new List<int>();
    public List<int> buffLastMove = new List<int>();
    public List<StageRewardInfo> dailyRewards = new List<StageRewardInfo>();
    /// <summary>Runs (one-shot delegates once) each time a board arrives.</summary>
    public List<EventDelegate> GetMapCall = new List<EventDelegate>();

    /// <summary>The tile the server has the player on.</summary>
    core.RichRisk.Node position;

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 64, S1740_GetRichRiskMap, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 65, S1741_RichRiskDiceResult, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 66, S1742_RichRiskSelectNode, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 67, S1743_GetMoveInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 70, S1746_OnNodeChanged, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 71, S1747_ExchangeGoods, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 72, S1748_ReceiveScoreReward, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 64, S1740_GetRichRiskMap);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 65, S1741_RichRiskDiceResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 66, S1742_RichRiskSelectNode);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 67, S1743_GetMoveInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 70, S1746_OnNodeChanged);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 71, S1747_ExchangeGoods);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 72, S1748_ReceiveScoreReward);
        mapInfo = new RichRiskMapInfo();
        mapIndex = 0;
        mapCount = 0;
        currentNode = null;
        selectNode = null;
        destNode = null;
        position = null;
        moveNumber = 0;
        dice = 0;
        luckyDice = 0;
        score = 0;
        buff.Clear();
        buffLastMove.Clear();
        dailyRewards.Clear();
        GetMapCall.Clear();
    }

    /// <summary>
    /// Score rewards reached and not yet fetched.
    /// </summary>
    public int CanFetchRewardCount()
    {
        int count = 0;
        for (int i = 0; i < dailyRewards.Count; i++)
        {
            if (dailyRewards[i].status == FetchStatus.Normal)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The player stands on the end square of the last chapter: nothing is left to walk.
    /// </summary>
    public bool CheckRichRiskEnded()
    {
        return currentNode != null && currentNode.eventType == core.ProtoEnum.RichRiskNodeType.End && mapIndex >= mapCount;
    }

    /// <summary>
    /// The player stands on a bandit square whose rival is still alive.
    /// </summary>
    public bool CurrentNodeAlive()
    {
        return currentNode != null && currentNode.eventType == core.ProtoEnum.RichRiskNodeType.Bandit
            && currentNode.avatar != null && currentNode.avatar.isAlive;
    }

    /// <summary>
    /// Trades still open in the shop the player stands on; 0 off a shop square.
    /// </summary>
    public int ShopSurplusExchange()
    {
        int count = 0;
        if (currentNode != null && currentNode.eventType == core.ProtoEnum.RichRiskNodeType.Shop)
        {
            for (int i = 0; i < currentNode.goods.Count; i++)
            {
                if (currentNode.goods[i].surplus > 0)
                {
                    count += currentNode.goods[i].surplus;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// The squares the waiting roll can end on: moveNumber steps along the links from the current
    /// square (a walk that reaches a square with no way on stops there). Empty when no roll waits.
    /// </summary>
    public List<RichRiskNode> GetTargetNodeList()
    {
        List<RichRiskNode> result = new List<RichRiskNode>();
        if (currentNode == null || moveNumber <= 0)
        {
            return result;
        }
        List<RichRiskNode> front = new List<RichRiskNode>();
        front.Add(currentNode);
        for (int step = 0; step < moveNumber; step++)
        {
            List<RichRiskNode> nextFront = new List<RichRiskNode>();
            for (int i = 0; i < front.Count; i++)
            {
                RichRiskNode node = front[i];
                if (node.next.Count == 0)
                {
                    if (node != currentNode && !result.Contains(node))
                    {
                        result.Add(node);
                    }
                    continue;
                }
                for (int j = 0; j < node.next.Count; j++)
                {
                    if (!nextFront.Contains(node.next[j]))
                    {
                        nextFront.Add(node.next[j]);
                    }
                }
            }
            front = nextFront;
        }
        for (int i = 0; i < front.Count; i++)
        {
            if (!result.Contains(front[i]))
            {
                result.Add(front[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// The squares walked from the current square to the chosen one, in order, the chosen one last
    /// (the shortest way along the links); empty when it cannot be reached.
    /// </summary>
    public List<RichRiskNode> GetPathNodeList()
    {
        List<RichRiskNode> path = new List<RichRiskNode>();
        if (currentNode == null || selectNode == null || currentNode == selectNode)
        {
            return path;
        }
        Dictionary<RichRiskNode, RichRiskNode> cameFrom = new Dictionary<RichRiskNode, RichRiskNode>();
        Queue<RichRiskNode> queue = new Queue<RichRiskNode>();
        cameFrom[currentNode] = null;
        queue.Enqueue(currentNode);
        while (queue.Count > 0)
        {
            RichRiskNode node = queue.Dequeue();
            if (node == selectNode)
            {
                break;
            }
            for (int i = 0; i < node.next.Count; i++)
            {
                if (!cameFrom.ContainsKey(node.next[i]))
                {
                    cameFrom[node.next[i]] = node;
                    queue.Enqueue(node.next[i]);
                }
            }
        }
        if (!cameFrom.ContainsKey(selectNode))
        {
            return path;
        }
        for (RichRiskNode node = selectNode; node != currentNode; node = cameFrom[node])
        {
            path.Insert(0, node);
        }
        return path;
    }

    /// <summary>
    /// The player now stands where the server has him (the square reached by the last move), with
    /// _moveNumber steps still to choose.
    /// </summary>
    public void RefreshCurrentNode(int _moveNumber)
    {
        RichRiskNode node = mapInfo.GetNode(position);
        if (node != null)
        {
            currentNode = node;
        }
        moveNumber = _moveNumber;
    }

    #region 接收消息

    void S1740_GetRichRiskMap(NetworkPacket _msg)
    {
        S_RichRiskMap.data data = _msg.GetPacketData<S_RichRiskMap.data>();
        if (data.rslt != core.ProtoEnum.RichRiskResult.Success)
        {
            return;
        }
        mapIndex = data.mapIndex;
        mapCount = data.mapCount;
        mapInfo.SetData(data.nodes);
        if (data.position != null)
        {
            position = data.position;
        }
        currentNode = mapInfo.GetNode(position);
        if (currentNode == null)
        {
            currentNode = mapInfo.start;
        }
        selectNode = null;
        destNode = null;
        EventDelegate.Execute(GetMapCall);
    }

    void S1741_RichRiskDiceResult(NetworkPacket _msg)
    {
        S_RichRiskDice.data data = _msg.GetPacketData<S_RichRiskDice.data>();
        if (data.rslt == core.ProtoEnum.RichRiskResult.Success)
        {
            moveNumber = data.number;
        }
    }

    void S1742_RichRiskSelectNode(NetworkPacket _msg)
    {
        S_RichRiskSelectDest.data data = _msg.GetPacketData<S_RichRiskSelectDest.data>();
        if (data.rslt != core.ProtoEnum.RichRiskResult.Success)
        {
            return;
        }
        // Without a teleport the square reached is the one chosen.
        if (data.dest != null)
        {
            position = data.dest;
        }
        else if (selectNode != null)
        {
            position = new core.RichRisk.Node();
            position.x = selectNode.x;
            position.y = selectNode.y;
        }
        destNode = mapInfo.GetNode(position);
        if (destNode == null)
        {
            destNode = selectNode;
        }
    }

    void S1743_GetMoveInfo(NetworkPacket _msg)
    {
        S_RichRiskPlayerInfo.data data = _msg.GetPacketData<S_RichRiskPlayerInfo.data>();
        if (data.rslt != core.ProtoEnum.RichRiskResult.Ok)
        {
            return;
        }
        score = data.score;
        dice = data.dice;
        luckyDice = data.luckyDice;
        buff.Clear();
        buff.AddRange(data.buff);
        buffLastMove.Clear();
        buffLastMove.AddRange(data.buffLastMove);
        moveNumber = data.moveNumber;
        if (data.position != null)
        {
            position = data.position;
            if (currentNode == null)
            {
                currentNode = mapInfo.GetNode(position);
            }
        }
        dailyRewards.Clear();
        for (int i = 0; i < data.dailyRewards.Count; i++)
        {
            core.StageAwardInfo.data award = data.dailyRewards[i];
            StageRewardInfo info = new StageRewardInfo();
            info.stage = award.stage;
            info.lv = award.lv;
            info.rewardID = award.rewardID;
            info.status = (FetchStatus)award.status;
            info.rwdItemList = ActivityMgr.ToRewardList(award.itemList);
            dailyRewards.Add(info);
        }
    }

    /// <summary>
    /// A square changed (a rival beaten, goods traded): its node object takes the new state, so
    /// the windows that hold it see the change.
    /// </summary>
    void S1746_OnNodeChanged(NetworkPacket _msg)
    {
        S_RichRiskNotifyNodeChanged.data data = _msg.GetPacketData<S_RichRiskNotifyNodeChanged.data>();
        RichRiskNode node = mapInfo.GetNode(data.node);
        if (node != null && data.info != null)
        {
            node.SetData(data.info);
        }
    }

    void S1747_ExchangeGoods(NetworkPacket _msg)
    {
        S_RichRiskExchange.data data = _msg.GetPacketData<S_RichRiskExchange.data>();
        if (data.rslt != core.ProtoEnum.RichRiskResult.Success)
        {
            GameMessage.ShowMessage(data.rslt.ToString());
        }
    }

    void S1748_ReceiveScoreReward(NetworkPacket _msg)
    {
        S_ReceiveDailyReward.data data = _msg.GetPacketData<S_ReceiveDailyReward.data>();
        if (data.rslt != core.ProtoEnum.RichRiskResult.Ok)
        {
            GameMessage.ShowMessage(data.rslt.ToString());
            return;
        }
        for (int i = 0; i < dailyRewards.Count; i++)
        {
            if (data.idList.Contains(dailyRewards[i].rewardID))
            {
                dailyRewards[i].status = FetchStatus.Got;
            }
        }
    }

    #endregion

    #region 发送消息

    public void Send_GetRichRiskMap()
    {
        Launch.session.Send(make_C1740_RichRiskMap.Make());
    }

    public void Send_UseDice(bool _lucky, int _number)
    {
        Launch.session.Send(make_C1741_RichRiskDice.Make(_lucky, _number));
    }

    /// <summary>
    /// Chooses the square to walk to (one of GetTargetNodeList).
    /// </summary>
    public void Send_SelectNode(int _x, int _y)
    {
        selectNode = mapInfo.GetNode(_x, _y);
        Launch.session.Send(make_C1742_RichRiskSelectDest.Make(_x, _y));
    }

    public void Send_GetMoveInfo()
    {
        Launch.session.Send(make_C1743_RichRiskPlayerInfo.Make());
    }

    public void Send_ExchangeGoods(int _exchangeID)
    {
        Launch.session.Send(make_C1747_RichRiskExchange.Make(_exchangeID));
    }

    public void Send_ReceiveScoreReward(List<int> _idList)
    {
        Launch.session.Send(make_C1748_ReceiveDailyReward.Make(_idList));
    }

    #endregion
}

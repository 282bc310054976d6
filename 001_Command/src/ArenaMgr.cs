/*
 * Keeps the client-side state of the ranked arena: the player's own arena info, the opponent list
 * with its remaining refresh count, two capped ranking lists and the fight record list. Init
 * registers one handler per server reply, six in module 6 and one in module 2, and each handler
 * overwrites the matching fields. The Send_ methods only send requests, so those fields change
 * later, when the replies reach the handlers. The static helpers turn a score into a grade from 1
 * to 10 using the score-grade reference table, and the grade arrays are indexed by that grade.
 */
using System;
using System.Collections.Generic;
using c2g;
public class ArenaMgr : Singleton<ArenaMgr>
{
    #region 成員
    public PlayerArenaInfo playerArenaInfo = new PlayerArenaInfo();
    /// <summary>
    /// Remaining opponent refreshes, derived as 3 minus the count the server reports; for example,
    /// a reported 1 leaves 2.
    /// </summary>
    public int refreshCount = 0;
    public List<ArenaOpponentInfo> opponentList = new List<ArenaOpponentInfo>();
    public List<ArenaRecordInfo> recordList = new List<ArenaRecordInfo>();
    /// <summary>
    /// Set by OnGetRecordList when a record newer than the locally saved time has result 1 and
    /// fightType 1.
    /// </summary>
    public bool needShowRecordFlag = false;
    /// <summary>
    /// Both rank lists hold at most 10 entries, or 50 when the version flag jpArenaRank is on, and
    /// are rebuilt on every rank reply.
    /// </summary>
    public List<ArenaOpponentInfo> currentRank = new List<ArenaOpponentInfo>();
    public List<ArenaOpponentInfo> backRank = new List<ArenaOpponentInfo>();
    #endregion

    #region 常量
    //---------------- 常量 ---------------//
    public static readonly string[] ArenaGradeLabel = new string[] { string.Empty, "I", "II", "III",
        "I", "II", "III", "I", "II", "III", string.Empty };
    /// <summary>
    /// The grade arrays have 11 entries, so every grade from GetArenaGrade (1..10) has a slot and
    /// index 0 is an empty placeholder.
    /// </summary>
    public static readonly string[] ArenaGradeIcon = new string[] { string.Empty, "ArenaBronzeRank",
        "ArenaBronzeRank", "ArenaBronzeRank", "ArenaSilverRank", "ArenaSilverRank", "ArenaSilverRank",
        "ArenaGoldRank", "ArenaGoldRank", "ArenaGoldRank", "ArenaDiamondRank"};
    public static readonly string[] ArenaGradeMat = new string[] { string.Empty, "ArenaGrade_tong",
        "ArenaGrade_tong", "ArenaGrade_tong", "ArenaGrade_yin", "ArenaGrade_yin", "ArenaGrade_yin",
        "ArenaGrade_jin", "ArenaGrade_jin", "ArenaGrade_jin", "ArenaGrade_zuanshi" };
    /// <summary>
    /// Only indices 0..3 exist here, so a caller must keep the index in that range.
    /// </summary>
    public static readonly string[] ArenaRankIcon = new string[] { string.Empty, "ArenaRankOne", "ArenaRankTwo", "ArenaRankThree" };
    #endregion

    /// <summary>
    /// Must run before any arena reply arrives, otherwise the fields below never fill; Clear undoes
    /// exactly these seven registrations.
    /// </summary>
    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 1, new ProtolHandler.NetMessageHandler(OnGetPlayerArenaInfo), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 5, new ProtolHandler.NetMessageHandler(OnGetRankList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 17, new ProtolHandler.NetMessageHandler(OnGetRecordList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 32, new ProtolHandler.NetMessageHandler(OnGetRefreshCount), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 33, new ProtolHandler.NetMessageHandler(OnGetOpponentList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 49, new ProtolHandler.NetMessageHandler(OnGetResetFightCD), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 28, new ProtolHandler.NetMessageHandler(OnPlayerNameChange), true);        
    }

    public void Clear()
    {
        // Each call builds a new delegate for the same method on this instance; C# delegates with
        // equal target and method compare equal.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 1, new ProtolHandler.NetMessageHandler(OnGetPlayerArenaInfo));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 5, new ProtolHandler.NetMessageHandler(OnGetRankList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 17, new ProtolHandler.NetMessageHandler(OnGetRecordList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 32, new ProtolHandler.NetMessageHandler(OnGetRefreshCount));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 33, new ProtolHandler.NetMessageHandler(OnGetOpponentList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 49, new ProtolHandler.NetMessageHandler(OnGetResetFightCD));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 28, new ProtolHandler.NetMessageHandler(OnPlayerNameChange));
    }

    //----------------------------- 协议处理 -----------------------------//
    #region 协议处理
    void OnGetPlayerArenaInfo(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_QueryPlayerArenaInfo.data data = _msg.GetPacketData<c2g.S_QueryPlayerArenaInfo.data>();
        PlayerInfo info = PluginSingleton<PlayerInforMgr>.Instance.playerInfo;
        // Replies for another character id are ignored; for the local player the packet is merged
        // with name, team level, VIP level and border from PlayerInforMgr.
        if (data.cId == info.id)
        {
            playerArenaInfo.SetData(data, info.name, info.teamLevel, info.vipLevel.VIPLevel, info.borderId);
        }
    }

    void OnGetRankList(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_QueryArenaRankingList.data data = _msg.GetPacketData<c2g.S_QueryArenaRankingList.data>();
        currentRank.Clear();
        int rankLimit = 10;
        if (PluginSingleton<VersionMgr>.Instance.jpArenaRank)
        {
            rankLimit = 50;
        }
        // Caps each list at the limit; for example, 37 entries with limit 10 copies only the first
        // 10, and fewer entries than the limit are all copied.
        int len = UnityEngine.Mathf.Min(rankLimit, data.current.Count);
        for (int i = 0; i < len; i++)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(data.current[i]);
            info.ranking = i + 1;   // 这一套协议逻辑挺奇怪，ranking字段给下标使用了
            currentRank.Add(info);
        }
        backRank.Clear();
        len = UnityEngine.Mathf.Min(rankLimit, data.bak.Count);
        for (int i = 0; i < len; i++)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(data.bak[i]);
            info.ranking = i + 1;
            backRank.Add(info);
        }
    }

    void OnGetRecordList(CrystalNetClient.NetworkPacket _msg)
    {
        // The player id prefix gives each account on the device its own saved timestamp.
        string key = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "ArenaRecordFinalTime";
        c2g.S_QueryArenaFightReviewList.data data = _msg.GetPacketData<c2g.S_QueryArenaFightReviewList.data>();
        recordList.Clear();
        needShowRecordFlag = false;
        // With no saved key the time is 0, so any qualifying record counts as new; a stored value
        // that is not a number makes long.Parse throw.
        long saveTime = LocalSave.HasKey(key) ? long.Parse(LocalSave.GetString(key)) : 0;
        long finalTime = saveTime;
        foreach (var infoData in data.reviews)
        {
            ArenaRecordInfo info = new ArenaRecordInfo();
            info.SetData(infoData);
            recordList.Add(info);
            // Example: saved 1000, records at 900 and 1200 with result 1 and fightType 1 set the
            // flag because of the 1200 record.
            if (infoData.saveTime > saveTime && (int)info.result == 1 && (int)info.fightType == 1)
            {
                needShowRecordFlag = true;
            }
            // Tracks the newest time over all records, qualifying or not.
            finalTime = Math.Max(finalTime, infoData.saveTime);
        }
        // 记录排一下序
        recordList.Sort(ArenaRecordInfo.CompareRecord);

        // The timestamp is saved only when the flag is set, so new records that don't qualify
        // never move it forward.
        if (needShowRecordFlag)
        {
            LocalSave.SetString(key, finalTime.ToString());
        }
    }

    void OnGetRefreshCount(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_QueryRefreshAreanDefenderCount.data data = _msg.GetPacketData<c2g.S_QueryRefreshAreanDefenderCount.data>();
        // A count above 3 makes this negative.
        refreshCount = 3 - data.count;
    }

    void OnGetOpponentList(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_RefreshArenaDefenders.data data = _msg.GetPacketData<c2g.S_RefreshArenaDefenders.data>();
        opponentList.Clear();
        refreshCount = 3 - data.refreshCount;
        // Sorts the packet's own defender list in place before copying, so opponentList keeps that
        // order.
        data.defenders.Sort(ArenaInfo.AscendingOrder);
        foreach (var infoData in data.defenders)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(infoData);
            opponentList.Add(info);
        }
    }

    void OnGetResetFightCD(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_ResetArenaFightCooldown.data data = _msg.GetPacketData<c2g.S_ResetArenaFightCooldown.data>();
        // Only VipLevelTooLow shows a message; other results fall through silently, and no field
        // changes in any case.
        switch (data.res)
        {
            case core.ProtoEnum.GeneralErrorResult.Success:
                break;
            case core.ProtoEnum.GeneralErrorResult.VipLevelTooLow:
                GameMessage.ShowMessage("LowVipLevel");
                break;
        }
    }

    void OnPlayerNameChange(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_PlayerNameChange.data data = _msg.GetPacketData<c2g.S_PlayerNameChange.data>();
        // Only the name in playerArenaInfo is updated.
        playerArenaInfo.name = data.name;
    }
    #endregion

    //----------------------------- 发包 -----------------------------//
    #region 发包
    public void Send_RequirePlayerArenaInfo()
    {
        // Requests carry the local player's id; the reply lands in OnGetPlayerArenaInfo.
        Session.session.Send(make_C0601_QueryPlayerArenaInfo.Make(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id));
    }

    public void Send_RequireRankList()
    {
        Session.session.Send(make_C0605_QueryArenaRankingList.Make());
    }

    public void Send_RequireRecordList()
    {
        Session.session.Send(make_C0611_QueryArenaFightReviewList.Make(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id));
    }

    public void Send_RequireGetRefreshCount()
    {
        Session.session.Send(make_C0620_QueryRefreshAreanDefenderCount.Make());
    }

    public void Send_RefreshOppnentList(bool _reload)
    {
        // The reply, handled by OnGetOpponentList, also resets refreshCount.
        Session.session.Send(make_C0621_RefreshArenaDefenders.Make(_reload));
    }

    public void Send_ResetArenaFightCD()
    {
        Session.session.Send(make_C0631_ResetArenaFightCooldown.Make());
    }

    public void Send_ResetArenaFightCount()
    {
        Session.session.Send(make_C0632_ResetArenaDailyFightCount.Make());
    }

    public void Send_ReadArenaFightReview(long cid, long fightId)
    {
        Session.session.Send(make_C0612_ReadArenaFightReview.Make(cid, fightId));
    }
    #endregion

    #region 静态功能
    /// <summary>
    /// Scores below grade 1's threshold, including negatives, give 1; at or above grade 9's give
    /// 10. Example: if grade 1 had MaxScore 99, its threshold is 100, so 99 gives 1 and 100 moves
    /// on to the grade 2 test.
    /// </summary>
    public static int GetArenaGrade(long _score)
    {
        if (_score < GetArenaUpgradeScore(1))
        {
            return 1;
        }
        else if (_score < GetArenaUpgradeScore(2))
        {
            return 2;
        }
        else if (_score < GetArenaUpgradeScore(3))
        {
            return 3;
        }
        else if (_score < GetArenaUpgradeScore(4))
        {
            return 4;
        }
        else if (_score < GetArenaUpgradeScore(5))
        {
            return 5;
        }
        else if (_score < GetArenaUpgradeScore(6))
        {
            return 6;
        }
        else if (_score < GetArenaUpgradeScore(7))
        {
            return 7;
        }
        else if (_score < GetArenaUpgradeScore(8))
        {
            return 8;
        }
        else if (_score < GetArenaUpgradeScore(9))
        {
            return 9;
        }
        return 10;
    }
    public static string GetArenaGradeName(int _grade)
    {
        return GameMessage.GetLang("ArenaGradeName_" + _grade);
    }
    /// <summary>
    /// MaxScore + 1 is the lowest score that no longer fits this grade.
    /// </summary>
    public static int GetArenaUpgradeScore(int _grade)
    {
        return RefArenaScoreGrade.GetRef(_grade).MaxScore + 1;
    }
    #endregion
}

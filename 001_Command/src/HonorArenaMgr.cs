/*
 * Holds the client state of the glory arena: season status with derived deadlines, the player's
 * own entry and challenge list, current and previous rank lists with the invested-in player
 * flagged, and fight records. Init registers ten module-23 handlers and Clear removes them; the
 * Send methods only send requests and the matching handlers store the replies. Durations from the
 * server, in seconds, become absolute DateTime values measured from local DateTime.Now when the
 * reply arrives. For investing, a caller sets tryInvestPlayerInfo before SendGloryArenaInvest, and
 * a successful reply promotes it to investPlayerInfo. HonorArenaVoteInfo derives betting limits
 * from configured maximum cost and ratio.
 */
using System;
using System.Collections.Generic;
using c2g;
using UnityEngine;

public class HonorArenaMgr : Singleton<HonorArenaMgr>
{
    #region 成员
    public string HonorAttacklTeamKey = "GloryAttackTeam";
    /// <summary>
    /// Null until the first status reply; NowBegin checks for that.
    /// </summary>
    public S_GetGloryArenaInfo.data arenaInfo;
    /// <summary>
    /// Null until the player-info reply arrives; the rank-reward, buy-times and reset-CD handlers
    /// and GetFinalScore read it without a null check, so that reply must come first.
    /// </summary>
    public S_GetGloryArenaPlayerInfo.data arenaPlayerInfo;
    /// <summary>
    /// Built locally in GetGloryArenaPlayerInfo from the reply, the local player, the team and
    /// guild data, and marked isSelf.
    /// </summary>
    public ArenaInfo playerHonorInfo = new ArenaInfo();
    public List<ArenaOpponentInfo> challengeList = new List<ArenaOpponentInfo>();
    public List<ArenaOpponentInfo> curRankList = new List<ArenaOpponentInfo>();
    public List<ArenaOpponentInfo> lastRankList = new List<ArenaOpponentInfo>();
    /// <summary>
    /// Player the user has invested in, as known to the client; an empty entry is treated as none
    /// because its cid is 0 in the rank-list match.
    /// </summary>
    public ArenaOpponentInfo investPlayerInfo = new ArenaOpponentInfo();
    /// <summary>
    /// Pending invest target; it becomes investPlayerInfo only when the invest reply succeeds.
    /// </summary>
    public ArenaOpponentInfo tryInvestPlayerInfo = new ArenaOpponentInfo();
    public int investReward;
    /// <summary>
    /// Set from the rank-list reply and lowered locally by one on each successful like.
    /// </summary>
    public int todayPariseTime;
    public int beginFightRank;
    /// <summary>
    /// The four DateTime fields are absolute local times computed when the related reply arrived.
    /// </summary>
    public DateTime switchTime;
    public DateTime fightRecoverTime;
    public DateTime fightCDTime;
    public DateTime investTime;
    /// <summary>
    /// True only when the status is END, recomputed on each status reply.
    /// </summary>
    public bool isFinalState;
    public List<ArenaRecordInfo> recordList = new List<ArenaRecordInfo>();
    public bool needShowRecordFlag = false;
    /// <summary>
    /// Both vote infos are created lazily on first property access.
    /// </summary>
    private HonorArenaVoteInfo goldVoteInfo;
    private HonorArenaVoteInfo crystalVoteInfo;
    #endregion

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 1, new ProtolHandler.NetMessageHandler(GetGloryArenaInfo), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 2, new ProtolHandler.NetMessageHandler(GetGloryArenaRankList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 4, new ProtolHandler.NetMessageHandler(GloryArenaLike), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 5, new ProtolHandler.NetMessageHandler(GloryArenaInvest), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 6, new ProtolHandler.NetMessageHandler(GetGloryArenaPlayerInfo), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 7, new ProtolHandler.NetMessageHandler(GetGloryArenaRankRewards), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 8, new ProtolHandler.NetMessageHandler(QueryGloryArenaFightReviewList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 9, new ProtolHandler.NetMessageHandler(ReadGloryArenaFightReview), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 10, new ProtolHandler.NetMessageHandler(BuyGloryArenaFightTimes), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 14, new ProtolHandler.NetMessageHandler(ResetGloryArenaFightCD), true);
    }

    //---------------------- 界面相关数据 ---------------------//
    #region 投注界面数据
    public HonorArenaVoteInfo GoldVoteInfo
    {
        get
        {
            if (goldVoteInfo == null)
            {
                goldVoteInfo = new HonorArenaVoteInfo();
                // Config values are read once on first access; later changes to GeneralDefine are
                // not picked up.
                goldVoteInfo.SetData(PluginSingleton<GeneralDefine>.Instance.GloryArena_InvestMaxGold, PluginSingleton<GeneralDefine>.Instance.GloryArena_InvestRatioGold, true);
            }
            return goldVoteInfo;
        }
    }
    public HonorArenaVoteInfo CrystalVoteInfo
    {
        get
        {
            if (crystalVoteInfo == null)
            {
                crystalVoteInfo = new HonorArenaVoteInfo();
                crystalVoteInfo.SetData(PluginSingleton<GeneralDefine>.Instance.GloryArena_InvestMaxCrystal, PluginSingleton<GeneralDefine>.Instance.GloryArena_InvestRatioCrystal, false);
            }
            return crystalVoteInfo;
        }
    }
    #endregion

    #region 清數據
    public void ClearData()
    {
        // Only investPlayerInfo is reset; every other field keeps its value.
        investPlayerInfo = new ArenaOpponentInfo();
    }
    #endregion

    #region 數據更新
    #region C1701 GetGloryArenaInfo 查询荣耀竞技场状态
    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 1, new ProtolHandler.NetMessageHandler(GetGloryArenaInfo));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 2, new ProtolHandler.NetMessageHandler(GetGloryArenaRankList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 4, new ProtolHandler.NetMessageHandler(GloryArenaLike));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 5, new ProtolHandler.NetMessageHandler(GloryArenaInvest));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 6, new ProtolHandler.NetMessageHandler(GetGloryArenaPlayerInfo));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 7, new ProtolHandler.NetMessageHandler(GetGloryArenaRankRewards));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 8, new ProtolHandler.NetMessageHandler(QueryGloryArenaFightReviewList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 9, new ProtolHandler.NetMessageHandler(ReadGloryArenaFightReview));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 10, new ProtolHandler.NetMessageHandler(BuyGloryArenaFightTimes));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 14, new ProtolHandler.NetMessageHandler(ResetGloryArenaFightCD));
    }

    public void SendGetGloryArenaInfo()
    {
        Session.session.Send(make_C1701_GetGloryArenaInfo.Make());
    }
    private void GetGloryArenaInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetGloryArenaInfo.data data = _msg.GetPacketData<S_GetGloryArenaInfo.data>();
        this.arenaInfo = data;
        // Example: a switchtime of 3600 gives a switchTime one hour after the reply arrived.
        this.switchTime = DateTime.Now.AddSeconds((double)data.switchtime);
        this.investTime = DateTime.Now.AddSeconds((double)data.investtime);
        this.isFinalState = this.arenaInfo.status == core.ProtoEnum.GloryArenaStatus.END;
    }
    #endregion

    #region C1702 GetGloryArenaRankList 查询荣耀竞技场前一期的排行榜列表
    public void SendGetGloryArenaRankList()
    {
        Session.session.Send(make_C1702_GetGloryArenaRankList.Make());
    }
    private void GetGloryArenaRankList(CrystalNetClient.NetworkPacket _msg)
    {
        S_GloryArenaRankList.data data = _msg.GetPacketData<S_GloryArenaRankList.data>();
        // Stored before the loops because each row's self-vote flag compares against it.
        investPlayerInfo.SetData(data.investPlayer);
        todayPariseTime = data.likeTimes;
        investReward = data.investReward;
        this.curRankList.Clear();
        this.lastRankList.Clear();

        for (int i = 0; i < data.curRankList.Count; ++i)
        {
            var e = data.curRankList[i];
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(e);
            // The cid != 0 test keeps an empty invest entry from matching; a row is flagged only
            // when both cid and serverId agree.
            info.SetSelfVote(e.cid!=0 && e.cid == investPlayerInfo.cid && e.serverId == investPlayerInfo.serverId);
            this.curRankList.Add(info);
        }

        for (int i = 0; i < data.preRankList.Count; ++i)
        {
            var e = data.preRankList[i];
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(e);
            info.SetSelfVote(e.cid != 0 && e.cid == investPlayerInfo.cid && e.serverId == investPlayerInfo.serverId);
            this.lastRankList.Add(info);
        }
    }
    #endregion

    #region C1704 GloryArenaLike 给某个玩家点赞
    public void SendGloryArenaLike(int serverId, long cid)
    {
        Session.session.Send(make_C1704_GloryArenaLike.Make(serverId, cid));
    }
    private void GloryArenaLike(CrystalNetClient.NetworkPacket _msg)
    {
        S_GloryArenaLike.data data = _msg.GetPacketData<S_GloryArenaLike.data>();
        if (data.result == core.ProtoEnum.WorldServerResult.SUCCESS)
        {
            // The prize is shown as crystal, and the remaining like count is lowered locally
            // without another request.
            WinMsg.SendMsg(WinMsgType.ShowReceivedReward, new RewardStruct(PrizeType.Crystal, 0, data.prize));
            --todayPariseTime;
        }
        else
        {
            // On failure the result enum's name is passed as the notice text.
            GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.NORMAL_MSG);
        }
    }
    #endregion

    #region C1705 GloryArenaInvest 给某个玩家投资
    public void SendGloryArenaInvest(int serverId, long cid, int moneyType, int amount)
    {
        Session.session.Send(make_C1705_GloryArenaInvest.Make(serverId, cid, moneyType, amount));
    }
    private void GloryArenaInvest(CrystalNetClient.NetworkPacket _msg)
    {
        S_GloryArenaInvest.data data = _msg.GetPacketData<S_GloryArenaInvest.data>();
        if (data.result == core.ProtoEnum.WorldServerResult.SUCCESS)
        {
            // The rank lists' self-vote flags are not recomputed here; they change only when the
            // rank list is fetched again.
            investPlayerInfo = tryInvestPlayerInfo;
            investReward = data.prize;
        }
        else
        {
            GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.NORMAL_MSG);
            return;
        }
    }
    #endregion

    #region C1706 GetGloryArenaPlayerInfo 查询角色战力
    public void SendGetGloryArenaPlayerInfo()
    {
        Session.session.Send(make_C1706_GetGloryArenaPlayerInfo.Make());
    }
    private void GetGloryArenaPlayerInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetGloryArenaPlayerInfo.data data = _msg.GetPacketData<S_GetGloryArenaPlayerInfo.data>();
        this.arenaPlayerInfo = data;
        this.challengeList.Clear();
        // The challenge list is rebuilt from the defenders in reply order.
        for (int i = 0; i < data.defenders.Count; ++i)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(data.defenders[i]);
            this.challengeList.Add(info);
        }

        PlayerInfo p = PluginSingleton<PlayerInforMgr>.Instance.playerInfo;
        this.playerHonorInfo.cid = p.id;
        // score holds the rank from the reply, not a point total.
        this.playerHonorInfo.score = data.rank;
        this.playerHonorInfo.icon = p.iconId;
        // Fight power is the honor attack team's power at the time this reply arrives.
        this.playerHonorInfo.fightPower = PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam.GetTeamPower();
        this.playerHonorInfo.name = p.name;
        this.playerHonorInfo.teamLevel = p.teamLevel;
        this.playerHonorInfo.guildName = PluginSingleton<GuildMgr>.Instance.guildInfo.name;
        this.playerHonorInfo.vipLevel = p.vipLevel.VIPLevel;
        this.playerHonorInfo.serverId = PluginSingleton<PlayerInforMgr>.Instance.selectServer;
        this.playerHonorInfo.borderId = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.borderId;
        this.playerHonorInfo.isSelf = true;

        // Example: a fightCD of 30 makes fightCDTime 30 seconds after arrival.
        this.fightCDTime = DateTime.Now.AddSeconds(data.fightCD);
        this.fightRecoverTime = DateTime.Now.AddSeconds(data.fightRecoverTime);
    }
    #endregion

    #region C1707 GetGloryArenaRankRewards 领取荣耀战力排行奖励
    public void SendGetGloryArenaRankRewards()
    {
        Session.session.Send(make_C1707_GetGloryArenaRankRewards.Make());
    }
    private void GetGloryArenaRankRewards(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetGloryArenaRankRewards.data data = _msg.GetPacketData<S_GetGloryArenaRankRewards.data>();
        if (data.result == core.ProtoEnum.WorldServerResult.SUCCESS)
        {
            WinMsg.SendMsg(WinMsgType.ShowReceivedReward, new RewardStruct(PrizeType.Crystal, 0, data.totalRankRewards));
            // Subtracts the claimed amount and clamps at zero; for example, 50 held and 80 claimed
            // gives -30, stored as 0.
            this.arenaPlayerInfo.totalRankRewards -= data.totalRankRewards;
            this.arenaPlayerInfo.totalRankRewards = Mathf.Max(this.arenaPlayerInfo.totalRankRewards, 0);
        }
        else
        {
            GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.NORMAL_MSG);
            return;
        }
    }
    #endregion

    #region C1708 QueryGloryArenaFightReviewList 查询我在荣耀竞技场的战斗记录
    public void SendQueryGloryArenaFightReviewList()
    {
        Session.session.Send(make_C1708_QueryGloryArenaFightReviewList.Make());
    }
    private void QueryGloryArenaFightReviewList(CrystalNetClient.NetworkPacket _msg)
    {
        S_QueryGloryArenaFightReviewList.data data = _msg.GetPacketData<S_QueryGloryArenaFightReviewList.data>();
        // The suffix keeps this saved time separate from the ranked arena's key for the same
        // player.
        string key = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "HonorArenaRecordFinalTime";
        this.recordList.Clear();
        this.needShowRecordFlag = false;
        // Same rule as the ranked arena: absent key means 0, a stored value that is not a number
        // makes long.Parse throw.
        long saveTime = LocalSave.HasKey(key) ? long.Parse(LocalSave.GetString(key)) : 0;
        long finalTime = saveTime;
        foreach (var infoData in data.reviews)
        {
            ArenaRecordInfo info = new ArenaRecordInfo();
            info.SetData(infoData);
            this.recordList.Add(info);
            // Example: saved 1000 and a record at 1200 with result 1 and fightType 1 sets the
            // flag; finalTime still takes the newest of all records.
            if (infoData.saveTime > saveTime && (int)info.result == 1 && (int)info.fightType == 1)
            {
                this.needShowRecordFlag = true;
            }
            finalTime = Math.Max(finalTime, infoData.saveTime);
        }
        // 记录排一下序
        this.recordList.Sort(ArenaRecordInfo.CompareRecord);

        // Saving only when flagged means newer records that don't qualify never advance the stored
        // time.
        if (this.needShowRecordFlag)
        {
            LocalSave.SetString(key, finalTime.ToString());
        }
    }
    #endregion

    #region C1709 ReadGloryArenaFightReview 获取荣耀竞技场战斗录像
    public void SendReadGloryArenaFightReview(int serverId, long cId, long fightId)
    {
        Session.session.Send(make_C1709_ReadGloryArenaFightReview.Make(serverId, cId, fightId));
    }
    private void ReadGloryArenaFightReview(CrystalNetClient.NetworkPacket _msg)
    {
        // The reply is parsed but no field is updated.
        S_ReadGloryArenaFightReview.data data = _msg.GetPacketData<S_ReadGloryArenaFightReview.data>();
    }
    #endregion

    #region C170a BuyGloryArenaFightTimes 购买荣耀竞技场挑战次数
    public void SendBuyGloryArenaFightTimes()
    {
        Session.session.Send(make_C170a_BuyGloryArenaFightTimes.Make());
    }
    private void BuyGloryArenaFightTimes(CrystalNetClient.NetworkPacket _msg)
    {
        S_BuyGloryArenaFightTimes.data data = _msg.GetPacketData<S_BuyGloryArenaFightTimes.data>();
        if (data.result == core.ProtoEnum.WorldServerResult.SUCCESS)
        {
            // Purchased times add to the current count, while the bought total is replaced by the
            // server's value.
            arenaPlayerInfo.fightTimes += data.count;
            arenaPlayerInfo.buyFightTimes = data.buyTimes;
        }
        else
        {
            GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.NORMAL_MSG);
        }
    }
    #endregion

    #region C170b BeginGloryArenaFight 开始荣耀竞技场战斗
    public void SendBeginGloryArenaFight(int serverId, long defenderCid, int rank)
    {
        Session.session.Send(make_C170b_BeginGloryArenaFight.Make(serverId, defenderCid, rank));
    }

    /// <summary>
    /// Linear search needing both serverId and cid to match; returns 0 when the opponent is not in
    /// challengeList.
    /// </summary>
    public int GetChallengeRank(int serverId, long cid)
    {
        for (int i = 0; i < challengeList.Count; ++i)
        {
            ArenaOpponentInfo info = challengeList[i];
            if (info.serverId == serverId && info.cid == cid)
            {
                return info.ranking;
            }
        }
        return 0;
    }
    #endregion

    #region C170e ResetGloryArenaFightCD 重置荣耀竞技场挑战CD
    public void SendResetGloryArenaFightCD()
    {
        Session.session.Send(make_C170e_ResetGloryArenaFightCDs.Make());
    }
    private void ResetGloryArenaFightCD(CrystalNetClient.NetworkPacket _msg)
    {
        S_ResetGloryArenaFightCDs.data data = _msg.GetPacketData<S_ResetGloryArenaFightCDs.data>();
        if (data.result == core.ProtoEnum.WorldServerResult.SUCCESS)
        {
            arenaPlayerInfo.fightCD = 0;
            // With the CD at 0 this sets fightCDTime to the current time.
            this.fightCDTime = DateTime.Now.AddSeconds(arenaPlayerInfo.fightCD);
            // The server's restTimes replaces the local reset counter.
            arenaPlayerInfo.resetCDtimes = data.restTimes;
        }
        else
        {
            GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.NORMAL_MSG);
        }
    }
    #endregion
    #endregion

    #region 状态数据分析
    /// <summary>
    /// False before any status reply; otherwise true for the four listed statuses and false for
    /// every other one.
    /// </summary>
    public bool NowBegin()
    {
        if (arenaInfo == null)
            return false;
        return this.arenaInfo.status == core.ProtoEnum.GloryArenaStatus.REGISTER_RANK
            || this.arenaInfo.status == core.ProtoEnum.GloryArenaStatus.MATCHING
            || this.arenaInfo.status == core.ProtoEnum.GloryArenaStatus.END
            || Singleton<HonorArenaMgr>.Instance.arenaInfo.status == core.ProtoEnum.GloryArenaStatus.FINAL_READY;
    }

    public int GetFinalScore()
    {
        // Reads the counters through Singleton<HonorArenaMgr>.Instance, which needs its
        // arenaPlayerInfo to be set.
        int win = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.winTimes;
        int draw = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.drawTimes;
        int lose = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.lossTimes;
        // Each count is weighted by a config score; example with win 3, draw 1, lose 2 and weights
        // 3, 1, 0 gives 9 + 1 + 0 = 10.
        return win * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalWinScore + draw * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalDrawScore + lose * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalLoseScore;
    }
    #endregion
}

/// <summary>
/// Betting limits for one currency, built by the HonorArenaMgr properties from GeneralDefine
/// values.
/// </summary>
public class HonorArenaVoteInfo
{
    public int maxCost;
    public int rewardGetMax;
    public float ratio;
    public bool isGold;
    public void SetData(int _maxCost, float _ratio, bool _isGold)
    {
        this.maxCost = _maxCost;
        // int divided by float is float division, then rounded; example: maxCost 1000 with ratio 3
        // gives 333.33, stored as 333.
        this.rewardGetMax = Mathf.RoundToInt(_maxCost / _ratio);
        this.ratio = _ratio;
        this.isGold = _isGold;
    }
}

/*
 * Keeps the client's cache of boss levels and boss prizes in sync with server packets, each cache
 * keyed by server id. Init registers the packet handlers and Clear removes the same set. List
 * handlers empty their dictionary and rebuild it, single-entry handlers add or overwrite one
 * entry, and delete handlers remove one entry by id. Each handler that changes a dictionary then
 * sends a WinMsgType.Boss window message so open UI can refresh. The Send methods only issue
 * requests; the cached data changes only when a handler runs.
 */
using c2g;
using core;
using System.Collections.Generic;
using UnityEngine;
using ProtoEnum = core.ProtoEnum;


/// <summary>
/// Shared base: sId is the dictionary key, and refData is the static level row looked up from the
/// packet's refId.
/// </summary>
public class BossData
{
    public long sId;
    public RefBossLevel refData;
}
public class BossLevelInfo : BossData
{
    public int attempts;
    public int bossGrade;
    public System.DateTime expiredTime;
    public int hp;
    public bool isShared;
    public long ownerId;

    /// <summary>
    /// Copies one protocol record over every field, so an existing object that is reused ends up
    /// fully overwritten. The server's expiredTime is treated as milliseconds remaining and added
    /// to the local clock at the moment of the call; for example, 90000 yields now plus 90 seconds.
    /// </summary>
    public void SetData(core.BossLevelInfo.data info)
    {
        sId = (info != null) ? info.sId : 0;
        attempts = (info != null) ? info.attempts : 0;
        bossGrade = (info != null) ? info.bossGrade : 0;
        expiredTime = System.DateTime.Now.AddMilliseconds((info != null) ? info.expiredTime : 0);
        hp = (info != null) ? info.hp : 0;
        ownerId = (info != null) ? info.ownerId : 0;
        isShared = info.isShared;
        refData = RefBossLevel.GetRefBossLevel(info.refId);
    }
}
public class BossPrizeInfo : BossData
{
    public long ownerId;
    public bool isMulti;
    public int bossGrade;
    /// <summary>
    /// Starts at construction time, so an entry holds a real date even before SetData runs.
    /// </summary>
    public System.DateTime expiredTime = System.DateTime.Now;

    /// <summary>
    /// Same conversion as the level variant with fewer fields; expiredTime again becomes local now
    /// plus the given milliseconds.
    /// </summary>
    public void SetData(core.BossLevelInfoForPrize.data info)
    {
        sId = (info != null) ? info.sId : 0;
        ownerId = (info != null) ? info.ownerId : 0;
        isMulti = (info != null) ? info.isMulti : false;
        expiredTime = System.DateTime.Now.AddMilliseconds((info != null) ? info.expiredTime : 0);
        bossGrade = (info != null) ? info.bossGrade : 0;
        refData = RefBossLevel.GetRefBossLevel(info.refId);
    }
}

/// <summary>
/// db信息管理
/// </summary>
public class BossLevelMgr : Singleton<BossLevelMgr>
{
    /// <summary>
    /// Counts boss entries first seen with the local player as owner. RefreshBossLeveInfo
    /// increments it, and it is reset to 0 after a full list is applied.
    /// </summary>
    public int newBossCount;
    /// <summary>
    /// Keyed by sId. Entries are updated in place, so references already handed out by GetBossInfo
    /// see the new values.
    /// </summary>
    public Dictionary<long, BossLevelInfo> bossInfoList = new Dictionary<long, BossLevelInfo>();
    public Dictionary<long, BossPrizeInfo> prizeInfoList = new Dictionary<long, BossPrizeInfo>();


    #region Init
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Boss关卡
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 33, OnGetBossLevelListMsg, true); //boss关卡列表
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 34, OnGetBossLevelInfo, true); //boss单个关卡信息
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 35, OnDelBossLevelInfo, true); //删除boss关卡

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 38, OnGetBossPrizeResult, true); //领取boss奖励结果
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 39, OnGetBossPrizeList, true); //boss奖励列表
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 40, OnGetBossPrizeInfo, true); //单个boss奖励信息
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 41, OnDelBossPrize, true); //删除boss奖励

        // Clear unregisters exactly this set of handlers, so a handler added here also needs a
        // matching line there.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 53, OnInviteFriend, true);
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        // Boss关卡
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 33, OnGetBossLevelListMsg);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 34, OnGetBossLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 35, OnDelBossLevelInfo);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 38, OnGetBossPrizeResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 39, OnGetBossPrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 40, OnGetBossPrizeInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 41, OnDelBossPrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 53, OnInviteFriend);
    }

    /// <summary>
    /// Counts only the currently cached entries, which a full list packet replaces entirely.
    /// </summary>
    public int BossCount
    {
        get { return bossInfoList.Count; }
    }
    public int PrizeCount
    {
        get { return prizeInfoList.Count; }
    }

    /// <summary>
    /// Returns null when the id is not cached, so callers must check the result.
    /// </summary>
    public BossLevelInfo GetBossInfo(long _sid)
    {
        BossLevelInfo bossInfo = null;
        bossInfoList.TryGetValue(_sid, out bossInfo);
        return bossInfo;
    }

    /// <summary>
    /// When the flame-gold activity icon is in any state other than COLLECT, builds a new
    /// trial-hero record from the activity's showCardId list. Entry 0 becomes the weekly hero and
    /// entry 1 the first daily hero; each is mapped through RefUniformItem to its ItemID and paired
    /// with ChallengeMgr's current multiplier. The two remaining daily slots are filled from
    /// ChallengeMgr's three daily ids in order, skipping any id equal to the new first daily hero.
    /// Otherwise ChallengeMgr's own record object is returned, not a new one.
    /// </summary>
    public TrialHeroInfo.data GetDoubleCardInfo()
    {
        if (PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.ACTIVITY_TYPE_FLAMEGOLD) != ProtoEnum.IconShowType.COLLECT)
        {
            //双倍卡
            TrialHeroInfo.data info = new TrialHeroInfo.data();

            // Uses index 0 when the list has one, else 0, which goes to GetRef. When the lookup
            // returns null, the weekly fields keep their defaults.
            int itemRefID = PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.showCardId.Count > 0 ? PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.showCardId[0] : 0;
            RefUniformItem refUniformItem = RefUniformItem.GetRef(itemRefID);
            if (refUniformItem != null)
            {
                info.weeklyHeroRefId = refUniformItem.ItemID;
                info.weeklyHeroDmgMultiple = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.weeklyHeroDmgMultiple; // 默认倍率
            }

            itemRefID = PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.showCardId.Count > 1 ? PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.showCardId[1] : 0;
            refUniformItem = RefUniformItem.GetRef(itemRefID);
            if (refUniformItem != null)
            {
                info.dailyHeroRefId_1 = refUniformItem.ItemID;
                info.dailyHeroDmgMultiple_1 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroDmgMultiple_1; // 默认倍率
            }

            int id1 = 0;
            int id2 = 0;

            // Example: with ChallengeMgr daily ids 7, 8, 9 and a new first daily 8, this check
            // sets id1 = 7, the next is skipped because 8 matches, and the third sets id2 = 9.
            // With no match, id1 = 7, id2 = 8, and 9 is dropped.
            if (info.dailyHeroRefId_1 != PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_1)
            {
                if (id1 == 0)
                {
                    id1 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_1;
                }
                else if (id2 == 0)
                {
                    id2 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_1;
                }
            }
            if (info.dailyHeroRefId_1 != PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_2)
            {
                if (id1 == 0)
                {
                    id1 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_2;
                }
                else if (id2 == 0)
                {
                    id2 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_2;
                }
            }
            if (info.dailyHeroRefId_1 != PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_3)
            {
                if (id1 == 0)
                {
                    id1 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_3;
                }
                else if (id2 == 0)
                {
                    id2 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_3;
                }
            }

            info.dailyHeroRefId_2 = id1;
            info.dailyHeroRefId_3 = id2;
            // The multipliers for slots 2 and 3 are copied by slot position from ChallengeMgr, not
            // from whichever id moved into that slot.
            info.dailyHeroDmgMultiple_2 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroDmgMultiple_2;
            info.dailyHeroDmgMultiple_3 = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroDmgMultiple_3;
            return info;
        }
        else
        {
            return PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo;
        }
    }
    #endregion

    #region BossInfo
    private void DelBossLevelData(long _sid)
    {
        bossInfoList.Remove(_sid);
    }

    /// <summary>
    /// Creates and stores an entry the first time an sId is seen, then overwrites it from the
    /// packet every time. On creation only, one of two things happens. A boss owned by the local
    /// player completes guide group 54 if it is not yet done and bumps newBossCount. Someone else's
    /// boss shows the NewFriendBoss notice, but only when _needTips is true and guide 54 is already
    /// done. Updates to ids already cached raise nothing.
    /// </summary>
    private void RefreshBossLeveInfo(core.BossLevelInfo.data _bossData, bool _needTips)
    {
        BossLevelInfo bossInfo = null;
        if (!bossInfoList.TryGetValue(_bossData.sId, out bossInfo))
        {
            bossInfo = new BossLevelInfo();
            bossInfoList.Add(_bossData.sId, bossInfo);

            //收到别人的boss才有提示
            if (_bossData.ownerId == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id) { // is self
                if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(54)) {
                    Singleton<GameGuideMgr>.Instance.FinishGuideGroup(54, true);
                }

                newBossCount += 1;
            }
            else {
                if (_needTips && Singleton<GameGuideMgr>.Instance.AlreadyGuide(54)) {
                    GameMessage.ShowSystemNotice(GameMessage.GetLang("NewFriendBoss"), MessageWindowType.Dialog);   
                }
            }
        }
        // Runs for both new and existing entries, after the dictionary insert.
        bossInfo.SetData(_bossData);
    }
    #endregion

    #region PrizeInfo
    public BossPrizeInfo GetPrizeInfo(long _sid)
    {
        BossPrizeInfo bossInfo = null;
        prizeInfoList.TryGetValue(_sid, out bossInfo);
        return bossInfo;
    }

    private void DelBossPrizeData(long _sid)
    {
        prizeInfoList.Remove(_sid);
    }

    private void RefreshBossPrizeInfo(core.BossLevelInfoForPrize.data _bossPrize)
    {
        BossPrizeInfo bossInfo = null;
        if (!prizeInfoList.TryGetValue(_bossPrize.sId, out bossInfo))
        {
            bossInfo = new BossPrizeInfo();
            prizeInfoList.Add(_bossPrize.sId, bossInfo);
        }
        bossInfo.SetData(_bossPrize);
    }
    #endregion


    #region Handle
    /// <summary>
    /// boss关卡列表返回
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnGetBossLevelListMsg(CrystalNetClient.NetworkPacket _msg)
    {
        S_BossLevelList.data info = _msg.GetPacketData<S_BossLevelList.data>();
        // Full replace: any id missing from the packet is dropped. Every entry is therefore
        // created fresh, so own bosses bump newBossCount, which is then zeroed, and passing false
        // suppresses the friend notice for each entry.
        bossInfoList.Clear();

        for (int i = 0, size = info.infos.Count; i != size; ++i)
        {
            RefreshBossLeveInfo(info.infos[i], false);
        }
        newBossCount = 0;
        WinMsg.SendMsg(WinMsgType.Boss, 0);
    }

    /// <summary>
    /// boss单个关卡信息
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnGetBossLevelInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_BossLevelInfo.data info = _msg.GetPacketData<S_BossLevelInfo.data>();
        // Passing true lets a newly seen friend's boss raise the notice.
        RefreshBossLeveInfo(info.info, true);
        WinMsg.SendMsg(WinMsgType.Boss, 0);
    }

    /// <summary>
    /// 请求删除一条boss数据返回
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnDelBossLevelInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelBossLevelInfo.data rsp = _msg.GetPacketData<S_DelBossLevelInfo.data>();
        // Removing an id that is not cached leaves the dictionary unchanged, but the refresh
        // message is still sent.
        DelBossLevelData(rsp.sId);
        WinMsg.SendMsg(WinMsgType.Boss, 0);
    }

    /// <summary>
    /// 领取boss奖励请求返回
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnGetBossPrizeResult(CrystalNetClient.NetworkPacket _msg)
    {
    }

    /// <summary>
    /// boss奖励列表返回
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnGetBossPrizeList(CrystalNetClient.NetworkPacket _msg)
    {
        S_BossLevelListForRewards.data info = _msg.GetPacketData<S_BossLevelListForRewards.data>();
        // Full replace, like the level list; prize entries raise no notice and touch no counter.
        prizeInfoList.Clear();

        for (int i = 0, size = info.infos.Count; i != size; ++i)
        {
            RefreshBossPrizeInfo(info.infos[i]);
        }
        WinMsg.SendMsg(WinMsgType.Boss, 0);
    }

    /// <summary>
    /// 单个boss奖励信息返回
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnGetBossPrizeInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_BossLevelInfoForPrize.data info = _msg.GetPacketData<S_BossLevelInfoForPrize.data>();
        // Adds the entry if its sId is new, otherwise overwrites the cached one.
        RefreshBossPrizeInfo(info.info);
        WinMsg.SendMsg(WinMsgType.Boss, 0);
    }

    /// <summary>
    /// 删除boss奖励返回
    /// </summary>
    /// <param name="_msg"></param>
    protected void OnDelBossPrize(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelBossLevelInfoForPrize.data rsp = _msg.GetPacketData<S_DelBossLevelInfoForPrize.data>();
        // Same behavior as the level delete: an unknown id is a no-op, but the UI refresh still
        // fires.
        DelBossPrizeData(rsp.sId);
        WinMsg.SendMsg(WinMsgType.Boss, 0);
    }

    void OnInviteFriend(CrystalNetClient.NetworkPacket _msg)
    {
    }
    #endregion


    #region Send
    /// <summary>
    /// 发送请求boss关卡列表
    /// </summary>
    public void Send_RequireBossLevelList()
    {
        // Only sends the request; bossInfoList stays as it is until a list packet is handled.
        Session.session.Send(make_C0521_BossLevelList.Make());
    }
    /// <summary>
    /// 发送请求boss奖励列表
    /// </summary>
    public void Send_RequireBossPrizeList()
    {
        Session.session.Send(make_C0527_BossLevelListForRewards.Make());
    }
    /// <summary>
    /// 领取boss奖励
    /// </summary>
    /// <param name="_sid"></param>
    public void Send_ReceiveBossPrize(long _sid)
    {
        // Leaves prizeInfoList untouched; entries change only when a prize packet is handled.
        Session.session.Send(make_C0526_ReceiveBossLevelRewards.Make(_sid));
    }
    /// <summary>
    /// 好友邀请
    /// </summary>
    /// <param name="_sid"></param>
    public void Send_InviteFriend(long _sid)
    {
        Session.session.Send(make_C0535_InviteFriendsFightBoss.Make(_sid));
    }
    #endregion

}

/*
 * Client-side model of the world boss fight, kept as a singleton. Init hooks ReviveTimer to the
 * per-second tick and binds each server reply to a handler, and Clear removes the same bindings.
 * Send_ methods build and send requests. The reply handlers copy packet data into the shared state
 * here (worldBossInfo, the damage ranking lists, the damage reward dictionary, the revive
 * countdown and the inspiring bonus), and most then raise a matching event for listeners. Fight
 * picks between a normal fight and a paid revive-and-fight, based on the countdown and the
 * player's crystal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using core;
using core.ProtoEnum;
using c2g;

public class WorldBossMgr : Singleton<WorldBossMgr>
{
    public static int REVIVETIME = 60;
    public static int REVIVETIME_CRYSTAL_CD = 55;
    public WorldBossInfo worldBossInfo = new WorldBossInfo();
    public int currentDamage;
    public bool gotKiller;
    /// <summary>
    /// Index into the crystal price table that IsEnoughCrystal uses for revive prices; it starts at
    /// 1 and is later set from the player status reply.
    /// </summary>
    public int instantlyReviveTimes = 1;
    public List<FightPrize> fightPrizeList = new List<FightPrize>();
    /// <summary>
    /// Keyed by reward damage threshold; S1621 adds or replaces entries by that key, and S1622 and
    /// S1623 only change the status of entries already present.
    /// </summary>
    public Dictionary<int, WBDamageRewardInfo> damageRewardInfoList = new Dictionary<int, WBDamageRewardInfo>();

    /// <summary>
    /// Seconds until a free fight is allowed again. ReviveTimer counts it down by one each second
    /// and stops at 0; while it is above 0, Fight only sends a paid revive-and-fight request.
    /// </summary>
    private int reviveRemain;
    public int ReviveRemainSec
    {
        get { return reviveRemain; }
        set
        {
            if (reviveRemain != value)
            {
                reviveRemain = value;
            }
        }
    }

    /// <summary>
    /// Raised locally by one for each fight request sent, then overwritten by the server value in
    /// Receive_UpdatePlayerWorldBossStatus.
    /// </summary>
    public int challengeTimes;
    public int totalDamage;
    /// <summary>
    /// Either the player's 1-based place in the sorted damage ranking, as text, or the localized
    /// out-of-rank text.
    /// </summary>
    public string rank;
    public int amountDamage;
    /// <summary>
    /// Inspiring damage bonus as a fraction, derived in the InspiringTime setter.
    /// </summary>
    public float damagePercent;

    private int inspiringTime;
    /// <summary>
    /// Every assignment, even of the same value, reloads the next inspiring price for that count,
    /// recomputes damagePercent and sends the inspiring window message. Reset and the reply
    /// handlers refresh the display simply by setting it.
    /// </summary>
    public int InspiringTime
    {
        get{return inspiringTime;}
        set
        {
            inspiringTime = value;
            RefCrystalPrice data = RefCrystalPrice.GetRefCrystalPrice(inspiringTime);
            nextInspiringCost = data.WorldBossInspiringPrice;
            int baseVal = RefFactor.GetRefFactor("WorldBossInspiringDamagePercent").Value;
            // The factor is in units of 1/10000: e.g. a factor of 500 and 3 inspirings give 1500,
            // so damagePercent becomes 0.15.
            int percent = baseVal * inspiringTime;
            damagePercent = percent / 10000f;

            WinMsg.SendMsg(WinMsgType.WORLDBOSS_INSPIRING);
        }
    }
    /// <summary>
    /// Crystal cost of the next inspiring, refreshed by Init and by each InspiringTime assignment.
    /// </summary>
    public int nextInspiringCost;

    /// <summary>
    /// The first list is rebuilt and sorted by damage on each ranking reply; the second keeps the
    /// order the server sent.
    /// </summary>
    public List<WorldBossDamageInfo> worldBossDamageList = new List<WorldBossDamageInfo>();
    public List<WorldBossDamageInfo> worldBossTimeDamageList = new List<WorldBossDamageInfo>();

    public class FightPrize
    {
        public int prizeType;
        public int prizeId;
        public int amount;
        /// <summary>
        /// A null record gives a prize with all fields 0.
        /// </summary>
        public FightPrize(core.FightPrize.data _data)
        {
            prizeType = (_data != null) ? _data.prizeType : 0;
            prizeId = (_data != null) ? _data.prizeID : 0;
            amount = (_data != null) ? _data.amount : 0;
        }
    }

    public class WorldBossDamageInfo
    {
        public string playerName;
        public int damage;
        public int icon;
        public bool isKiller;

        public WorldBossDamageInfo(core.WorldBossDamageInfo.data _data)
        {
            playerName = (_data != null) ? _data.playername : string.Empty;
            damage = (_data != null) ? _data.damage : 0;
            icon = (_data != null) ? _data.icon : 0;
            isKiller = _data.isKiller;
        }
    }

    /// <summary>
    /// Sorts in descending damage order: for x 300 and y 500 it returns 200, which places y first.
    /// Equal damages return 0, and List.Sort does not keep their incoming order.
    /// </summary>
    public class WorldBossDamageInfoComp : IComparer<WorldBossDamageInfo>
    {
        public int Compare(WorldBossDamageInfo x, WorldBossDamageInfo y)
        {
            return y.damage - x.damage;
        }
    }

    public event EventDelegate.Callback OnWorldBossInfoChange;

    //eventlist for this model
    public event EventDelegate.Callback OnFightWorldBoss;
    public event EventDelegate.Callback OnWorldBossInspiring;
    public event EventDelegate.Callback OnUpdateWorldBossStatus;
    public event EventDelegate.Callback OnUpdatePlayerWorldBossStatus;
    public event EventDelegate.Callback OnInstantlyReviveAndFightBoss;
    public event EventDelegate.Callback OnGetWorldBossDamageList;
    public event EventDelegate.Callback OnGetWorldBossTimeDamageList;
    public event EventDelegate.Callback OnWorldBossRefresh;
    public event EventDelegate.Callback OnWorldBossWeeklyHeroRefresh;
    public event EventDelegate.Callback OnWorldBossDailyHeroRefresh;

    /// <summary>
    /// Called once per second through the registration in Init; the check keeps the countdown from
    /// going below 0.
    /// </summary>
    private void ReviveTimer(params object[] _objs)
    {
        if (ReviveRemainSec > 0)
        {
            ReviveRemainSec--;
        }
    }

    /// <summary>
    /// Puts the boss back to its no-data defaults (refId -1, MaxValue times) and clears the
    /// per-fight and per-player counters. InspiringTime goes through its setter, so the price and
    /// bonus are recomputed for 0. The ranking lists, the reward dictionary and
    /// instantlyReviveTimes are left as they are.
    /// </summary>
    public void Reset()
    {
        worldBossInfo.SetData(null);

        currentDamage = 0;
        gotKiller = false;
        fightPrizeList.Clear();

        ReviveRemainSec = 0;
        challengeTimes = 0;
        totalDamage = 0;

        rank = string.Empty;
        InspiringTime = 0;
    }

    /// <summary>
    /// A dead boss is always closed. Otherwise beginEnd is the length of the fight window, so
    /// serverTime + beginEnd &lt; closeTime is the same test as serverTime &lt; beginTime. Example
    /// with a 20:00 to 20:30 window: at 19:50 the sum is 20:20, under 20:30, so WaitOpen; at 20:10
    /// the sum is 20:40 and 20:10 is not past close, so Open; at 20:31 it is Close. Exactly at
    /// beginTime or at closeTime the result is Open. After Reset all times are MaxValue, which
    /// gives WaitOpen.
    /// </summary>
    public WorldBossState GetWorldBossState()
    {
        WorldBossState state = WorldBossState.WbState_WaitOpen;

        if (Singleton<WorldBossMgr>.Instance.worldBossInfo.isBossDead)
        {
            state = WorldBossState.WbState_Close;
        }
        else
        {
            long serverTime = worldBossInfo.ServerTime.Ticks;
            long closeTime = worldBossInfo.closeTime.Ticks;
            long beginEnd = worldBossInfo.closeTime.Ticks - worldBossInfo.beginTime.Ticks;
            if (serverTime > closeTime)
            {
                state = WorldBossState.WbState_Close;
            }
            else if (serverTime + beginEnd < closeTime)
            {
                state = WorldBossState.WbState_WaitOpen;
            }
            else
            {
                state = WorldBossState.WbState_Open;
            }
        }
        return state;
    }

    /// <summary>
    /// Must run before server replies can reach this object. The first two numbers of each
    /// registration select the reply type, and Clear must pass the same pairs to remove them.
    /// </summary>
    public void Init()
    {
        //register to the time counter
        OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, new BroadcastCallBack(ReviveTimer));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 1, new ProtolHandler.NetMessageHandler(Receive_QueryWorldBossInfo), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 2, new ProtolHandler.NetMessageHandler(Receive_FightWorldBoss), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 3, new ProtolHandler.NetMessageHandler(Receive_WorldBossInspiring), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 4, new ProtolHandler.NetMessageHandler(Receive_UpdateWorldBossStatus), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 6, new ProtolHandler.NetMessageHandler(Receive_UpdatePlayerWorldBossStatus), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 7, new ProtolHandler.NetMessageHandler(Receive_InstantlyReviveAndFightBoss), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 8, new ProtolHandler.NetMessageHandler(Receive_WorldBossDamageList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 9, new ProtolHandler.NetMessageHandler(Receive_WorldBossTimeDamageList), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 16, new ProtolHandler.NetMessageHandler(Receive_WorldBossRefresh), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 18, new ProtolHandler.NetMessageHandler(Receive_WorldBossWeeklyHeroRefresh), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 20, new ProtolHandler.NetMessageHandler(Receive_WorldBossDailyHeroRefresh), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(7, 22,
            new ProtolHandler.NetMessageHandler(S0716_WorldBossAutoFight), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 33,
            new ProtolHandler.NetMessageHandler(S1621_WorldBossDamageRewardPanel), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 34,
            new ProtolHandler.NetMessageHandler(S1622_GetWorldBossReward), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 35,
            new ProtolHandler.NetMessageHandler(S1623_GetRewardByOneKey), true);
        // Sets the first inspiring price for the current count without going through the setter,
        // so no window message is sent here.
        RefCrystalPrice data = RefCrystalPrice.GetRefCrystalPrice(inspiringTime);
        nextInspiringCost = data.WorldBossInspiringPrice;
    }


    public void Clear()
    {
        OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, new BroadcastCallBack(ReviveTimer));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 1, new ProtolHandler.NetMessageHandler(Receive_QueryWorldBossInfo));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 2, new ProtolHandler.NetMessageHandler(Receive_FightWorldBoss));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 3, new ProtolHandler.NetMessageHandler(Receive_WorldBossInspiring));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 4, new ProtolHandler.NetMessageHandler(Receive_UpdateWorldBossStatus));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 6, new ProtolHandler.NetMessageHandler(Receive_UpdatePlayerWorldBossStatus));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 7, new ProtolHandler.NetMessageHandler(Receive_InstantlyReviveAndFightBoss));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 8, new ProtolHandler.NetMessageHandler(Receive_WorldBossDamageList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 9, new ProtolHandler.NetMessageHandler(Receive_WorldBossTimeDamageList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 16, new ProtolHandler.NetMessageHandler(Receive_WorldBossRefresh));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 18, new ProtolHandler.NetMessageHandler(Receive_WorldBossWeeklyHeroRefresh));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 20, new ProtolHandler.NetMessageHandler(Receive_WorldBossDailyHeroRefresh));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(7, 22,
            new ProtolHandler.NetMessageHandler(S0716_WorldBossAutoFight));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 33,
            new ProtolHandler.NetMessageHandler(S1621_WorldBossDamageRewardPanel));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 34,
            new ProtolHandler.NetMessageHandler(S1622_GetWorldBossReward));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 35,
            new ProtolHandler.NetMessageHandler(S1623_GetRewardByOneKey));
    }

    /// <summary>
    /// Counts from the dictionary as it stands now, so it includes the FETCHED changes made by
    /// S1622 and S1623, unlike the snapshot count that S1621 passes on.
    /// </summary>
    public int GetDamageRewardCanFetchCount()
    {
        int count = 0;
        foreach (WBDamageRewardInfo rewardInfo in damageRewardInfoList.Values)
        {
            if (rewardInfo.status == FetchStatus.CAN_FETCH)
                count++;
        }
        return count;
    }

    public void Send_QueryWorldBossInfo()
    {
        Session.session.Send(make_C0701_QueryWorldBossInfo.Make());
    }

    /// <summary>
    /// challengeTimes is raised before the reply comes back; a failed fight does not lower it
    /// again.
    /// </summary>
    public void Send_FightWorldBoss()
    {
        challengeTimes++;
        Session.session.Send(make_C0702_FightWorldBoss.Make());
    }

    public void Send_InstantlyReviveAndFightBoss(bool _payCrystal, bool _mass, bool _checkVip)
    {
        challengeTimes++;
        Session.session.Send(make_C0707_InstantlyReviveAndFightBoss.Make(_payCrystal, _mass, _checkVip));
    }

    public void Send_WorldBossDamageList()
    {
        Session.session.Send(make_C0708_WorldBossDamageList.Make());
    }

    public void Send_WorldBossInspiring()
    {
        Session.session.Send(make_C0703_WorldBossInspiring.Make());
    }

    public void Send_C0716_WorldBossAutoFight(bool _enable)
    {
        Session.session.Send(make_C0716_WorldBossAutoFight.Make(_enable));
    }

    public void Send_C0709_WorldBossTimeDamageList()
    {
        Session.session.Send(make_C0709_WorldBossTimeDamageList.Make());
    }

    public void Send_C1621_WorldBossDamageRewardPanel()
    {
        Session.session.Send(make_C1621_WorldBossDamageRewardPanel.Make());
    }

    public void Send_C1622_GetWorldBossReward(int damage)
    {
        Session.session.Send(make_C1622_GetWorldBossReward.Make(damage));
    }

    public void Send_C1623_GetRewardByOneKey()
    {
        Session.session.Send(make_C1623_GetRewardByOneKey.Make());
    }

    /// <summary>
    /// A null bossInfo in the reply makes SetData fall back to its defaults.
    /// </summary>
    protected void Receive_QueryWorldBossInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_QueryWorldBossInfo.data data = _msg.GetPacketData<S_QueryWorldBossInfo.data>();

        worldBossInfo.SetData(data.bossInfo);

        if (OnWorldBossInfoChange != null)
        {
            OnWorldBossInfoChange();
        }
    }

    /// <summary>
    /// Two groups of errors show their localized text in different notice windows, and any other
    /// failure shows a generic text. ReviveRemainSec takes the packet's fightCD after the switch,
    /// for success and failure alike.
    /// </summary>
    protected void Receive_FightWorldBoss(CrystalNetClient.NetworkPacket _msg)
    {
        S_FightWorldBoss.data data = _msg.GetPacketData<S_FightWorldBoss.data>();
        switch (data.res)
        {
            case GeneralErrorResult.kNotActive:
            case GeneralErrorResult.kLowLevel:
                GameMessage.ShowSystemNotice(GameMessage.GetLang(data.res.ToString()), MessageWindowType.ChatDetailMessage);
                break;
            case GeneralErrorResult.kNoHp:
            case GeneralErrorResult.kNoPower:
            case GeneralErrorResult.kNoChallengeTimes:
            case GeneralErrorResult.kNoResetCount:
                GameMessage.ShowSystemNotice(GameMessage.GetLang(data.res.ToString()), MessageWindowType.BattleResultTips);
                break;
            case GeneralErrorResult.kAlterationSucc:
                // With auto-fight off, the combat window is opened once and the scene is asked to
                // create the boss from its table id and its current hp as a float. This needs
                // worldBossData to be loaded for the current refId.
                if (!PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight)
                {
                    // recordWindowskey stops the window from being opened again while it is set.
                    if (recordWindowskey == string.Empty)
                    {
                        WinMsg.SendMsg(WinMsgType.OpenWindow, new object[1] { "CombatWindow" });
                        recordWindowskey = "CombatWindow";
                    }
                    Send.SendMsg(SendType.CreatWorldBoss, new object[2] { worldBossInfo.worldBossData.ID, (float)worldBossInfo.bossHp });
                }
                currentDamage = data.damage;
                gotKiller = data.gotKiller;
                fightPrizeList.Clear();
                for (int i = 0; i < data.prizeList.Count; ++i)
                {
                    FightPrize tmpFightPrize = new FightPrize(data.prizeList[i]);
                    fightPrizeList.Add(tmpFightPrize);
                }

                if (OnFightWorldBoss != null)
                {
                    OnFightWorldBoss();
                }

                break;
            default:
                GameMessage.ShowSystemNotice(GameMessage.GetLang("AttendFightFail"), MessageWindowType.ChatDetailMessage);
                break;
        }

        ReviveRemainSec = data.fightCD;
    }

    protected void Receive_UpdateWorldBossStatus(CrystalNetClient.NetworkPacket _msg)
    {
        S_UpdateWorldBossStatus.data data = _msg.GetPacketData<S_UpdateWorldBossStatus.data>();

        // Updates for a different boss, or updates that arrive before any boss is loaded (refId
        // -1), are dropped without raising the event.
        if (worldBossInfo != null &&
            worldBossInfo.refId != -1 &&
            worldBossInfo.refId == data.refId)
        {
            worldBossInfo.bossHp = data.currentHp;
            worldBossInfo.isBossDead = data.isBossDead;

            if (OnUpdateWorldBossStatus != null)
            {
                OnUpdateWorldBossStatus();
            }
        }
    }

    /// <summary>
    /// InspiringTime goes through its setter, so the bonus and next price follow the server count.
    /// </summary>
    protected void Receive_UpdatePlayerWorldBossStatus(CrystalNetClient.NetworkPacket _msg)
    {
        S_UpdatePlayerWorldBossStatus.data data = _msg.GetPacketData<S_UpdatePlayerWorldBossStatus.data>();

        ReviveRemainSec = data.reviveRemainSec;
        challengeTimes = data.challengeTimes;
        totalDamage = data.totalDamage;
        InspiringTime = data.inspiringTimes;
        // This second assignment overwrites the reviveRemainSec value set above, so getFightCD is
        // the countdown that stays.
        ReviveRemainSec = data.getFightCD;
        instantlyReviveTimes = data.instantlyReviveTimes;
        currentDamage = data.onceDamage;

        if (OnUpdatePlayerWorldBossStatus != null)
        {
            OnUpdatePlayerWorldBossStatus();
        }
    }

    /// <summary>
    /// Same result handling as Receive_FightWorldBoss, but with its own generic failure text and
    /// with the countdown taken from getFightCD.
    /// </summary>
    protected void Receive_InstantlyReviveAndFightBoss(CrystalNetClient.NetworkPacket _msg)
    {
        S_InstantlyReviveAndFightBoss.data data = _msg.GetPacketData<S_InstantlyReviveAndFightBoss.data>();
        switch (data.res)
        {
            case GeneralErrorResult.kNotActive:
            case GeneralErrorResult.kLowLevel:
                GameMessage.ShowSystemNotice(GameMessage.GetLang(data.res.ToString()), MessageWindowType.ChatDetailMessage);
                break;
            case GeneralErrorResult.kNoHp:
            case GeneralErrorResult.kNoPower:
            case GeneralErrorResult.kNoChallengeTimes:
            case GeneralErrorResult.kNoResetCount:
                GameMessage.ShowSystemNotice(GameMessage.GetLang(data.res.ToString()), MessageWindowType.BattleResultTips);
                break;
            case GeneralErrorResult.kAlterationSucc:
                if (!PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight)
                {
                    if (recordWindowskey == string.Empty)
                    {
                        WinMsg.SendMsg(WinMsgType.OpenWindow, new object[1] { "CombatWindow" });
                        recordWindowskey = "CombatWindow";
                    }
                    Send.SendMsg(SendType.CreatWorldBoss, new object[2] { worldBossInfo.worldBossData.ID, (float)worldBossInfo.bossHp });
                }
                currentDamage = data.damage;
                gotKiller = data.gotKiller;

                // With auto-fight on, the combat scene is only set up when this fight landed the
                // killing blow.
                if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight && gotKiller)
                {
                    if (recordWindowskey == string.Empty)
                    {
                        WinMsg.SendMsg(WinMsgType.OpenWindow, new object[1] { "CombatWindow" });
                        recordWindowskey = "CombatWindow";
                    }
                    Send.SendMsg(SendType.CreatWorldBoss, new object[2] { worldBossInfo.worldBossData.ID, worldBossInfo.bossHp });
                }
                // As in Receive_FightWorldBoss, the prize list is cleared first so it holds only
                // the prizes of this fight.
                fightPrizeList.Clear();
                for (int i = 0; i < data.prizeList.Count; ++i)
                {
                    FightPrize tmpFightPrize = new FightPrize(data.prizeList[i]);
                    fightPrizeList.Add(tmpFightPrize);
                }

                if (OnInstantlyReviveAndFightBoss != null)
                {
                    OnInstantlyReviveAndFightBoss();
                }
                break;
            default:
                GameMessage.ShowSystemNotice(GameMessage.GetLang("ReviveAttendFightFail"), MessageWindowType.ChatDetailMessage);
                break;
        }

        ReviveRemainSec = data.getFightCD;
    }

    /// <summary>
    /// Rebuilds the ranking from the packet, sorts it by damage, then finds the first row whose
    /// name equals the player's name; e.g. a match at index 2 gives rank "3". With no match, rank
    /// takes the localized out-of-rank text.
    /// </summary>
    protected void Receive_WorldBossDamageList(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossDamageList.data data = _msg.GetPacketData<S_WorldBossDamageList.data>();
        worldBossDamageList.Clear();
        for (int iIndex = 0; iIndex < data.list.Count; ++iIndex)
        {
            WorldBossDamageInfo tmpDamageInfo = new WorldBossDamageInfo(data.list[iIndex]);
            worldBossDamageList.Add(tmpDamageInfo);
        }
        worldBossDamageList.Sort(new WorldBossDamageInfoComp());

        Singleton<WorldBossMgr>.Instance.rank = string.Empty;
        for (int i = 0; i < Singleton<WorldBossMgr>.Instance.worldBossDamageList.Count; ++i)
        {
            if (Singleton<WorldBossMgr>.Instance.worldBossDamageList[i].playerName
                .Equals(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name))
            {
                Singleton<WorldBossMgr>.Instance.rank = (i + 1).ToString();
                break;
            }
        }
        if (Singleton<WorldBossMgr>.Instance.rank == string.Empty)
            Singleton<WorldBossMgr>.Instance.rank = GameMessage.GetLang("WorldBossFightOutOfRank");

        if (OnGetWorldBossDamageList != null)
        {
            OnGetWorldBossDamageList();
        }
    }

    protected void Receive_WorldBossTimeDamageList(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossTimeDamageList.data data = _msg.GetPacketData<S_WorldBossTimeDamageList.data>();
        worldBossTimeDamageList.Clear();
        for (int iIndex = 0; iIndex < data.list.Count; ++iIndex)
        {
            WorldBossDamageInfo tmpDamageInfo = new WorldBossDamageInfo(data.list[iIndex]);
            worldBossTimeDamageList.Add(tmpDamageInfo);
        }

        if (OnGetWorldBossTimeDamageList != null)
        {
            OnGetWorldBossTimeDamageList();
        }
    }

    /// <summary>
    /// Reset must run before SetData; in the other order, Reset's SetData(null) would wipe the new
    /// boss data.
    /// </summary>
    protected void Receive_WorldBossRefresh(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossRefresh.data data = _msg.GetPacketData<S_WorldBossRefresh.data>();

        Reset();
        worldBossInfo.SetData(data.bossInfo);

        if (OnWorldBossRefresh != null)
        {
            OnWorldBossRefresh();
        }
    }

    /// <summary>
    /// Only the hero id changes; weeklyHeroDamageMultiple keeps its value.
    /// </summary>
    protected void Receive_WorldBossWeeklyHeroRefresh(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossWeeklyHeroRefresh.data data = _msg.GetPacketData<S_WorldBossWeeklyHeroRefresh.data>();

        worldBossInfo.weeklyHeroRefId = data.cardId;

        if (OnWorldBossWeeklyHeroRefresh != null)
        {
            OnWorldBossWeeklyHeroRefresh();
        }
    }

    /// <summary>
    /// Maps the i-th card id to the field dailyHeroRefId_(i+1) by reflection, e.g. three ids fill
    /// _1 to _3. A fourth id finds no such field and is skipped, and with fewer ids the remaining
    /// fields keep their values. The damage multiples are not touched.
    /// </summary>
    protected void Receive_WorldBossDailyHeroRefresh(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossDailyHeroRefresh.data data = _msg.GetPacketData<S_WorldBossDailyHeroRefresh.data>();

        for (int i = 0; i < data.cardIds.Count; i++)
        {
            string fieldName = "dailyHeroRefId_" + (i + 1);
            FieldInfo field = worldBossInfo.GetType().GetField(fieldName);
            if (field != null)
            {
                field.SetValue(worldBossInfo, data.cardIds[i]);
            }
        }

        if (OnWorldBossDailyHeroRefresh != null)
        {
            OnWorldBossDailyHeroRefresh();
        }
    }

    /// <summary>
    /// Only success changes state, through the InspiringTime setter, before the event is raised.
    /// Each failure shows a message key, with NoPlayer sharing the generic failure key. Results not
    /// listed here do nothing.
    /// </summary>
    protected void Receive_WorldBossInspiring(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossInspiring.data data = _msg.GetPacketData<S_WorldBossInspiring.data>();

        switch (data.res)
        {
            case WorldBossInspiringResult.WbInspiring_Success: {
                    InspiringTime = data.inspiringTimes;
                    if (OnWorldBossInspiring != null)
                    {
                        OnWorldBossInspiring();
                    }
                    break;
                }
            case WorldBossInspiringResult.WbInspiring_Failed: {
                    GameMessage.ShowMessage("WBI_Failed");
                    break;
                }
            case WorldBossInspiringResult.WbInspiring_FightNotStart: {
                    GameMessage.ShowMessage("WBI_Fight_Not_Start");
                    break;
                }
            case WorldBossInspiringResult.WbInspiring_NoAlive: {
                    GameMessage.ShowMessage("WBI_No_Alive");
                    break;
                }
            case WorldBossInspiringResult.WbInspiring_NoPlayer: {
                    GameMessage.ShowMessage("WBI_Failed");
                    break;
                }
            case WorldBossInspiringResult.WbInspiring_NoCrystal: {
                    GameMessage.ShowMessage("WBI_Not_Enough_Crystal");
                    break;
                }
            case WorldBossInspiringResult.WbInspiring_NotLogin: {
                    GameMessage.ShowMessage("WBI_Not_Login");
                    break;
                }
        }
    }

    /// <summary>
    /// Only a successful reply changes the player's auto-fight flag; failures produce no message
    /// here.
    /// </summary>
    private void S0716_WorldBossAutoFight(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossAutoFight.data data = _msg.GetPacketData<S_WorldBossAutoFight.data>();
        if (data.result == GeneralErrorResult.kAlterationSucc)
        {
            PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight = data.enable;
        }
    }

    /// <summary>
    /// Stores the total damage and adds or replaces one entry for each threshold in the packet;
    /// entries absent from the packet stay. The number of CAN_FETCH entries in this packet becomes
    /// the red tag count on the challenge window.
    /// </summary>
    private void S1621_WorldBossDamageRewardPanel(CrystalNetClient.NetworkPacket _msg)
    {
        S_WorldBossDamageRewardPanel.data data = _msg.GetPacketData<S_WorldBossDamageRewardPanel.data>();
        int rewardCanFetchCount = 0;
        amountDamage = data.damage;
        for (int i = 0; i < data.status.Count; ++i)
        {
            WBDamageRewardInfo tmpInfo = new WBDamageRewardInfo();
            tmpInfo.SetData(data.status[i]);
            damageRewardInfoList[tmpInfo.damage] = tmpInfo;
            if (tmpInfo.status == FetchStatus.CAN_FETCH)
                rewardCanFetchCount++;
        }
        PluginSingleton<ChallengeMgr>.Instance.SetRedTag(ChallengeWindow.ChallengeType.WorldBoss, rewardCanFetchCount);
    }

    /// <summary>
    /// On success the matching threshold is marked FETCHED, and a damage value not in the
    /// dictionary is ignored. Failures show the result enum name as a message key.
    /// </summary>
    private void S1622_GetWorldBossReward(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetWorldBossReward.data data = _msg.GetPacketData<S_GetWorldBossReward.data>();
        switch (data.result)
        {
            case GeneralErrorResult.kAlterationSucc:
                {
                    WBDamageRewardInfo info = null;
                    damageRewardInfoList.TryGetValue(data.damage, out info);
                    if (info != null)
                    {
                        info.status = FetchStatus.FETCHED;
                    }
                    break;
                }
            default:
                {
                    GameMessage.ShowMessage(data.result.ToString());
                    break;
                }
        }
    }
    /// <summary>
    /// Marks each listed threshold FETCHED in the same way as S1622; unknown values are skipped.
    /// </summary>
    private void S1623_GetRewardByOneKey(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetRewardByOneKey.data data = _msg.GetPacketData<S_GetRewardByOneKey.data>();

        switch (data.result)
        {
            case GeneralErrorResult.kAlterationSucc:
                {
                    for (int i = 0; i < data.damages.Count; i++)
                    {
                        WBDamageRewardInfo info = null;
                        damageRewardInfoList.TryGetValue(data.damages[i], out info);
                        if (info != null)
                        {
                            info.status = FetchStatus.FETCHED;
                        }
                    }
                    break;
                }
            default:
                {
                    GameMessage.ShowMessage(data.result.ToString());
                    break;
                }
        }
    }

    /// <summary>
    /// The price row is picked by instantlyReviveTimes. _mass selects the mass revive price instead
    /// of the single one, and having exactly the price counts as enough.
    /// </summary>
    public bool IsEnoughCrystal(bool _mass)
    {
        RefCrystalPrice data = RefCrystalPrice.GetRefCrystalPrice(instantlyReviveTimes);
        if (_mass)
        {
            return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= data.WorldBossInstantlyMassRevivePrice;
        }
        else
        {
            return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= data.WorldBossInstantlyRevivePrice;
        }
    }

    /// <summary>
    /// Returns false only when the countdown is still running and either no paid revive was asked
    /// for or the crystal is short; nothing is sent in that case. Otherwise it sends a paid
    /// revive-and-fight, or a normal fight when the countdown is at 0, and returns true.
    /// </summary>
    public bool Fight(bool _autoEnter, bool _payCrystal, bool _mass, bool _checkVip = true)
    {
        bool allright = true;
        if (ReviveRemainSec > 0)
        {
            if (_payCrystal
                && IsEnoughCrystal(_mass))
            {
                Singleton<WorldBossMgr>.Instance.Send_InstantlyReviveAndFightBoss(true, _mass, _checkVip);
            }
            else
            {
                allright = false;
            }
        }
        else
        {
            Singleton<WorldBossMgr>.Instance.Send_FightWorldBoss();
        }
        return allright;
    }
    /// <summary>
    /// Empty until a fight reply opens the combat window, then holds "CombatWindow".
    /// </summary>
    public string recordWindowskey = string.Empty;
}

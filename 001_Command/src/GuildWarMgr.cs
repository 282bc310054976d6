using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The guild war: its state for the player's guild, filled by the war info reply and its updates
/// (main id 10, subs 16 and 17), the strongholds, the defending teams of the guild's strongholds,
/// the raid being prepared and fought, the rank lists and the logs. Windows that register the same
/// ids run after these handlers and read the caches.
/// </summary>
public class GuildWarMgr : PluginSingleton<GuildWarMgr>
{
    public GuildWarInfo guildWarInfo = new GuildWarInfo();
    /// <summary>Runs (one-shot delegates once) each time the war info arrives.</summary>
    public List<EventDelegate> GuildWarInfoCall = new List<EventDelegate>();
    /// <summary>Runs (one-shot delegates once) each time the stronghold list arrives.</summary>
    public List<EventDelegate> StrongHoldListCall = new List<EventDelegate>();
    /// <summary>Runs (one-shot delegates once) each time the match info of the finals arrives.</summary>
    public List<EventDelegate> GetMatchInfoCall = new List<EventDelegate>();

    public List<StrongHoldInfo> strongHoldList = new List<StrongHoldInfo>();
    /// <summary>The guilds signed up for the stronghold last asked about.</summary>
    public List<GuildWarRankInfo> signupGuildList = new List<GuildWarRankInfo>();
    /// <summary>The guilds that raided the stronghold being prepared, by damage or score.</summary>
    public List<GuildWarRankInfo> plunderGuildList = new List<GuildWarRankInfo>();
    public List<GuildWarRankInfo> guildRankList = new List<GuildWarRankInfo>();
    public List<ArenaOpponentInfo> singleRankList = new List<ArenaOpponentInfo>();
    /// <summary>The top guilds of the week (the guild hall shows the first three).</summary>
    public List<GuildWarRankInfo> weekRank = new List<GuildWarRankInfo>();
    public int myGuildRank;
    public int mySingleRank;
    public List<GuildLogInfo> guildWarLogList = new List<GuildLogInfo>();
    /// <summary>The fight records of the stronghold last asked about.</summary>
    public List<ArenaRecordInfo> fightRecord = new List<ArenaRecordInfo>();

    /// <summary>The defender of the stronghold being raided and its team (cards with the health they have left).</summary>
    public ArenaOpponentInfo defender = new ArenaOpponentInfo();
    public CardTeamData defenderTeam = new CardTeamData();
    /// <summary>Per raid: the fights fought, the prizes and activity won, the damage of each fight.</summary>
    public int fightCount;
    public List<core.PrizeItem.data> prize = new List<core.PrizeItem.data>();
    public int activity;
    public List<DamageRecordInfo> damageRecordList = new List<DamageRecordInfo>();
    /// <summary>The health the raiding cards have left, by card sid.</summary>
    public Dictionary<long, core.TDMineInfo.tdCardInfo> teamHpList = new Dictionary<long, core.TDMineInfo.tdCardInfo>();
    /// <summary>The defending team being looked at or changed (team type NpcGuildTD / GuildWar).</summary>
    public CardTeamData viewTeamData = new CardTeamData();

    /// <summary>The defence of the guild's strongholds, by stronghold id.</summary>
    Dictionary<int, GuildPointInfo> pointInfos = new Dictionary<int, GuildPointInfo>();

    public void Init()
    {
        ProtolHandler handler = PluginSingleton<ProtolHandler>.Instance;
        handler.RegisterHandler(10, 16, S0a10_QueryGuildWarInfo, true);
        handler.RegisterHandler(10, 17, S0a11_GuildWarUpdate, true);
        handler.RegisterHandler(10, 18, S0a12_QueryAllStrongHoldList, true);
        handler.RegisterHandler(10, 35, S0a23_UpdateStrongHoldInfo, true);
        handler.RegisterHandler(10, 36, S0a24_QueryPointTeam, true);
        handler.RegisterHandler(10, 37, S0a24_QueryPointTeam, true);
        handler.RegisterHandler(10, 48, S0a30_EnterPlunderPrepare, true);
        handler.RegisterHandler(10, 51, S0a33_GuildRankList, true);
        handler.RegisterHandler(10, 52, S0a34_SingleRankList, true);
        handler.RegisterHandler(10, 53, S0a35_GuildWarLogs, true);
        handler.RegisterHandler(10, 54, S0a36_SignupInfo, true);
        handler.RegisterHandler(10, 56, S0a38_QueryFightRecord, true);
        handler.RegisterHandler(10, 65, S0a41_WeekRankList, true);
        handler.RegisterHandler(10, 80, S0a50_FinalMatchInfo, false);
    }

    public void Clear()
    {
        ProtolHandler handler = PluginSingleton<ProtolHandler>.Instance;
        handler.UnregisterHandler(10, 16, S0a10_QueryGuildWarInfo);
        handler.UnregisterHandler(10, 17, S0a11_GuildWarUpdate);
        handler.UnregisterHandler(10, 18, S0a12_QueryAllStrongHoldList);
        handler.UnregisterHandler(10, 35, S0a23_UpdateStrongHoldInfo);
        handler.UnregisterHandler(10, 36, S0a24_QueryPointTeam);
        handler.UnregisterHandler(10, 37, S0a24_QueryPointTeam);
        handler.UnregisterHandler(10, 48, S0a30_EnterPlunderPrepare);
        handler.UnregisterHandler(10, 51, S0a33_GuildRankList);
        handler.UnregisterHandler(10, 52, S0a34_SingleRankList);
        handler.UnregisterHandler(10, 53, S0a35_GuildWarLogs);
        handler.UnregisterHandler(10, 54, S0a36_SignupInfo);
        handler.UnregisterHandler(10, 56, S0a38_QueryFightRecord);
        handler.UnregisterHandler(10, 65, S0a41_WeekRankList);
        handler.UnregisterHandler(10, 80, S0a50_FinalMatchInfo);
        guildWarInfo = new GuildWarInfo();
        GuildWarInfoCall.Clear();
        StrongHoldListCall.Clear();
        GetMatchInfoCall.Clear();
        strongHoldList.Clear();
        signupGuildList.Clear();
        plunderGuildList.Clear();
        guildRankList.Clear();
        singleRankList.Clear();
        weekRank.Clear();
        myGuildRank = mySingleRank = 0;
        guildWarLogList.Clear();
        fightRecord.Clear();
        defender = new ArenaOpponentInfo();
        defenderTeam = new CardTeamData();
        fightCount = activity = 0;
        prize.Clear();
        damageRecordList.Clear();
        teamHpList.Clear();
        viewTeamData = new CardTeamData();
        pointInfos.Clear();
    }

    /// <summary>
    /// The war is in its sign-up stage and the guild still has stronghold sign-ups left.
    /// </summary>
    public bool CanSignup()
    {
        return guildWarInfo.state == GuildWarState.signup
            && guildWarInfo.signupCount < PluginSingleton<GeneralDefine>.Instance.GuildSignupLimitCount;
    }

    #region query

    public StrongHoldInfo GetStrongHoldInfo(int _id)
    {
        for (int i = 0; i < strongHoldList.Count; i++)
        {
            if (strongHoldList[i].id == _id)
            {
                return strongHoldList[i];
            }
        }
        return null;
    }

    /// <summary>The defence of the stronghold (empty until its teams are asked for).</summary>
    public GuildPointInfo GetGuildPointInfo(int _id)
    {
        GuildPointInfo info;
        if (!pointInfos.TryGetValue(_id, out info))
        {
            info = new GuildPointInfo();
            info.id = _id;
            StrongHoldInfo hold = GetStrongHoldInfo(_id);
            info.strongHoldQuality = hold != null ? hold.strongHoldQuality : null;
            pointInfos[_id] = info;
        }
        return info;
    }

    /// <summary>How many strongholds of each quality the player's guild holds.</summary>
    public Dictionary<StrongHoldQuality, int> GetQualityCounts()
    {
        Dictionary<StrongHoldQuality, int> counts = new Dictionary<StrongHoldQuality, int>();
        for (int i = 0; i < strongHoldList.Count; i++)
        {
            StrongHoldInfo hold = strongHoldList[i];
            if (!hold.selfPoint || hold.strongHoldQuality == null)
            {
                continue;
            }
            int count;
            counts.TryGetValue(hold.strongHoldQuality.Quality, out count);
            counts[hold.strongHoldQuality.Quality] = count + 1;
        }
        return counts;
    }

    /// <summary>The card defends one of the guild's strongholds.</summary>
    public bool IsExistCardInGuildWar(long _sid)
    {
        if (_sid == 0)
        {
            return false;
        }
        long self = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
        foreach (GuildPointInfo info in pointInfos.Values)
        {
            for (int i = 0; i < info.defenderList.Count; i++)
            {
                if (info.defenderList[i].cid == self && info.defenderList[i].teamData.IsExistTeamBySid(_sid))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>The member has a team signed up to defend one of the guild's strongholds.</summary>
    public bool IsSignupPointDefend(long _cid)
    {
        foreach (GuildPointInfo info in pointInfos.Values)
        {
            for (int i = 0; i < info.defenderList.Count; i++)
            {
                if (info.defenderList[i].cid == _cid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The team a war reply sends: the battle and reserve slots filled from its cards. With
    /// _hpList the cards carry the health they have left (a card not listed is at full health).
    /// </summary>
    public static CardTeamData ToTeamData(S_GuildWar_BeginPlunderFight.plunderTeam _team, Dictionary<long, core.TDMineInfo.tdCardInfo> _hpList)
    {
        CardTeamData team = new CardTeamData();
        if (_team == null)
        {
            return team;
        }
        Dictionary<long, core.CardInfo.data> cards = new Dictionary<long, core.CardInfo.data>();
        for (int i = 0; i < _team.cardList.Count; i++)
        {
            cards[_team.cardList[i].sId] = _team.cardList[i];
        }
        FillSlots(team.recordBattle, _team.battleList, cards, _hpList);
        FillSlots(team.recordReserve, _team.reserveList, cards, _hpList);
        team.MarkSaved();
        return team;
    }

    static void FillSlots(List<CardInfo> _slots, List<long> _sids, Dictionary<long, core.CardInfo.data> _cards, Dictionary<long, core.TDMineInfo.tdCardInfo> _hpList)
    {
        for (int i = 0; i < _sids.Count && i < _slots.Count; i++)
        {
            core.CardInfo.data data;
            if (!_cards.TryGetValue(_sids[i], out data))
            {
                _slots[i] = null;
                continue;
            }
            CardInfo card;
            if (_hpList != null)
            {
                GuildWarCardInfo warCard = new GuildWarCardInfo();
                core.TDMineInfo.tdCardInfo hp;
                if (_hpList.TryGetValue(_sids[i], out hp))
                {
                    warCard.curHp = hp.curHp;
                    warCard.maxHp = hp.maxHp;
                }
                card = warCard;
            }
            else
            {
                card = new CardInfo();
            }
            card.SetData(data, true);
            _slots[i] = card;
        }
    }

    static List<GuildWarRankInfo> ToRankList(List<core.GWFinalMatchInfo.guildInfo> _list)
    {
        List<GuildWarRankInfo> list = new List<GuildWarRankInfo>();
        for (int i = 0; i < _list.Count; i++)
        {
            GuildWarRankInfo info = new GuildWarRankInfo();
            info.SetData(_list[i]);
            list.Add(info);
        }
        list.Sort(Guild.Sort);
        return list;
    }

    #endregion

    #region send

    public void Send_QueryGuildWarInfo()
    {
        Session.session.Send(make_C0a10_GuildWar_QueryGuildWarInfo.Make());
    }

    public void Send_QueryAllStrongHoldList()
    {
        Session.session.Send(make_C0a12_GuildWar_QueryAllStrongHoldList.Make());
    }

    public void Send_QueryPointTeam(int _id)
    {
        Session.session.Send(make_C0a24_GuildWar_QueryPointTeam.Make(_id));
    }

    public void Send_KickOutPointTeam(int _id, long _cid)
    {
        Session.session.Send(make_C0a26_GuildWar_KickOutPointTeam.Make(_id, _cid));
    }

    /// <summary>Sets the defence order of the stronghold: the members in the order of its places.</summary>
    public void Send_SortPointTeam(int _id, List<long> _cidList)
    {
        Session.session.Send(make_C0a27_GuildWar_SortPointTeam.Make(_id, _cidList));
    }

    public void Send_EnterPlunderPrepare(int _id)
    {
        Session.session.Send(make_C0a30_GuildWar_EnterPlunderPrepare.Make(_id));
    }

    public void Send_ExitPlunderPrepare(int _id)
    {
        Session.session.Send(make_C0a31_GuildWar_ExitPlunderPrepare.Make(_id));
    }

    public void Send_GuildWarRankList()
    {
        Session.session.Send(make_C0a33_GuildWar_GuildRankList.Make());
    }

    public void Send_GuildWarSingleRankList()
    {
        Session.session.Send(make_C0a34_GuildWar_SingleRankList.Make());
    }

    public void Send_GuildWarLog()
    {
        Session.session.Send(make_C0a35_GuildWar_GuildWarLogs.Make());
    }

    public void Send_GuildPointSignupInfo(int _id)
    {
        Session.session.Send(make_C0a36_GuildWar_SignupInfo.Make(_id));
    }

    public void Send_SignupGuildPoint(int _id)
    {
        Session.session.Send(make_C0a37_GuildWar_Signup.Make(_id));
    }

    public void Send_QueryFightRecord(int _id)
    {
        Session.session.Send(make_C0a38_GuildWar_QueryFightRecord.Make(_id));
    }

    public void Send_QueryRecordDetail(long _fightId)
    {
        Session.session.Send(make_C0a3f_GuildWar_QueryRecordDetail.Make(_fightId));
    }

    #endregion

    #region receive

    void S0a10_QueryGuildWarInfo(NetworkPacket _msg)
    {
        S_GuildWar_QueryGuildWarInfo.data data = _msg.GetPacketData<S_GuildWar_QueryGuildWarInfo.data>();
        guildWarInfo.SetData(data);
        EventDelegate.Execute(GuildWarInfoCall);
        // The strongholds of the new stage.
        if (guildWarInfo.state != GuildWarState.Close)
        {
            Send_QueryAllStrongHoldList();
        }
    }

    /// <summary>The server pushes the same record when the stage changes.</summary>
    void S0a11_GuildWarUpdate(NetworkPacket _msg)
    {
        S_GuildWar_QueryGuildWarInfo.data data = _msg.GetPacketData<S_GuildWar_QueryGuildWarInfo.data>();
        guildWarInfo.SetData(data);
    }

    void S0a12_QueryAllStrongHoldList(NetworkPacket _msg)
    {
        S_GuildWar_QueryAllStrongHoldList.data data = _msg.GetPacketData<S_GuildWar_QueryAllStrongHoldList.data>();
        strongHoldList.Clear();
        for (int i = 0; i < data.strongHoldList.Count; i++)
        {
            StrongHoldInfo info = new StrongHoldInfo();
            info.SetData(data.strongHoldList[i]);
            strongHoldList.Add(info);
        }
        EventDelegate.Execute(StrongHoldListCall);
    }

    /// <summary>A stronghold changes in place (or is added), so windows holding it see the new values.</summary>
    void S0a23_UpdateStrongHoldInfo(NetworkPacket _msg)
    {
        S_GuildWar_UpdateStrongHoldInfo.data data = _msg.GetPacketData<S_GuildWar_UpdateStrongHoldInfo.data>();
        if (data.holdInfo == null)
        {
            return;
        }
        StrongHoldInfo info = GetStrongHoldInfo(data.holdInfo.id);
        if (info == null)
        {
            info = new StrongHoldInfo();
            strongHoldList.Add(info);
        }
        info.SetData(data.holdInfo);
    }

    void S0a24_QueryPointTeam(NetworkPacket _msg)
    {
        S_GuildWar_QueryPointTeam.data data = _msg.GetPacketData<S_GuildWar_QueryPointTeam.data>();
        if (data.ret != core.ProtoEnum.GeneralErrorResult.GMR_SUCCESS)
        {
            return;
        }
        GetGuildPointInfo(data.id).SetData(data);
    }

    /// <summary>The defender of the stronghold to raid, its team with the health left, and the raiders so far.</summary>
    void S0a30_EnterPlunderPrepare(NetworkPacket _msg)
    {
        S_GuildWar_EnterPlunderPrepare.data data = _msg.GetPacketData<S_GuildWar_EnterPlunderPrepare.data>();
        if (data.ret != core.ProtoEnum.GeneralErrorResult.R_SUCCESSED)
        {
            return;
        }
        defender = new ArenaOpponentInfo();
        if (data.defender != null && data.defender.playerInfo != null)
        {
            defender.SetData(data.defender.playerInfo);
        }
        Dictionary<long, core.TDMineInfo.tdCardInfo> hpList = new Dictionary<long, core.TDMineInfo.tdCardInfo>();
        for (int i = 0; i < data.cardHpList.Count; i++)
        {
            hpList[data.cardHpList[i].sid] = data.cardHpList[i];
        }
        defenderTeam = ToTeamData(data.defender, hpList);
        defenderTeam.type = TeamType.GuildWar;
        plunderGuildList = ToRankList(data.guildList);
    }

    void S0a33_GuildRankList(NetworkPacket _msg)
    {
        S_GuildWar_GuildRankList.data data = _msg.GetPacketData<S_GuildWar_GuildRankList.data>();
        guildRankList = ToRankList(data.guildList);
        myGuildRank = data.myRank;
    }

    void S0a34_SingleRankList(NetworkPacket _msg)
    {
        S_GuildWar_SingleRankList.data data = _msg.GetPacketData<S_GuildWar_SingleRankList.data>();
        singleRankList.Clear();
        for (int i = 0; i < data.playerList.Count; i++)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(data.playerList[i]);
            singleRankList.Add(info);
        }
        singleRankList.Sort(ArenaOpponentInfo.Sort);
        mySingleRank = data.myRank;
    }

    void S0a35_GuildWarLogs(NetworkPacket _msg)
    {
        S_GuildWar_GuildWarLogs.data data = _msg.GetPacketData<S_GuildWar_GuildWarLogs.data>();
        guildWarLogList.Clear();
        for (int i = 0; i < data.logList.Count; i++)
        {
            GuildLogInfo log = new GuildLogInfo();
            log.SetData(data.logList[i]);
            guildWarLogList.Add(log);
        }
    }

    void S0a36_SignupInfo(NetworkPacket _msg)
    {
        S_GuildWar_SignupInfo.data data = _msg.GetPacketData<S_GuildWar_SignupInfo.data>();
        if (data.ret == core.ProtoEnum.GeneralErrorResult.GMR_SUCCESS)
        {
            signupGuildList = ToRankList(data.guildList);
        }
    }

    void S0a38_QueryFightRecord(NetworkPacket _msg)
    {
        S_GuildWar_QueryFightRecord.data data = _msg.GetPacketData<S_GuildWar_QueryFightRecord.data>();
        if (data.ret != core.ProtoEnum.GeneralErrorResult.GMR_SUCCESS)
        {
            return;
        }
        fightRecord.Clear();
        for (int i = 0; i < data.recordList.Count; i++)
        {
            ArenaRecordInfo record = new ArenaRecordInfo();
            record.SetData(data.recordList[i]);
            fightRecord.Add(record);
        }
        fightRecord.Sort(ArenaRecordInfo.CompareRecord);
    }

    void S0a41_WeekRankList(NetworkPacket _msg)
    {
        S_GuildWar_WeekRankList.data data = _msg.GetPacketData<S_GuildWar_WeekRankList.data>();
        weekRank = ToRankList(data.guildList);
    }

    /// <summary>The finals' match info came (GuildFinalMgr keeps it).</summary>
    void S0a50_FinalMatchInfo(NetworkPacket _msg)
    {
        EventDelegate.Execute(GetMatchInfoCall);
    }

    #endregion
}

using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The guild tower defence (mines): the player's mines, the mine found to open and the mine found
/// to raid, the cards garrisoned at mines, the three local teams that open a mine, the defence
/// records and the requests of the mine windows. The caches are filled by the handlers of the mine
/// replies (main id 18, PT_Major.GUILD_TD); windows that register the same ids run after these
/// handlers and read the caches.
/// </summary>
public class GuildTDMgr : PluginSingleton<GuildTDMgr>
{
    /// <summary>Runs when the mining of one of the player's mines has ended.</summary>
    public static event Action<TDMineInfo> onMineDone;

    public List<TDMineInfo> tdMineInfos = new List<TDMineInfo>();
    /// <summary>The three teams that fight to open a mine (team types GuildTD1 to GuildTD3), kept on this device.</summary>
    public CardTeamData[] teamDatas_Temp = NewTempTeams();
    public List<ArenaRecordInfo> recordList = new List<ArenaRecordInfo>();
    /// <summary>A defence record came in since the player last looked at the records.</summary>
    public bool needShowRecordFlag;
    /// <summary>The mine being opened by a fight.</summary>
    public TDMineInfo currentCollect = new TDMineInfo();
    /// <summary>The TDMine id of the mine of the last opening fight.</summary>
    public int lastRefMineId;

    /// <summary>The mine found by the last search for a mine to open (the search entry of the mine list).</summary>
    TDMineInfo openMine = NewSearchMine();
    /// <summary>The other player's mine found by the last search for a mine to raid.</summary>
    TDMineInfo atkMine = new TDMineInfo();
    /// <summary>Mines of other players the player was asked to help at.</summary>
    Dictionary<int, TDMineInfo> helpMines = new Dictionary<int, TDMineInfo>();
    /// <summary>The player's cards garrisoned at mines.</summary>
    List<long> garrisonCards = new List<long>();
    /// <summary>The TDMine ids that may be cleared at once.</summary>
    List<int> sweepMines = new List<int>();
    /// <summary>The player's mines at which a call for help was sent.</summary>
    List<int> invitedMines;
    int searchTimes;
    bool tempTeamsLoaded;

    static CardTeamData[] NewTempTeams()
    {
        CardTeamData[] teams = new CardTeamData[3];
        TeamType[] types = { TeamType.GuildTD1, TeamType.GuildTD2, TeamType.GuildTD3 };
        for (int i = 0; i < teams.Length; i++)
        {
            teams[i] = new CardTeamData();
            teams[i].type = types[i];
        }
        return teams;
    }

    static TDMineInfo NewSearchMine()
    {
        TDMineInfo mine = new TDMineInfo();
        mine.isSearch = true;
        return mine;
    }

    long playerId
    {
        get { return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id; }
    }

    public void Init()
    {
        ProtolHandler handler = PluginSingleton<ProtolHandler>.Instance;
        handler.RegisterHandler(18, 16, S1210_GuildTDInfo, true);
        handler.RegisterHandler(18, 17, S1211_GuildTD_UpdateFightTimes, true);
        handler.RegisterHandler(18, 22, S1216_GuildTD_SearchAtkMine, true);
        handler.RegisterHandler(18, 23, S1217_GuildTD_SearchOpenMine, true);
        handler.RegisterHandler(18, 24, S1218_GuildTD_AcceptMinePrize, true);
        handler.RegisterHandler(18, 25, S1219_GuildTD_Help_AskMineInfo, true);
        handler.RegisterHandler(18, 26, S121a_GuildTD_AddOrUpdateMine, true);
        handler.RegisterHandler(18, 21, S1215_GuildTD_MineGarrsion, true);
        handler.RegisterHandler(18, 29, S121d_GuildTD_GarrisonCards, true);
        handler.RegisterHandler(18, 35, S1223_QueryDefenceRecordList, true);
        handler.RegisterHandler(18, 41, S1229_GuildTD_MineInfo, true);
        // Once a second the mines whose mining time has run out are marked completed.
        TimerCallBack.StartTimer("GuildTDMineDone", 1f, true, true, CheckMineDone);
    }

    public void Clear()
    {
        ProtolHandler handler = PluginSingleton<ProtolHandler>.Instance;
        handler.UnregisterHandler(18, 16, S1210_GuildTDInfo);
        handler.UnregisterHandler(18, 17, S1211_GuildTD_UpdateFightTimes);
        handler.UnregisterHandler(18, 22, S1216_GuildTD_SearchAtkMine);
        handler.UnregisterHandler(18, 23, S1217_GuildTD_SearchOpenMine);
        handler.UnregisterHandler(18, 24, S1218_GuildTD_AcceptMinePrize);
        handler.UnregisterHandler(18, 25, S1219_GuildTD_Help_AskMineInfo);
        handler.UnregisterHandler(18, 26, S121a_GuildTD_AddOrUpdateMine);
        handler.UnregisterHandler(18, 21, S1215_GuildTD_MineGarrsion);
        handler.UnregisterHandler(18, 29, S121d_GuildTD_GarrisonCards);
        handler.UnregisterHandler(18, 35, S1223_QueryDefenceRecordList);
        handler.UnregisterHandler(18, 41, S1229_GuildTD_MineInfo);
        TimerCallBack.StopTimer("GuildTDMineDone");
        ClearPlayerCache();
    }

    /// <summary>Forgets everything of the player (logout or another role).</summary>
    public void ClearPlayerCache()
    {
        tdMineInfos.Clear();
        teamDatas_Temp = NewTempTeams();
        recordList.Clear();
        needShowRecordFlag = false;
        currentCollect = new TDMineInfo();
        lastRefMineId = 0;
        openMine = NewSearchMine();
        atkMine = new TDMineInfo();
        helpMines.Clear();
        garrisonCards.Clear();
        sweepMines.Clear();
        invitedMines = null;
        searchTimes = 0;
        tempTeamsLoaded = false;
    }

    #region query

    /// <summary>
    /// The mine a view works on: the mine found to open for the search entry and the opening fight
    /// (FindMine, TDMVT_CHALLENGE, Collect, None), the other player's mine found to raid for every
    /// raid view. Never null; a mine not found yet has id 0.
    /// </summary>
    public TDMineInfo GetChallengeMine(TDMapViewType _type)
    {
        switch (_type)
        {
            case TDMapViewType.None:
            case TDMapViewType.Collect:
            case TDMapViewType.FindMine:
            case TDMapViewType.TDMVT_CHALLENGE:
                return openMine;
            default:
                return atkMine;
        }
    }

    /// <summary>One of the player's mines, or a mine the player was asked to help at; null if neither.</summary>
    public TDMineInfo GetMineInfo(int _mineId)
    {
        for (int i = 0; i < tdMineInfos.Count; i++)
        {
            if (tdMineInfos[i].mineId == _mineId)
            {
                return tdMineInfos[i];
            }
        }
        TDMineInfo mine;
        helpMines.TryGetValue(_mineId, out mine);
        return mine;
    }

    /// <summary>The first of the player's mines with a point nobody garrisons; null if none.</summary>
    public TDMineInfo GetUnGarrisonMine()
    {
        for (int i = 0; i < tdMineInfos.Count; i++)
        {
            if (tdMineInfos[i].status == TDMineStatus.Completed)
            {
                continue;
            }
            TDDefenceTeam[] teams = tdMineInfos[i].tdDefenceTeams;
            for (int j = 0; j < teams.Length; j++)
            {
                if (teams[j].ownerCid == 0)
                {
                    return tdMineInfos[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The cards of the player garrisoned at the other points of the mine (all but _tower, 0-based).
    /// </summary>
    public List<long> GetOtherTDDefenceTeam(TDMineInfo _mine, int _tower)
    {
        List<long> cards = new List<long>();
        if (_mine == null)
        {
            return cards;
        }
        for (int i = 0; i < _mine.tdDefenceTeams.Length; i++)
        {
            if (i != _tower && _mine.tdDefenceTeams[i].ownerCid == playerId)
            {
                cards.AddRange(_mine.tdDefenceTeams[i].GetCardSids());
            }
        }
        return cards;
    }

    /// <summary>The card is garrisoned at a mine.</summary>
    public bool IsExistTDDefenceTeamBySid(long _sid)
    {
        if (_sid == 0)
        {
            return false;
        }
        if (garrisonCards.Contains(_sid))
        {
            return true;
        }
        for (int i = 0; i < tdMineInfos.Count; i++)
        {
            TDDefenceTeam[] teams = tdMineInfos[i].tdDefenceTeams;
            for (int j = 0; j < teams.Length; j++)
            {
                if (teams[j].ownerCid == playerId && teams[j].team.IsExistTeamBySid(_sid))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>A garrisoned card may not be reborn; the mine window has to take it away first.</summary>
    public bool CheckCardRebirth(long _sid)
    {
        return IsExistTDDefenceTeamBySid(_sid);
    }

    /// <summary>Takes the card (about to be reborn or used up) out of the teams that open mines.</summary>
    public void LeaveTDMineSearchTeam(long _sid)
    {
        bool changed = false;
        for (int i = 0; i < teamDatas_Temp.Length; i++)
        {
            List<CardInfo> battle = teamDatas_Temp[i].recordBattle;
            for (int j = 0; j < battle.Count; j++)
            {
                if (battle[j] != null && battle[j].sId == _sid)
                {
                    battle[j] = null;
                    changed = true;
                }
            }
        }
        if (changed)
        {
            LocalSaveTeam(teamDatas_Temp);
        }
    }

    /// <summary>The TDMine can be cleared at once (the last mine info reply says so).</summary>
    public bool CheckTDMineCanSweep(int _refMineId)
    {
        return sweepMines.Contains(_refMineId);
    }

    /// <summary>
    /// The diamonds a search costs: today's n-th search costs the n-th price of the TD_SearchCost
    /// list (';' separated), searches past its end the last price.
    /// </summary>
    public int CalculateSearchCostPrice()
    {
        string value = RefGeneral.GetStringValue("TD_SearchCost", string.Empty);
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }
        string[] prices = value.Split(';');
        int index = Math.Min(searchTimes, prices.Length - 1);
        int price;
        int.TryParse(prices[index].Trim(), out price);
        return price;
    }

    #endregion

    #region local save

    string InvitedKey
    {
        get { return "TDInvitedMine" + playerId; }
    }

    string TeamKey(int _index)
    {
        return "TDTempTeam" + playerId + "_" + _index;
    }

    List<int> InvitedMines
    {
        get
        {
            if (invitedMines == null)
            {
                invitedMines = new List<int>();
                string saved = LocalSave.GetString(InvitedKey);
                if (!string.IsNullOrEmpty(saved))
                {
                    foreach (string item in saved.Split(','))
                    {
                        int id;
                        if (int.TryParse(item, out id))
                        {
                            invitedMines.Add(id);
                        }
                    }
                }
            }
            return invitedMines;
        }
    }

    void SaveInvitedMines()
    {
        List<string> items = new List<string>();
        foreach (int id in InvitedMines)
        {
            items.Add(id.ToString());
        }
        LocalSave.SetString(InvitedKey, string.Join(",", items.ToArray()));
    }

    /// <summary>A call for help was already sent for the player's mine.</summary>
    public bool CheckAlreadySendInvited(int _mineId)
    {
        return InvitedMines.Contains(_mineId);
    }

    /// <summary>Remembers on this device that a call for help was sent for the mine.</summary>
    public void SaveInvitedMine(int _mineId)
    {
        if (!InvitedMines.Contains(_mineId))
        {
            InvitedMines.Add(_mineId);
            SaveInvitedMines();
        }
    }

    /// <summary>Keeps the teams that open mines on this device (the sids of their battle slots).</summary>
    public void LocalSaveTeam(CardTeamData[] _teams)
    {
        for (int i = 0; i < _teams.Length && i < teamDatas_Temp.Length; i++)
        {
            teamDatas_Temp[i] = _teams[i];
            List<string> sids = new List<string>();
            foreach (CardInfo card in _teams[i].recordBattle)
            {
                sids.Add(card != null ? card.sId.ToString() : "0");
            }
            LocalSave.SetString(TeamKey(i), string.Join(",", sids.ToArray()));
            _teams[i].MarkSaved();
        }
    }

    /// <summary>Puts the saved teams back together from the player's cards (once the cards are known).</summary>
    void LoadTempTeams()
    {
        tempTeamsLoaded = true;
        for (int i = 0; i < teamDatas_Temp.Length; i++)
        {
            string saved = LocalSave.GetString(TeamKey(i));
            if (string.IsNullOrEmpty(saved))
            {
                continue;
            }
            string[] sids = saved.Split(',');
            for (int j = 0; j < sids.Length && j < teamDatas_Temp[i].recordBattle.Count; j++)
            {
                long sid;
                long.TryParse(sids[j], out sid);
                teamDatas_Temp[i].recordBattle[j] = sid != 0 ? PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid) : null;
            }
            teamDatas_Temp[i].MarkSaved();
        }
    }

    #endregion

    #region send

    public void Send_C1210_GuildTDInfo()
    {
        Session.session.Send(make_C1210_GuildTDInfo.Make());
    }

    public void Send_C1212_GuildTD_BuyFightTimes(int _times)
    {
        Session.session.Send(make_C1212_GuildTD_BuyFightTimes.Make(_times));
    }

    /// <summary>Garrisons the battle cards at the point (_tower is 1-based) of the mine of _ownerCid.</summary>
    public void Send_C1215_GuildTD_MineGarrsion(long _ownerCid, int _tower, int _mineId, List<long> _cards)
    {
        Session.session.Send(make_C1215_GuildTD_MineGarrsion.Make(_ownerCid, _tower, _mineId, _cards));
    }

    public void Send_C1216_GuildTD_SearchAtkMine(bool _isFree)
    {
        Session.session.Send(make_C1216_GuildTD_SearchAtkMine.Make(_isFree));
    }

    public void Send_C1218_GuildTD_AcceptMinePrize(long _ownerCid, int _mineId)
    {
        Session.session.Send(make_C1218_GuildTD_AcceptMinePrize.Make(_ownerCid, _mineId));
    }

    /// <summary>Asks for the mine of the player who called for help.</summary>
    public void Send_C1219_GuildTD_Help_AskMineInfo(long _cid, int _mineId)
    {
        Session.session.Send(make_C1219_GuildTD_Help_AskMineInfo.Make(_cid, _mineId));
    }

    public void Send_C121d_GuildTD_GarrisonCards()
    {
        Session.session.Send(make_C121d_GuildTD_GarrisonCards.Make());
    }

    /// <summary>Calls the guild for help at the point (_tower is 1-based) of the player's mine.</summary>
    public void Send_C1220_GuildTD_Send_HelpInfo(int _mineId, int _tower)
    {
        Session.session.Send(make_C1220_GuildTD_Send_HelpInfo.Make(_mineId, _tower));
    }

    public void Send_C1223_QueryDefenceRecordList()
    {
        Session.session.Send(make_C1223_QueryDefenceRecordList.Make());
    }

    public void Send_C1224_QueryDefenceRecordDetail(long _fightId)
    {
        Session.session.Send(make_C1224_QueryDefenceRecordDetail.Make(_fightId));
    }

    /// <summary>The opening fight of the mine was won.</summary>
    public void Send_C1226_GuildTD_ObtainMine(int _refMineId)
    {
        Session.session.Send(make_C1226_GuildTD_ObtainMine.Make(_refMineId));
    }

    public void Send_C1227_GuildTD_BeginObtainMine(int _refMineId)
    {
        currentCollect = new TDMineInfo();
        currentCollect.refTDMine = RefTDMine.GetRef(_refMineId);
        Session.session.Send(make_C1227_GuildTD_BeginObtainMine.Make(_refMineId));
    }

    public void Send_C1228_GuildTD_SweepMine(int _refMineId)
    {
        Session.session.Send(make_C1228_GuildTD_SweepMine.Make(_refMineId));
    }

    public void Send_C1229_GuildTD_MineInfo(List<int> _mineIds)
    {
        Session.session.Send(make_C1229_GuildTD_MineInfo.Make(_mineIds));
    }

    #endregion

    #region receive

    void S1210_GuildTDInfo(NetworkPacket _msg)
    {
        S_GuildTDInfo.data data = _msg.GetPacketData<S_GuildTDInfo.data>();
        if ((core.ProtoEnum.GeneralErrorResult)data.result != core.ProtoEnum.GeneralErrorResult.Succeed_1)
        {
            return;
        }
        tdMineInfos.Clear();
        for (int i = 0; i < data.mineList.Count; i++)
        {
            TDMineInfo mine = new TDMineInfo();
            mine.SetData(data.mineList[i]);
            tdMineInfos.Add(mine);
        }
        atkMine.SetData(data.atkMine);
        openMine.SetData(data.openMine);
        searchTimes = data.searchTimes;
        // Calls for help at mines the player no longer has are forgotten.
        if (InvitedMines.RemoveAll(id => GetMineInfo(id) == null) > 0)
        {
            SaveInvitedMines();
        }
        if (!tempTeamsLoaded)
        {
            LoadTempTeams();
        }
    }

    void S1211_GuildTD_UpdateFightTimes(NetworkPacket _msg)
    {
        S_GuildTD_UpdateFightTimes.data data = _msg.GetPacketData<S_GuildTD_UpdateFightTimes.data>();
        PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity = data.tdActivity;
    }

    void S1215_GuildTD_MineGarrsion(NetworkPacket _msg)
    {
        S_GuildTD_MineGarrsion.data data = _msg.GetPacketData<S_GuildTD_MineGarrsion.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            // The garrisoned cards changed.
            Send_C121d_GuildTD_GarrisonCards();
        }
    }

    void S1216_GuildTD_SearchAtkMine(NetworkPacket _msg)
    {
        S_GuildTD_SearchAtkMine.data data = _msg.GetPacketData<S_GuildTD_SearchAtkMine.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            atkMine.SetData(data.info);
            searchTimes = data.searchTimes;
        }
    }

    void S1217_GuildTD_SearchOpenMine(NetworkPacket _msg)
    {
        S_GuildTD_SearchOpenMine.data data = _msg.GetPacketData<S_GuildTD_SearchOpenMine.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            openMine.SetData(data.info);
        }
    }

    /// <summary>A mine whose prize was taken is over.</summary>
    void S1218_GuildTD_AcceptMinePrize(NetworkPacket _msg)
    {
        S_GuildTD_AcceptMinePrize.data data = _msg.GetPacketData<S_GuildTD_AcceptMinePrize.data>();
        if ((core.ProtoEnum.GeneralErrorResult)data.result != core.ProtoEnum.GeneralErrorResult.Succeed_1)
        {
            return;
        }
        tdMineInfos.RemoveAll(mine => mine.mineId == data.mineId);
        helpMines.Remove(data.mineId);
        if (InvitedMines.Remove(data.mineId))
        {
            SaveInvitedMines();
        }
    }

    void S1219_GuildTD_Help_AskMineInfo(NetworkPacket _msg)
    {
        S_GuildTD_Help_AskMineInfo.data data = _msg.GetPacketData<S_GuildTD_Help_AskMineInfo.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.SUCCESS && data.info != null)
        {
            TDMineInfo mine = new TDMineInfo();
            mine.SetData(data.info);
            helpMines[mine.mineId] = mine;
        }
    }

    /// <summary>A mine of the player (or one the player helps at) is added or changed in place.</summary>
    void S121a_GuildTD_AddOrUpdateMine(NetworkPacket _msg)
    {
        S_GuildTD_AddOrUpdateMine.data data = _msg.GetPacketData<S_GuildTD_AddOrUpdateMine.data>();
        if (data.info == null)
        {
            return;
        }
        TDMineInfo mine = GetMineInfo(data.info.mineID);
        if (mine == null)
        {
            mine = new TDMineInfo();
            bool own = data.info.owner == null || data.info.owner.cid == playerId;
            mine.SetData(data.info);
            if (own)
            {
                tdMineInfos.Add(mine);
            }
            else
            {
                helpMines[mine.mineId] = mine;
            }
        }
        else
        {
            mine.SetData(data.info);
        }
        if (currentCollect.refTDMine != null && mine.refTDMine == currentCollect.refTDMine)
        {
            currentCollect = mine;
        }
    }

    void S121d_GuildTD_GarrisonCards(NetworkPacket _msg)
    {
        S_GuildTD_GarrisonCards.data data = _msg.GetPacketData<S_GuildTD_GarrisonCards.data>();
        garrisonCards.Clear();
        garrisonCards.AddRange(data.cardList);
    }

    /// <summary>
    /// The newest record first. The flag shows while a record is newer than the newest one the
    /// player has seen in the record window.
    /// </summary>
    void S1223_QueryDefenceRecordList(NetworkPacket _msg)
    {
        S_GuildTD_QueryDefenceRecordList.data data = _msg.GetPacketData<S_GuildTD_QueryDefenceRecordList.data>();
        recordList.Clear();
        for (int i = 0; i < data.recordList.Count; i++)
        {
            ArenaRecordInfo record = new ArenaRecordInfo();
            record.SetData(data.recordList[i]);
            recordList.Add(record);
        }
        recordList.Sort(ArenaRecordInfo.CompareRecord);
        string key = "TDRecordSeen" + playerId;
        long seen;
        long.TryParse(LocalSave.GetString(key), out seen);
        long newest = recordList.Count > 0 ? recordList[0].saveTime : 0;
        if (BaseWindowWrapper<TDRecordWindow>.instance.hasOpen && newest > seen)
        {
            LocalSave.SetString(key, newest.ToString());
            seen = newest;
        }
        needShowRecordFlag = newest > seen;
    }

    void S1229_GuildTD_MineInfo(NetworkPacket _msg)
    {
        S_GuildTD_MineInfo.data data = _msg.GetPacketData<S_GuildTD_MineInfo.data>();
        sweepMines.Clear();
        sweepMines.AddRange(data.sweepList);
    }

    /// <summary>Marks the player's mines whose mining time ran out as completed.</summary>
    void CheckMineDone()
    {
        DateTime now = DateTime.Now;
        for (int i = 0; i < tdMineInfos.Count; i++)
        {
            TDMineInfo mine = tdMineInfos[i];
            if (mine.status == TDMineStatus.Mining && now >= mine.endTime)
            {
                mine.status = TDMineStatus.Completed;
                if (onMineDone != null)
                {
                    onMineDone(mine);
                }
            }
        }
    }

    #endregion
}

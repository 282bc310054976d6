/*
 * Keeps the ladder arena state in fields that reply handlers overwrite. Init registers ten reply
 * handlers, each of which decodes its packet and replaces the matching part. The Send_ methods
 * only send requests, and their answers come back through those handlers. Team slots are lists of
 * CardInfo on the client: SetTeams turns the server's sid lists into cards through GetCard, and
 * Send_SaveLadderTeamList turns the slots back into sids. GetCard reads selectFreeCard at call
 * time, so a free card in a team resolves to its FreeCardInfo only once the free card list has
 * arrived. Clear undoes Init and puts every field back to its starting value.
 */
using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// Client-side state of the ladder arena (team arena, three teams a fight): the player's ladder
/// info and season, the three ladder teams, the weekly free cards, the ranking lists, the fight log
/// and the opponent being looked at or fought. Handlers are registered first, so the windows that
/// listen to the same replies read the updated state.
/// </summary>
public class LadderArenaMgr : PluginSingleton<LadderArenaMgr>
{
    /// <summary>
    /// The ladder season: state 1 while it runs, 0 once it has ended.
    /// </summary>
    public class LadderSeason
    {
        /// <summary>
        /// Season number and state as the server sends them; until SetData runs, both times hold
        /// the moment the object was created.
        /// </summary>
        public int season;
        public int state;
        public DateTime beginTime = DateTime.Now;
        public DateTime endTime = DateTime.Now;

        public void SetData(core.LadderSeasonInfo.data _data)
        {
            // A null season leaves the previous values in place.
            if (_data == null)
            {
                return;
            }
            season = _data.season;
            state = _data.state;
            // The server value is scaled by 1000 before FromUTC, and the L suffix keeps the
            // product long, so 1,700,000,000 becomes 1,700,000,000,000 without int overflow.
            beginTime = TimeUtil.FromUTC(_data.beginTime * 1000L);
            endTime = TimeUtil.FromUTC(_data.endTime * 1000L);
        }
    }

    /// <summary>
    /// Sizes both team arrays and sets how many equal parts RefreshOtherTeamDetail cuts the
    /// opponent's sid list into.
    /// </summary>
    public const int TeamCount = 3;

    public LadderArenaInfo ladderInfo = new LadderArenaInfo();
    public LadderSeason ladderSeason = new LadderSeason();
    /// <summary>
    /// The player's own teams, typed Ladder_1 and the two TeamType values after it.
    /// </summary>
    public CardTeamData[] ladderTeamList = NewTeams(TeamType.Ladder_1);

    /// <summary>
    /// The current free cards, which can be put in teams, and the upcoming ones; both are rebuilt
    /// as FreeCardInfo on every free card reply.
    /// </summary>
    public List<CardInfo> selectFreeCard = new List<CardInfo>();
    public List<CardInfo> nextFreeCard = new List<CardInfo>();

    /// <summary>
    /// The player's current and previous rank and the rows of both ranking lists, all replaced
    /// together by the rank list reply.
    /// </summary>
    public int curRank = 0;
    public int preRank = 0;
    public List<LadderArenaInfo> rankList = new List<LadderArenaInfo>();
    public List<LadderArenaInfo> preRankList = new List<LadderArenaInfo>();

    /// <summary>
    /// recordList is rebuilt and sorted on every fight record reply; in this class damageRecordList
    /// and giveUp are touched only by Clear.
    /// </summary>
    public List<LadderFightRecord> recordList = new List<LadderFightRecord>();
    public List<DamageRecordInfo> damageRecordList = new List<DamageRecordInfo>();
    public bool giveUp = false;

    /// <summary>
    /// The opponent's info, three teams, guardian and guild PVP building, replaced as a whole by
    /// RefreshOtherTeamDetail.
    /// </summary>
    public LadderArenaInfo otherPlayerInfo = new LadderArenaInfo();
    public CardTeamData[] otherTeamList = NewTeams(TeamType.ArenaLadder1);
    public GuardianInfo otherGuardianInfo = null;
    public RefGuildBuildingLevel otherPvpBuilding = null;

    /// <summary>
    /// Team i gets type _first + i, so _first must be the first of three consecutive TeamType
    /// values; each call returns new CardTeamData objects.
    /// </summary>
    static CardTeamData[] NewTeams(TeamType _first)
    {
        CardTeamData[] teams = new CardTeamData[TeamCount];
        for (int i = 0; i < TeamCount; i++)
        {
            teams[i] = new CardTeamData();
            teams[i].type = _first + i;
        }
        return teams;
    }

    /// <summary>
    /// Clear must unregister each code with the same method; delegates made from the same method on
    /// the same instance compare equal, so the removal matches.
    /// </summary>
    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 160, S0ba0_LadderArenaInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 161, S0ba1_UpdatePlayerLadderInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 162, S0ba2_UpdateLadderSeasonInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 166, S0ba6_SelectFreeCard, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 167, S0ba7_UpdateSelectFreeCard, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 176, S0bb0_GetLadderTeamList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 177, S0bb1_SaveLadderTeamList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 186, S0bba_GetFightRecordList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 192, S0bc0_LadderArenaRankList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 193, S0bc1_OtherPlayerTeamList, true);
    }

    /// <summary>
    /// ladderInfo, ladderSeason and both team arrays are replaced by new objects while the lists
    /// are emptied in place, so anything still holding an old ladderInfo keeps its old values.
    /// </summary>
    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 160, S0ba0_LadderArenaInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 161, S0ba1_UpdatePlayerLadderInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 162, S0ba2_UpdateLadderSeasonInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 166, S0ba6_SelectFreeCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 167, S0ba7_UpdateSelectFreeCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 176, S0bb0_GetLadderTeamList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 177, S0bb1_SaveLadderTeamList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 186, S0bba_GetFightRecordList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 192, S0bc0_LadderArenaRankList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 193, S0bc1_OtherPlayerTeamList);

        ladderInfo = new LadderArenaInfo();
        ladderSeason = new LadderSeason();
        ladderTeamList = NewTeams(TeamType.Ladder_1);
        selectFreeCard.Clear();
        nextFreeCard.Clear();
        curRank = 0;
        preRank = 0;
        rankList.Clear();
        preRankList.Clear();
        recordList.Clear();
        damageRecordList.Clear();
        giveUp = false;
        otherPlayerInfo = new LadderArenaInfo();
        otherTeamList = NewTeams(TeamType.ArenaLadder1);
        otherGuardianInfo = null;
        otherPvpBuilding = null;
    }

    #region 查询

    /// <summary>
    /// True when the card is in one of the three ladder teams.
    /// </summary>
    public bool IsExistTeamBySid(long _sid)
    {
        for (int i = 0; i < ladderTeamList.Length; i++)
        {
            if (ladderTeamList[i] != null && ladderTeamList[i].IsExistTeamBySid(_sid))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the card fights in one of the ladder teams (a battle slot, not a reserve).
    /// </summary>
    public bool IsInOnCardTeam(long _sid)
    {
        for (int i = 0; i < ladderTeamList.Length; i++)
        {
            if (ladderTeamList[i] == null)
            {
                continue;
            }
            // Only battle slots are scanned, so a card that sits only in a reserve slot gives
            // false.
            foreach (CardInfo card in ladderTeamList[i].recordBattle)
            {
                if (card != null && card.sId == _sid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A card of the player: an owned card or one of the weekly free cards.
    /// </summary>
    CardInfo GetCard(long _sid)
    {
        // 0 marks an empty slot in the team lists, so it maps back to null without a lookup.
        if (_sid == 0)
        {
            return null;
        }
        // Free cards are searched first, so a sid found in both places resolves to the
        // FreeCardInfo.
        foreach (CardInfo card in selectFreeCard)
        {
            if (card != null && card.sId == _sid)
            {
                return card;
            }
        }
        return PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_sid);
    }

    /// <summary>
    /// Never changes the slot count: slot i takes card i or null. With 5 slots and 3 cards, slots 0
    /// to 2 get the cards and slots 3 and 4 become null. Cards beyond the slot count are dropped,
    /// and a null card list empties every slot.
    /// </summary>
    static void Fill(List<CardInfo> _slots, List<CardInfo> _cards)
    {
        for (int i = 0; i < _slots.Count; i++)
        {
            _slots[i] = (_cards != null && i < _cards.Count) ? _cards[i] : null;
        }
    }

    /// <summary>
    /// Keeps order and length: a sid that _find cannot resolve gives a null entry, so each position
    /// still lines up with its slot.
    /// </summary>
    static List<CardInfo> ToCards(List<long> _sids, Func<long, CardInfo> _find)
    {
        List<CardInfo> cards = new List<CardInfo>();
        foreach (long sid in _sids)
        {
            cards.Add(_find(sid));
        }
        return cards;
    }

    /// <summary>
    /// The weekly free cards, as FreeCardInfo so that the team windows tell them from owned cards.
    /// </summary>
    static void SetCardList(List<CardInfo> _list, List<core.CardInfo.data> _datas)
    {
        // The list is cleared first, so the reply's list replaces the old one and an empty reply
        // empties it.
        _list.Clear();
        foreach (core.CardInfo.data data in _datas)
        {
            FreeCardInfo card = new FreeCardInfo();
            card.SetData(data);
            _list.Add(card);
        }
    }

    /// <summary>
    /// Fills the opponent's three teams from a team detail: teamList holds the card sids of the
    /// three teams one after the other (battle slots, then reserve slots of each team), cardList and
    /// equipList the cards and the equipment they wear.
    /// </summary>
    public void RefreshOtherTeamDetail(List<long> _teamList, List<core.CardInfo.data> _cardList, List<core.EquipInfo.data> _equipList,
        List<int> _campList, int _guildPVPLv, core.GuardianInfo.data _guardianInfo, LadderArenaInfo _info)
    {
        // The given object itself is stored, since LadderArenaInfo is a class.
        otherPlayerInfo = _info;

        Dictionary<long, CardInfo> cards = OtherPlayerTeamData.BuildCards(_cardList, _equipList);

        otherTeamList = NewTeams(TeamType.ArenaLadder1);
        // Integer division splits the sids into three equal parts. 24 sids give 8 per team, and 25
        // give 8 with the last sid unused. Fewer than 3 sids give 0, so no team is filled.
        int perTeam = _teamList.Count / TeamCount;
        for (int i = 0; i < TeamCount && perTeam > 0; i++)
        {
            // Team i takes the sids from i * perTeam up to (i + 1) * perTeam; for example, the
            // second team takes sids 8 to 15 when perTeam is 8.
            List<long> sids = _teamList.GetRange(i * perTeam, perTeam);
            List<CardInfo> teamCards = ToCards(sids, sid =>
            {
                CardInfo card;
                return cards.TryGetValue(sid, out card) ? card : null;
            });
            CardTeamData team = otherTeamList[i];
            // The first sids go to the battle slots, as many as the team has, and the rest go to
            // the reserve; with 8 sids and 5 battle slots, 5 fight and 3 wait.
            int battleCount = Math.Min(team.recordBattle.Count, teamCards.Count);
            Fill(team.recordBattle, teamCards.GetRange(0, battleCount));
            Fill(team.recordReserve, teamCards.GetRange(battleCount, teamCards.Count - battleCount));
        }

        // The guardian is reset first so that a previous opponent's guardian does not stay when
        // this one has none.
        otherGuardianInfo = null;
        if (_guardianInfo != null)
        {
            otherGuardianInfo = new GuardianInfo();
            // The guardian is set up with the opponent's team level, or with 0 when no info was
            // given.
            otherGuardianInfo.SetData(_guardianInfo, _info != null ? _info.teamLevel : 0);
        }

        RefGuildBuildingLevel building = null;
        // A level missing from the table leaves the building null.
        RefGuildBuildingLevel.guildBuildingLevel.TryGetValue(_guildPVPLv, out building);
        otherPvpBuilding = building;
    }

    #endregion

    #region 协议处理

    /// <summary>
    /// The full info reply sets the player's ladder state, the season and both free card lists in
    /// one go.
    /// </summary>
    void S0ba0_LadderArenaInfo(NetworkPacket _msg)
    {
        S_LadderArena_Info.data data = _msg.GetPacketData<S_LadderArena_Info.data>();
        ladderInfo.SetData(data.ladderInfo);
        ladderSeason.SetData(data.season);
        SetCardList(selectFreeCard, data.selectFreeCard);
        SetCardList(nextFreeCard, data.nextFreeCard);
    }

    void S0ba1_UpdatePlayerLadderInfo(NetworkPacket _msg)
    {
        S_LadderArena_UpdatePlayerInfo.data data = _msg.GetPacketData<S_LadderArena_UpdatePlayerInfo.data>();
        ladderInfo.SetData(data.ladderInfo);
    }

    void S0ba2_UpdateLadderSeasonInfo(NetworkPacket _msg)
    {
        S_LadderArena_UpdateSeasonInfo.data data = _msg.GetPacketData<S_LadderArena_UpdateSeasonInfo.data>();
        ladderSeason.SetData(data.season);
    }

    void S0ba6_SelectFreeCard(NetworkPacket _msg)
    {
        S_LadderArena_FreeCard.data data = _msg.GetPacketData<S_LadderArena_FreeCard.data>();
        // On failure the error code's name is shown and both free card lists stay as they were.
        if (data.ret != core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            GameMessage.ShowMessage(data.ret.ToString());
            return;
        }
        SetCardList(selectFreeCard, data.selectFreeCard);
        SetCardList(nextFreeCard, data.nextFreeCard);
    }

    void S0ba7_UpdateSelectFreeCard(NetworkPacket _msg)
    {
        // An update the server pushes has no result check and always replaces both lists.
        S_LadderArena_FreeCard.data data = _msg.GetPacketData<S_LadderArena_FreeCard.data>();
        SetCardList(selectFreeCard, data.selectFreeCard);
        SetCardList(nextFreeCard, data.nextFreeCard);
    }

    void SetTeams(List<core.LadderTeam.data> _teams)
    {
        for (int i = 0; i < ladderTeamList.Length; i++)
        {
            // A team missing from the reply gets null, which Fill turns into all empty slots;
            // otherwise its sids resolve through GetCard.
            core.LadderTeam.data team = i < _teams.Count ? _teams[i] : null;
            Fill(ladderTeamList[i].recordBattle, team != null ? ToCards(team.battle, GetCard) : null);
            Fill(ladderTeamList[i].recordReserve, team != null ? ToCards(team.reserve, GetCard) : null);
        }
    }

    void S0bb0_GetLadderTeamList(NetworkPacket _msg)
    {
        S_LadderArena_TeamList.data data = _msg.GetPacketData<S_LadderArena_TeamList.data>();
        SetTeams(data.teamList);
    }

    void S0bb1_SaveLadderTeamList(NetworkPacket _msg)
    {
        S_LadderArena_TeamList.data data = _msg.GetPacketData<S_LadderArena_TeamList.data>();
        // The error is only shown, and the code goes on to apply the reply's teams.
        if (data.ret != core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            GameMessage.ShowMessage(data.ret.ToString());
        }
        // The reply carries the teams as the server keeps them, so a refused save restores them.
        SetTeams(data.teamList);
    }

    void S0bba_GetFightRecordList(NetworkPacket _msg)
    {
        S_LadderArena_FightRecordList.data data = _msg.GetPacketData<S_LadderArena_FightRecordList.data>();
        recordList.Clear();
        foreach (core.LadderFightRecordInfo.data recordData in data.recordList)
        {
            LadderFightRecord record = new LadderFightRecord();
            record.SetData(recordData);
            recordList.Add(record);
        }
        // The records are sorted with LadderFightRecord.CompareRecord after all of them are built.
        recordList.Sort(LadderFightRecord.CompareRecord);
    }

    void S0bc0_LadderArenaRankList(NetworkPacket _msg)
    {
        S_LadderArena_RankList.data data = _msg.GetPacketData<S_LadderArena_RankList.data>();
        curRank = data.curRank;
        preRank = data.preRank;
        SetRankList(rankList, data.rankList);
        SetRankList(preRankList, data.preRankList);
    }

    static void SetRankList(List<LadderArenaInfo> _list, List<core.LadderPlayerInfo.data> _datas)
    {
        _list.Clear();
        foreach (core.LadderPlayerInfo.data data in _datas)
        {
            LadderArenaInfo info = new LadderArenaInfo();
            info.SetData(data);
            _list.Add(info);
        }
    }

    void S0bc1_OtherPlayerTeamList(NetworkPacket _msg)
    {
        S_LadderArena_OtherTeamList.data data = _msg.GetPacketData<S_LadderArena_OtherTeamList.data>();
        // A reply without fightInfo is not applied either, so the opponent state stays as it was.
        if (data.ret != core.ProtoEnum.GeneralErrorResult.SUCCESS || data.fightInfo == null)
        {
            GameMessage.ShowMessage(data.ret.ToString());
            return;
        }
        // The reply carries no opponent info of its own, so otherPlayerInfo is passed back in. It
        // must already hold the opponent when Send_OtherTeamList is sent, because its team level
        // feeds the guardian.
        RefreshOtherTeamDetail(data.fightInfo.teamList, data.fightInfo.cardList, data.fightInfo.equipList, data.fightInfo.campList,
            data.fightInfo.guildPVPLv, data.fightInfo.guardianInfo, otherPlayerInfo);
    }

    #endregion

    #region 发包

    public void Send_QueryLadderArenaInfo()
    {
        Session.session.Send(make_C0ba0_LadderArena_QueryInfo.Make());
    }

    public void Send_SelectFreeCard(int _sid)
    {
        Session.session.Send(make_C0ba6_LadderArena_SelectFreeCard.Make(_sid));
    }

    /// <summary>
    /// Sends the three teams in their current order: the sids of the battle slots and of the
    /// reserve slots of each team, 0 for an empty slot.
    /// </summary>
    public void Send_SaveLadderTeamList()
    {
        // Builds one LadderTeam per team in array order; the server answers through
        // S0bb1_SaveLadderTeamList.
        List<core.LadderTeam.data> teams = new List<core.LadderTeam.data>();
        for (int i = 0; i < ladderTeamList.Length; i++)
        {
            core.LadderTeam.data team = new core.LadderTeam.data();
            foreach (CardInfo card in ladderTeamList[i].recordBattle)
            {
                team.battle.Add(card != null ? card.sId : 0);
            }
            foreach (CardInfo card in ladderTeamList[i].recordReserve)
            {
                team.reserve.Add(card != null ? card.sId : 0);
            }
            teams.Add(team);
        }
        Session.session.Send(make_C0bb1_LadderArena_SaveTeamList.Make(teams));
    }

    public void Send_QueryFightRecordList()
    {
        Session.session.Send(make_C0bba_LadderArena_FightRecordList.Make());
    }

    public void Send_QueryFightRecordDetail(long _fightId, int _round)
    {
        Session.session.Send(make_C0bbb_LadderArena_QueryFightRecordDetail.Make(_fightId, _round));
    }

    public void Send_QueryRankList()
    {
        Session.session.Send(make_C0bc0_LadderArena_RankList.Make());
    }

    /// <summary>
    /// The answer is applied by S0bc1_OtherPlayerTeamList.
    /// </summary>
    public void Send_OtherTeamList(long _cid, int _serverId)
    {
        Session.session.Send(make_C0bc1_LadderArena_OtherTeamList.Make(_cid, _serverId));
    }

    #endregion
}

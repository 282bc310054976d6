/*
 * Holds ranking data from the server and routes ranking requests. GetRankSystemInfo fills one of
 * five lists according to the response's rank type. GetRankStateList rebuilds the open or closed
 * state of each ranking, which RankSystemOpen reads. Send_QueryRankSystemInfo sends the generic
 * rank request for some types and hands the others to the manager that owns that ranking. The
 * statue part sends requests for statue lists, votes, notes and likes, and caches the replies in
 * rankList and commentList keyed by statue type. Init and Clear register and remove the same
 * handler pairs.
 */
using core;
using System.Collections.Generic;
using c2g;
using ProtoEnum = core.ProtoEnum;

public class RankDataMgr : Singleton<RankDataMgr>
{

    public List<Guild> guildPowerList = new List<Guild>();//战盟战力榜


    public List<Guild> guildDonateList = new List<Guild>();//战盟捐赠榜;


    public List<ArenaOpponentInfo> atlasCountList = new List<ArenaOpponentInfo>();//图谱定数榜;

    public List<ArenaOpponentInfo> worldDamageList = new List<ArenaOpponentInfo>();//世界首领对伤;

    public List<ArenaOpponentInfo> searchLevelList = new List<ArenaOpponentInfo>();//搜寻;

    /// <summary>
    /// State per ranking type as last sent by the server. GetRankStateList replaces it wholesale.
    /// </summary>
    public Dictionary<ProtoEnum.RankSystemType, int> rankStateMap = new Dictionary<ProtoEnum.RankSystemType, int>();

    //雕像相關數據
    public Dictionary<DTStatueType, List<DTStatueInfo.data>> rankList = new Dictionary<DTStatueType, List<DTStatueInfo.data>>();
    /// <summary>
    /// Statue notes cached by statue type, then by slot. Each slot holds the note list of the
    /// latest reply for that slot.
    /// </summary>
    public Dictionary<DTStatueType, Dictionary<int, List<DTStatueNote.data>>> commentList = new Dictionary<DTStatueType, Dictionary<int, List<DTStatueNote.data>>>();

    //是否有排行榜开放
    public bool RankSystemOpen(ProtoEnum.RankSystemType _type)
    {
        // An absent type counts as open. An empty map therefore opens every ranking, and only an
        // explicit state other than 1, such as 0, closes one.
        int state = 1;
        if (rankStateMap.ContainsKey(_type))
            state = rankStateMap[_type];
        return state == 1;
    }

    public void Init()
    {
        // Each handler is bound to a (module, id) pair. Clear must use the same pairs and the same
        // methods.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 117, GetRankSystemInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 118, GetRankStateList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 22, S1716_QueryStatueList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 23, S1717_VoteStatue);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 24, S1718_QueryStatueNoteList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 25, S1719_WriteStatueNote);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 32, S1720_AgreeStatueNote);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 117, GetRankSystemInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 118, GetRankStateList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 22, S1716_QueryStatueList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 23, S1717_VoteStatue);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 24, S1718_QueryStatueNoteList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 25, S1719_WriteStatueNote);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 32, S1720_AgreeStatueNote);
    }

    /// <summary>
    /// Guild rankings are read from rankList and player rankings from playerList. The target list
    /// is cleared before refilling, so it always mirrors the latest reply for that type. Any other
    /// type in a reply is ignored.
    /// </summary>
    private void GetRankSystemInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetRankSystemInfo.data info = _msg.GetPacketData<S_GetRankSystemInfo.data>();
        switch (info.type)
        {
            case ProtoEnum.RankSystemType.GuildPower:
                guildPowerList.Clear();
                for (int i = 0; i < info.rankList.Count; i++)
                {
                    Guild _temp = new Guild();
                    _temp.SetData(info.rankList[i]);
                    guildPowerList.Add(_temp);
                }
                break;
            case ProtoEnum.RankSystemType.GuildDonate:
                guildDonateList.Clear();
                for (int i = 0; i < info.rankList.Count; i++)
                {
                    Guild _temp = new Guild();
                    _temp.SetData(info.rankList[i]);
                    guildDonateList.Add(_temp);
                }
                break;
            case ProtoEnum.RankSystemType.AtlasCount:
                atlasCountList.Clear();
                for (int i = 0; i < info.playerList.Count; i++)
                {
                    ArenaOpponentInfo data = new ArenaOpponentInfo();
                    data.SetData(info.playerList[i]);
                    atlasCountList.Add(data);
                }
                break;
            case ProtoEnum.RankSystemType.WorldDamage:
                worldDamageList.Clear();
                for (int i = 0; i < info.playerList.Count; i++)
                {
                    ArenaOpponentInfo data = new ArenaOpponentInfo();
                    data.SetData(info.playerList[i]);
                    worldDamageList.Add(data);
                }
                break;
            case ProtoEnum.RankSystemType.Search:
                searchLevelList.Clear();
                for (int i = 0; i < info.playerList.Count; i++)
                {
                    ArenaOpponentInfo data = new ArenaOpponentInfo();
                    data.SetData(info.playerList[i]);
                    searchLevelList.Add(data);
                }
                break;
        }
    }



    private void GetRankStateList(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetRankStateList.data info = _msg.GetPacketData<S_GetRankStateList.data>();
        // Clearing first means a type left out of the new reply falls back to open in
        // RankSystemOpen. If a type appears twice, the later entry wins.
        rankStateMap.Clear();
        for (int i = 0; i < info.stateList.Count; i++)
        {
            rankStateMap[info.stateList[i].rankType] = info.stateList[i].state;
        }
    }

    //************************  排行榜  *******************************//


    /// <summary>
    /// 请求获取排行榜
    /// </summary>
    /// <param name="_type"></param>
    public void Send_QueryRankSystemInfo(ProtoEnum.RankSystemType _type)
    {
        // GuildPower, GuildDonate, AtlasCount, WorldDamage and Search send the generic rank
        // request, whose reply lands in GetRankSystemInfo. ArenaPk and PlayerDefeatedCount both
        // send the same arena request. The statue and last-three types go to Send_QueryStatueList
        // with the matching statue type. None and unlisted types send nothing.
        switch (_type)
        {
            case ProtoEnum.RankSystemType.None:
                break;
            case ProtoEnum.RankSystemType.GuildPower:
                Session.session.Send(make_C1075_GetRankSystemInfo.Make(_type));
                break;
            case ProtoEnum.RankSystemType.GuildDonate:
                Session.session.Send(make_C1075_GetRankSystemInfo.Make(_type));
                break;
            case ProtoEnum.RankSystemType.AtlasCount:
                Session.session.Send(make_C1075_GetRankSystemInfo.Make(_type));
                break;
            case ProtoEnum.RankSystemType.WorldDamage:
                Session.session.Send(make_C1075_GetRankSystemInfo.Make(_type));
                break;
            case ProtoEnum.RankSystemType.ArenaPk:
                Singleton<ArenaMgr>.Instance.Send_RequireRankList();
                break;
            case ProtoEnum.RankSystemType.PlayerDefeatedCount:
                Singleton<ArenaMgr>.Instance.Send_RequireRankList();
                break;
            case ProtoEnum.RankSystemType.GloryArenaMaxWinCount:
            case ProtoEnum.RankSystemType.GloryArenaScore:
                Singleton<HonorArenaMgr>.Instance.SendGetGloryArenaRankList();
                break;
            case ProtoEnum.RankSystemType.LadderArenaScore:
            case ProtoEnum.RankSystemType.LadderArenaMaxWinCount:
                PluginSingleton<LadderArenaMgr>.Instance.Send_QueryRankList();
                break;
            case ProtoEnum.RankSystemType.Endless:
                PluginSingleton<EndlessLevelMgr>.Instance.Send_QueryEndlessRankingList();
                break;
            case ProtoEnum.RankSystemType.GuildBossRank:
                PluginSingleton<GuildWarMgr>.Instance.Send_GuildWarRankList();
                break;
            case ProtoEnum.RankSystemType.GuildBossDamage:
                PluginSingleton<GuildWarMgr>.Instance.Send_GuildWarSingleRankList();
                break;
            case ProtoEnum.RankSystemType.TeamPowerTotalRank:
                PluginSingleton<ActivityMgr>.Instance.Send_OpenPowerCompetitionUI();
                break;
            case ProtoEnum.RankSystemType.TeamLevelTotalRank:
                PluginSingleton<ActivityMgr>.Instance.Send_OpenLvCompetitionUI();
                break;
            case ProtoEnum.RankSystemType.GuildRank:
                PluginSingleton<GuildMgr>.Instance.Send_QueryGuildRankList();
                break;
            case ProtoEnum.RankSystemType.StatueArtifactRank:
                Send_QueryStatueList(DTStatueType.Artifact);
                break;
            case ProtoEnum.RankSystemType.StatuePassiveRank:
                Send_QueryStatueList(DTStatueType.Passive);
                break;
            case ProtoEnum.RankSystemType.StatueMountRank:
                Send_QueryStatueList(DTStatueType.Mount);
                break;
            case ProtoEnum.RankSystemType.StatueTalentRank:
                Send_QueryStatueList(DTStatueType.Talent);
                break;
            case ProtoEnum.RankSystemType.RankSystemType_Arena_Last_Three:
                Send_QueryStatueList(DTStatueType.Arena);
                break;
            case ProtoEnum.RankSystemType.RankSystemType_Guild_Last_Three:
                Send_QueryStatueList(DTStatueType.GuildWar);
                break;
            case ProtoEnum.RankSystemType.RankSystemType_Honor_Last_Three:
                Send_QueryStatueList(DTStatueType.Honor);
                break;
            case ProtoEnum.RankSystemType.RankSystemType_Ladder_Last_Three:
                Send_QueryStatueList(DTStatueType.Ladder);
                break;
            case ProtoEnum.RankSystemType.Search:
                Session.session.Send(make_C1075_GetRankSystemInfo.Make(_type));
                break;
            default:
                break;
                
        }

        
    }

    //************************  雕像  *******************************//
    private void Send_QueryStatueList(DTStatueType eStatueType)
    {
        // The statue type is sent as its integer value. The reply is handled by
        // S1716_QueryStatueList.
        Session.session.Send(make_C1716_QueryStatueList.Make((int)eStatueType));
    }

    private void S1716_QueryStatueList(CrystalNetClient.NetworkPacket _packet)
    {
        S_QueryStatueList.data data = _packet.GetPacketData<S_QueryStatueList.data>();
        DTStatueType eStatueType = (DTStatueType)(data.eStatueType);
        // The key comes from the statue type in the reply, not from the request. Each reply
        // replaces the whole list for that type.
        rankList[eStatueType] = data.vStatueList;
    }

    public void Send_VoteStatue(DTStatueType eStatueType, int iSlot)
    {
        Session.session.Send(make_C1717_VoteStatue.Make((int)eStatueType, iSlot));
    }

    private void S1717_VoteStatue(CrystalNetClient.NetworkPacket _packet)
    {
        S_VoteStatue.data data = _packet.GetPacketData<S_VoteStatue.data>();
        ProtoEnum.VoteStatueResult eResult = data.eResult;
        // Only VoteOk counts as success, and it shows the rewards listed under the reply's
        // rewardId. Any other result shows the result's enum name as the message.
        bool bResult = eResult == ProtoEnum.VoteStatueResult.VoteOk;
        if (bResult)
        {
            WinMsg.SendMsg(WinMsgType.ShowRewards, RefReward.GetRewardList(data.rewardId));
        }
        else
        {
            GameMessage.ShowMessage(data.eResult.ToString());
        }
    }

    public void Send_QueryStatueNoteList(DTStatueType eStatueType, int iSlot)
    {
        Session.session.Send(make_C1718_QueryStatueNoteList.Make((int)eStatueType, iSlot));
    }

    private void S1718_QueryStatueNoteList(CrystalNetClient.NetworkPacket _packet)
    {
        S_QueryStatueNoteList.data info = _packet.GetPacketData<S_QueryStatueNoteList.data>();
        DTStatueType eStatueType = (DTStatueType)(info.eStatueType);
        // Replaces only the reply's slot, keeping the notes cached for the type's other slots. The
        // slot dictionary is created the first time that statue type is seen.
        if (commentList.ContainsKey(eStatueType))
        {
            commentList[eStatueType][info.iSlot] = info.vNoteList;
        }
        else
        {
            Dictionary<int, List<DTStatueNote.data>> newDic = new Dictionary<int, List<DTStatueNote.data>>();
            newDic[info.iSlot] = info.vNoteList;
            commentList.Add(eStatueType, newDic);
        }
    }

    public void Send_WriteStatueNote(DTStatueType eStatueType, int iSlot, string content)
    {
        Session.session.Send(make_C1719_WriteStatueNote.Make((int)eStatueType, iSlot, content));
    }

    private void S1719_WriteStatueNote(CrystalNetClient.NetworkPacket _packet)
    {
        S_WriteStatueNote.data data = _packet.GetPacketData<S_WriteStatueNote.data>();
        ProtoEnum.WrtieStatueNoteResult eResult = data.eResult;
        // Success shows nothing. Only a non-OK result shows its enum name.
        if (eResult != ProtoEnum.WrtieStatueNoteResult.WrtieStatueNoteOk)
        {
            GameMessage.ShowMessage(data.eResult.ToString());
        }
    }

    public void Send_AgreeStatueNote(DTStatueType eStatueType, int iSlot, int iNoteID)
    {
        Session.session.Send(make_C1720_AgreeStatueNote.Make((int)eStatueType, iSlot, iNoteID));
    }

    private void S1720_AgreeStatueNote(CrystalNetClient.NetworkPacket _packet)
    {
        S_AgreeStatueNote.data data = _packet.GetPacketData<S_AgreeStatueNote.data>();
        ProtoEnum.AgreeStatueNoteResult eResult = data.eResult;
        if (eResult != ProtoEnum.AgreeStatueNoteResult.greeStatueNoteResult_OK)
        {
            GameMessage.ShowMessage(data.eResult.ToString());
        }
        else
        {
            // Adding 100000000 gives note ids below 900000000 a fixed nine-digit part, so the
            // concatenated key stays unambiguous. For example, slot 1 with note 23 ends
            // "1100000023" and slot 12 with note 3 ends "12100000003"; unpadded, both would end
            // "123".
            string sKey = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id.ToString() + data.eStatueType.ToString() + data.iSlot.ToString() + (100000000 + data.iNoteID).ToString();
            // Records true locally under that per-player key, and only after the server reports
            // OK.
            LocalSave.SetBool(sKey, true);
        }
    }
}

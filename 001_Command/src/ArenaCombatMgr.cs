/*
 * Holds the state of one PvP fight at a time for many game modes (arena, sky arena, guild defence,
 * guild war plunder, championship, ladder, glory arena, guild finals and barrier arena) and routes
 * that fight between the server and the combat scene. A mode's begin request goes out through a
 * Send method, and its reply handler checks the result code. The handler then takes the opponent's
 * team from OtherPlayerMgr's cache; if the team is not cached, it asks for the opponent's info and
 * runs itself again with the same packet once that info arrives. RecordArenaOpponent then stores
 * both sides in the shared fields, and an Into*Dungeon method opens a combat window and sends a
 * create message built from those fields. After combat, a commit method stores the outcome and
 * sends a review that GetFightReviewInfo builds from the same fields and from DungeonMgr's damage
 * lists. The matching reply handler then shows a result window, so RecordArenaOpponent must run
 * before any Into* or review call.
 */
using UnityEngine;
using core;
using c2g;
using System;
using System.Collections.Generic;
using NetworkPacket = CrystalNetClient.NetworkPacket;
using FightResult = core.ProtoEnum.FightResult;
using GeneralErrorResult = core.ProtoEnum.GeneralErrorResult;
using WorldServerResult = core.ProtoEnum.WorldServerResult;
using TJArenaFightResult = core.ProtoEnum.TJArenaFightResult;
using RichRiskResult = core.ProtoEnum.RichRiskResult;

/// <summary>
/// Singleton shared by the begin handlers, the Into* senders and the commit senders.
/// </summary>
public class ArenaCombatMgr : Singleton<ArenaCombatMgr>  {
    /// <summary>
    /// Server id of the current fight; 0 means there is none. Send_SaveArenaFight and
    /// SendHonorArenaResult skip the server when it is 0, and their reply handlers reset it to 0.
    /// </summary>
    public long fightID;
	/// <summary>
	/// 战斗结果
	/// </summary>
	public FightResult fightResult;

    /// <summary>
    /// Attacker team whose recordBattle and recordReserve go into every create-dungeon message and
    /// whose power goes into the review; set only through RecordArenaOpponent in this class.
    /// </summary>
    public CardTeamData attackTeam;
    /// <summary>
    /// Guild building level sent next to the attacker's records; filled from
    /// GuildDonateMgr.GetPVPAdditionSkillID by every begin handler shown.
    /// </summary>
    public RefGuildBuildingLevel attackBuildingBuff;
    /// <summary>
    /// Attacker guardian, read by AttackerPassiveSkillList after null checks.
    /// </summary>
    public GuardianInfo attackGuardian;

    /// <summary>
    /// Defender team from OtherPlayerMgr, a guild defence mine, a guild war packet or
    /// LadderArenaMgr, depending on the mode.
    /// </summary>
    public CardTeamData defenderTeam;
    public RefGuildBuildingLevel defenderBuildingBuff;
    /// <summary>
    /// Defender guardian, read by DefenderPassiveSkillList once the defender passes the unlock
    /// level.
    /// </summary>
    public GuardianInfo defenderGuardian;

    /// <summary>
    /// Written only through the Winner setter, which copies the ids from attackInfo or
    /// defenderInfo.
    /// </summary>
    public long winnerCid;
    public long winnerServerId;

    /// <summary>
    /// 1-based ladder round, used as index fightRound-1 into LadderArenaMgr's team lists and sent
    /// with the ladder create and commit messages.
    /// </summary>
    public int fightRound = 1;
    /// <summary>
    /// Ladder mode chosen in Send_BeginSearchLadderOpponent; 1 routes results to the friend arena
    /// window, and any other value routes them to the ladder result window.
    /// </summary>
    public int ladderFightType = 1;

    /// <summary>
    /// Both info objects start non-null, so the guardian checks and the Winner setter can read them
    /// before the first RecordArenaOpponent.
    /// </summary>
    public ArenaInfo attackInfo = new ArenaInfo();
    public ArenaInfo defenderInfo = new ArenaInfo();

    /// <summary>
    /// Write-only. Attacker or Defenser copies that side's cid and server id; any other value
    /// leaves the previous winner in place.
    /// </summary>
    public FightGroupType Winner
    {
        set
        {
            if (value == FightGroupType.Attacker)
            {
                winnerCid = attackInfo.cid;
                winnerServerId = attackInfo.serverId;
            }
            else if(value == FightGroupType.Defenser)
            {
                winnerCid = defenderInfo.cid;
                winnerServerId = defenderInfo.serverId;
            }
        }
    }

    /// <summary>
    /// Binds each server reply, keyed by the two numbers, to its handler below. Clear removes the
    /// same pairs with the same delegates.
    /// </summary>
    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 16, OnSaveArenaFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 48, OnGetBeginArenaFight, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 33, S1221_GuildTDBeginFight, true);      
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 34, S1222_CommitTDFightResult, true);

        //金币赛
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 7, S1507_JinBiaoSaiBeginFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 8, S1508_JinBiaoSaiCommitFight, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 114, OnBeginSkyArenaFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 115, OnCommitSkyArenaFightResult, true);

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 50, S0a32_BeginPlunderFight, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 62, S0a3e_CommitGuildWarFight, true);

        //天梯竞技
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 181, S0bb5_BeginSearchLadderOpponent, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 182, S0bb6_BeginLadderArenaFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 183, S0bb7_CommitLadderArenaFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 194, S0bc2_GiveUpLadderArenaFight, true);
        //光荣挑战
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 11, OnBeginGloryArenaFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 12, SaveGloryArenaFightReview, true);

        //公会决赛PVP
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 85, S0a55_BeginGuildFinalFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 86, S0a55_CommitGuildFinalFight, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 68, S1744_BeginBarrierArenaFight, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 69, S1745_CommitBarrierArenaFight, true);

    }

    /// <summary>
    /// Mirrors Init pair for pair, so every handler Init adds is removed here.
    /// </summary>
    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 16, OnSaveArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 48, OnGetBeginArenaFight);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 33, S1221_GuildTDBeginFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 34, S1222_CommitTDFightResult);

        //金币赛
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 7, S1507_JinBiaoSaiBeginFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 8, S1508_JinBiaoSaiCommitFight);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 114, OnBeginSkyArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 115, OnCommitSkyArenaFightResult);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 50, S0a32_BeginPlunderFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 62, S0a3e_CommitGuildWarFight);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 181, S0bb5_BeginSearchLadderOpponent);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 182, S0bb6_BeginLadderArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 183, S0bb7_CommitLadderArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 194, S0bc2_GiveUpLadderArenaFight);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 11, OnBeginGloryArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 12, SaveGloryArenaFightReview);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 85, S0a55_BeginGuildFinalFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 86, S0a55_CommitGuildFinalFight);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 68, S1744_BeginBarrierArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 69, S1745_CommitBarrierArenaFight);

    }
    /// <summary>
    /// 守卫开启
    /// </summary>
    /// <returns></returns>
    public bool AttackerUnlockGuardian()
    {
        // True once the attacker's team level reaches the guardian unlock level; for example, team
        // level 30 against unlock level 30 passes.
        return attackInfo.teamLevel >= RefUnlockFunction.GetUnlockData(UnlockType.Guardian).UnlockLevel;
    }

    /// <summary>
    /// 攻击方被动技能列表
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, bool> AttackerPassiveSkillList()
    {
        // Needs the unlock level, a guardian and its data before asking for skills. Otherwise it
        // returns an empty dictionary, so callers get an empty dictionary rather than null.
        if(AttackerUnlockGuardian() && Singleton<ArenaCombatMgr>.Instance.attackGuardian != null && Singleton<ArenaCombatMgr>.Instance.attackGuardian.data != null)
        {
            return attackGuardian.PassiveSkillList();
        }

        return new Dictionary<int, bool>();
    }

    /// <summary>
    /// 守卫开启
    /// </summary>
    /// <returns></returns>
    public bool DefenderUnlockGuardian()
    {
        // Same level gate as the attacker check, applied to defenderInfo.teamLevel.
        return defenderInfo.teamLevel >= RefUnlockFunction.GetUnlockData(UnlockType.Guardian).UnlockLevel;
    }

    /// <summary>
    /// 防守方被动技能列表
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, bool> DefenderPassiveSkillList()
    {
        // Only the level gate is checked here before defenderGuardian is asked for its skills;
        // below that level the result is an empty dictionary.
        if(DefenderUnlockGuardian())
        {
            return defenderGuardian.PassiveSkillList();
        }

        return new Dictionary<int, bool>();
    }


    /// <summary>
    /// Overwrites all nine fight fields in one call, so one side can't be left over from an earlier
    /// fight. Callers pass either an ArenaInfo or an ArenaFightInfo for each side.
    /// </summary>
    public void RecordArenaOpponent(long _fightID, ArenaInfo _attackInfo, CardTeamData _attackTeam, RefGuildBuildingLevel _attckPvpBuilding, GuardianInfo _attackGuardian, ArenaInfo _defenderInfo, CardTeamData _defenderTeam, RefGuildBuildingLevel _defenderPvpBuilding,GuardianInfo _defenderGuardian)
    {
        fightID = _fightID;

        attackInfo = _attackInfo;
        attackTeam = _attackTeam;
        attackBuildingBuff = _attckPvpBuilding;
        attackGuardian = _attackGuardian;

        defenderInfo = _defenderInfo;
        defenderTeam = _defenderTeam;
        defenderBuildingBuff = _defenderPvpBuilding;
        defenderGuardian = _defenderGuardian;
    }

    /// <summary>
    /// Opens the combat window before the create message goes out. The Into* methods differ only in
    /// the window, the SendType and any extra arguments.
    /// </summary>
    public void IntoArenaDungeon()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
        Send.SendMsg(SendType.CreatArena, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }

    /// <summary>
    /// Same payload as IntoArenaDungeon, with the honor arena SendType.
    /// </summary>
    public void IntoHonorArenaDungeon()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
        Send.SendMsg(SendType.CreatHonorDungeon, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }


    

    /// <summary>
    /// Same payload as IntoArenaDungeon, with the friend arena SendType.
    /// </summary>
    public void IntoFriendArenaDungeon()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
        Send.SendMsg(SendType.CreatFriendArena, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }

    /// <summary>
    /// Private; reached only from OnBeginSkyArenaFight. This one opens the generic CombatWindow
    /// rather than ArenaCombatWindow.
    /// </summary>
    void IntoSkyArenaDungeon()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();
        Send.SendMsg(SendType.SKY_ARENA, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }

    /// <summary>
    /// Re-keys the enemy hp list by card sid so the dungeon can look up each card's hp. If two
    /// entries share a sid, the later one wins, and an empty list gives an empty map.
    /// </summary>
    public void IntoGuildWarPvpDungeon(int _levelID,List<core.TDMineInfo.tdCardInfo> _enemyHpList)
    {
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
        var dict = new Dictionary<long, core.TDMineInfo.tdCardInfo>();
        for (int i = 0, max = _enemyHpList.Count; i < max; i++)
        {
            dict[_enemyHpList[i].sid] = _enemyHpList[i];
        }
        Send.SendMsg(SendType.CreatGuildBattlePvp, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff, _levelID, dict);

    }

    /// <summary>
    /// Opens no window itself and sends only the team payload.
    /// </summary>
    public void IntoChampionshipDungenon()
    {
        Send.SendMsg(SendType.CreatTourment, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }

    /// <summary>
    /// Also sends fightRound so the dungeon knows which round to build. S0bb6 opens the window
    /// before calling this, while the round-advance path in S0bb7 does not.
    /// </summary>
    public void IntoLadderArenaDungeon()
    {
        Send.SendMsg(SendType.CreatLadderDungeon,attackTeam.recordBattle,attackTeam.recordReserve,attackBuildingBuff,defenderTeam.recordBattle,defenderTeam.recordReserve,defenderBuildingBuff,fightRound);
    }

    /// <summary>
    /// Guild finals PvP uses the standard arena window and the six-value payload.
    /// </summary>
    public void IntoGuildFinalPVPDungeon()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
        Send.SendMsg(SendType.CreatGuildFinalPvp, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }

    /// <summary>
    /// Barrier arena uses the standard arena window and the six-value payload.
    /// </summary>
    public void IntoBarrierArenaDungeon()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
        Send.SendMsg(SendType.CreatBarrierArena, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff, defenderTeam.recordBattle, defenderTeam.recordReserve, defenderBuildingBuff);
    }

    #region 消息处理

    /// <summary>
    /// Clears fightID first, whatever the result, so a later Send_SaveArenaFight without a new
    /// begin takes the local zero-reward path. On failure, the tooltip's callback returns to the
    /// city main window.
    /// </summary>
    void OnSaveArenaFight(NetworkPacket _msg)
    {
        S_SaveArenaFightReview.data data = _msg.GetPacketData<S_SaveArenaFightReview.data>();
        fightID = 0;
        if (data.success)
        {
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenArenaResultWindow(data.addScore, data.addGold, data.addExp,data.gcScore);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow, null,false);
        }
    }

    /// <summary>
    /// 勇者竞技场挑战结果
    /// </summary>
    /// <param name="_msg"></param>
    void SaveGloryArenaFightReview(NetworkPacket _msg)
    {
        S_SaveGloryArenaFightReview.data data = _msg.GetPacketData<S_SaveGloryArenaFightReview.data>();
        fightID = 0;
        if (data.result == WorldServerResult.SUCCESS)
        {
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenHonorArena(data.gcScore, HonorArenaMgr.Instance.beginFightRank, data.rank, data.prize, data.arenaScore);
        }
        else
        {
            // The failing enum's name is used as the language key for the tooltip text.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.result.ToString()), BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow, null, false);
        }
    }

    /// <summary>
    /// Reply to Send_BeginArenaFight. It starts the arena fight with the player's arena team once
    /// the defender's team is in the cache.
    /// </summary>
    void OnGetBeginArenaFight(NetworkPacket _msg)
    {
        S_BeginArenaFight.data data = _msg.GetPacketData<S_BeginArenaFight.data>();

        if (data.res == GeneralErrorResult.SUCCESS)
        {
            long defenderCid = data.defenderCid;
            // The defender's team is looked up by the selected server and the defender's cid; null
            // means it is not cached yet.
            CardTeamData cardTeam = OtherPlayerMgr.Instance.GetCardTeamData(PluginSingleton<PlayerInforMgr>.Instance.selectServer, defenderCid,TeamType.Arena);
            if (cardTeam != null)
            {
                // The opponent's ArenaFightInfo also supplies its guild building level and
                // guardian.
                ArenaFightInfo assistInfo = OtherPlayerMgr.Instance.GetArenaInfo(PluginSingleton<PlayerInforMgr>.Instance.selectServer, defenderCid);
                RecordArenaOpponent(data.fightId, ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.arenaTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
                    PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, assistInfo, cardTeam, assistInfo.pvpBuilding, assistInfo.guardianInfo);
                IntoArenaDungeon();
            }
            else
            {
                // Asks for the defender's info and adds a one-shot NGUI callback that runs this
                // handler again with the same packet. If the team is still missing, the same
                // request repeats.
                OtherPlayerMgr.Instance.Send_QueryOtherPlayerInfo(  PluginSingleton<PlayerInforMgr>.Instance.selectServer, data.defenderCid, TeamType.Arena);
                EventDelegate.Add(OtherPlayerMgr.Instance.GetPlayerInfoCall, () => { OnGetBeginArenaFight(_msg); }, true);
            }
        }
        else
        {
            //提示不能上阵
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CantAttendPVP"));
        }
    }

    

    /// <summary>
    /// Reply to Send_BeginTDPlunderFight. It sets up a guild defence attack against the mine being
    /// challenged.
    /// </summary>
    void S1221_GuildTDBeginFight(NetworkPacket _msg)
	{
		S_GuildTD_BeginFight.data data = _msg.GetPacketData<S_GuildTD_BeginFight.data>();
		// The failure message key is the result enum's name.
		if (data.result != GeneralErrorResult.SUCCESS)
		{
			GameMessage.ShowMessage(data.result.ToString());		
		}else{

            TDMineInfo tdMineInfo = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.TD_PVP);
			// tdTeams[0] is recorded as the defender, but the create message reads indices 0, 1
			// and 2, so the mine needs at least three defence teams or the indexing throws.
			TDDefenceTeam[] tdTeams = tdMineInfo.tdDefenceTeams;
			
			// Server hp values per defending card, keyed by sid. A repeated sid overwrites the
			// earlier entry.
			Dictionary<long,TDDfenceHp> hpInfoList = new Dictionary<long, TDDfenceHp>();
			for (int i = 0; i < data.cardHpList.cardHp.Count; i++)
			{
				TDDfenceHp tdDfenceHp = new TDDfenceHp();
				tdDfenceHp.SetData(data.cardHpList.cardHp[i]);
				hpInfoList[tdDfenceHp.sid] = tdDfenceHp;
			}			
			// The attacker uses the guild team, and the mine owner's info supplies the defender's
			// building and identity.
			RecordArenaOpponent(data.fightID, ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.guildTeam,PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo,
			                    		tdMineInfo.ownerInfo, tdTeams[0].team, tdMineInfo.ownerInfo.pvpBuilding, tdTeams[0].guardianInfo);

			// Sends three defender battle records and no defender reserve, plus the hp map, so the
			// dungeon can start the defenders at their stored hp.
			Send.SendMsg(SendType.CreatTDAttackDungeon, attackTeam.recordBattle, attackTeam.recordReserve, attackBuildingBuff
                , tdTeams[0].team.recordBattle, tdTeams[1].team.recordBattle, tdTeams[2].team.recordBattle, defenderBuildingBuff, hpInfoList);
		
		}
	}

	/// <summary>
	/// Reply to Send_CommitTDPlunderFightResult.
	/// </summary>
	void S1222_CommitTDFightResult(NetworkPacket _msg)
	{
        // Drops the reply unless a dungeon exists and has ended, so the result window never opens
        // over a running fight.
        if (Singleton<DungeonMgr>.Instance.CurDungeon == null || !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }
		S_GuildTD_CommitFightResult.data data = _msg.GetPacketData<S_GuildTD_CommitFightResult.data>();
		if (data.result != GeneralErrorResult.SUCCESS)
		{
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"),
                BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
		}else{
          
            // Win or loss comes from the fightResult stored before the commit was sent, not from
            // the reply.
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenAttackTDResultWindow(fightResult == FightResult.SUCCESS, data.prize);
			if(fightResult == FightResult.SUCCESS)
			{
				TDMineInfo tdMine = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.TD_PVP);
                // On a win the challenged mine's id is set to 0.
                tdMine.mineId = 0;
			}
		}	
	}


    /// <summary>
    /// 请求金币赛挑战结果
    /// </summary>
    /// <param name="_msg"></param>
    void S1507_JinBiaoSaiBeginFight(NetworkPacket _msg)
    {
        S_JinBiaoSaiBeginFight.data data = _msg.GetPacketData<S_JinBiaoSaiBeginFight.data>();

        if (data.result != GeneralErrorResult.SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
        }
        else
        {
            var championship = ChampionshipMgr.Instance.GetCurrentGroupInfo();
            // Without a current group the reply is dropped silently.
            if (championship == null) return;
            var defender=championship.GetDefender();
            CardTeamData cardTeam = OtherPlayerMgr.Instance.GetCardTeamData(defender.serverId, defender.cid,TeamType.Arena);
			if (cardTeam != null)
			{
                ArenaFightInfo assistInfo = OtherPlayerMgr.Instance.GetArenaInfo(defender.serverId,defender.cid);
                // If the room has its own entry for the defender, that name replaces the cached
                // one.
                var championshipPlayerInfo = ChampionshipMgr.Instance.roomInfo.GetArenaInfo(defender);

                if (championshipPlayerInfo != null)
                {
                    assistInfo.name = championshipPlayerInfo.name;
                }
			    var myChampionshipInfo = ChampionshipMgr.Instance.playerInfo;
                // The fight id recorded here is roomNo plus groupNo, not a server fight id; for
                // example, room 12 and group 3 give 15.
                long customerId = myChampionshipInfo.roomNo + (int)myChampionshipInfo.groupNo;
			    RecordArenaOpponent(customerId, ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.arenaTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
			                    PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, assistInfo, cardTeam, assistInfo.pvpBuilding, assistInfo.guardianInfo);
				IntoChampionshipDungenon();
			}
			else
			{
                OtherPlayerMgr.Instance.Send_QueryOtherPlayerInfo(defender.serverId, defender.cid, TeamType.Arena);
                // Same one-shot retry as the arena handler, keyed by the defender's server and
                // cid.
                EventDelegate.Add(OtherPlayerMgr.Instance.GetPlayerInfoCall, () => { S1507_JinBiaoSaiBeginFight(_msg); }, true);
            }
            
        }
    }

    /// <summary>
    /// 金币赛挑战结果
    /// </summary>
    /// <param name="_msg"></param>
    void S1508_JinBiaoSaiCommitFight(NetworkPacket _msg)
    {
        S_JinBiaoSaiCommitFight.data data = _msg.GetPacketData<S_JinBiaoSaiCommitFight.data>();

        if (data.result != GeneralErrorResult.SUCCESS)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.result.ToString())
                , BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        }
        else
        {
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenTournament(data.gcScore);
        }
    }

    /// <summary>
    /// 开始天空竞技场挑战
    /// </summary>
    /// <param name="_msg"></param>
    void OnBeginSkyArenaFight(NetworkPacket _msg)
    {
        
        S_BeginTJArenaFight.data data = _msg.GetPacketData<S_BeginTJArenaFight.data>();
        if (data.ret == GeneralErrorResult.SUCCESS )
        {
            long defenderCid = data.defenderCid;
            CardTeamData cardTeam = OtherPlayerMgr.Instance.GetCardTeamData(PluginSingleton<PlayerInforMgr>.Instance.selectServer, defenderCid,TeamType.Arena);
			if (cardTeam != null)
			{
				ArenaFightInfo assistInfo = OtherPlayerMgr.Instance.GetArenaInfo(PluginSingleton<PlayerInforMgr>.Instance.selectServer, defenderCid);
                RecordArenaOpponent(data.fightId, ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.normalTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID()
                    ,PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, assistInfo, cardTeam, assistInfo.pvpBuilding, assistInfo.guardianInfo);
				IntoSkyArenaDungeon();
			}else{
                OtherPlayerMgr.Instance.Send_QueryOtherPlayerInfo(PluginSingleton<PlayerInforMgr>.Instance.selectServer, data.defenderCid, TeamType.Arena);
                // One-shot retry: this handler runs again with the same packet once the opponent
                // info arrives.
                EventDelegate.Add(OtherPlayerMgr.Instance.GetPlayerInfoCall, () => { OnBeginSkyArenaFight(_msg); }, true);
            }
        }
        else
        {   //提示不能上阵
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CantAttendPVP"));
        }
    }

    /// <summary>
    /// 返回天空竞技场的挑战结果
    /// </summary>
    /// <param name="_msg"></param>
    void OnCommitSkyArenaFightResult(NetworkPacket _msg)
    {
        S_CommitTJArenaFightResult.data data = _msg.GetPacketData<S_CommitTJArenaFightResult.data>();

        if (data.ret == GeneralErrorResult.SUCCESS)
        {
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenSkyArenaResultWindow(data);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"),
                BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        }
    }


	/// <summary>
	/// 请求笼城之战挑战结果
	/// </summary>
	/// <param name="_msg"></param>
	void S0a32_BeginPlunderFight(NetworkPacket _msg)
	{
		S_GuildWar_BeginPlunderFight.data data = _msg.GetPacketData<S_GuildWar_BeginPlunderFight.data>();
		
		if (data.ret != GeneralErrorResult.SUCCESS)
		{
			GameMessage.ShowMessage(data.ret.ToString());
		}
		else
		{
			// Stored before branching, so the commit can send this id in either mode.
			fightID = data.fightId;			
			StrongHoldInfo strongHoldInfo = PluginSingleton<GuildWarMgr>.Instance.GetStrongHoldInfo(data.id);
			
			if(GuildPlunderPrepareWindow.type == GuildPlunderPrepareWindow.PointType.Normal)
			{
				// Counts consecutive plunder fights; S0a3e compares this count with
				// GuildWarMaxFightRound.
				PluginSingleton<GuildWarMgr>.Instance.fightCount++;
				// The defender team comes straight from the packet, so this mode needs no cache
				// lookup or retry.
				OtherPlayerTeamData teamData = new OtherPlayerTeamData(TeamType.GuildWar);
				teamData.SetData(data.teamInfo);
				RecordArenaOpponent(data.fightId,ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.normalTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
				                    PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, teamData.fightInfo, teamData.teamData, teamData.fightInfo.pvpBuilding, teamData.fightInfo.guardianInfo);
				// The stronghold's plunder level id and the server's card hp list decide the PvP
				// dungeon.
				IntoGuildWarPvpDungeon(strongHoldInfo.strongHold.PlunderLevelID, data.cardHpList);
			}
			else if(GuildPlunderPrepareWindow.type == GuildPlunderPrepareWindow.PointType.EmptyFight)
			{
				// EmptyFight opens a PvE level by its id and records no opponent.
				WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();
				Send.SendMsg(SendType.CreatGuildBattlePve,strongHoldInfo.strongHold.EmptyLevelID);
			}
			
		}
	}
	
	/// <summary>
	/// 笼城之战挑战结果
	/// </summary>
	/// <param name="_msg"></param>
	void S0a3e_CommitGuildWarFight(NetworkPacket _msg)
	{
		S_GuildWar_CommitFightRecord.data data = _msg.GetPacketData<S_GuildWar_CommitFightRecord.data>();
		if (data.ret != GeneralErrorResult.SUCCESS)
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.ret.ToString()),
				BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
		}
		else
		{
			if(GuildPlunderPrepareWindow.type == GuildPlunderPrepareWindow.PointType.Normal)
			{
				// Prize and activity build up over the chain, so the final window shows totals for
				// every fight in it.
				PluginSingleton<GuildWarMgr>.Instance.prize.AddRange(data.prize);
				PluginSingleton<GuildWarMgr>.Instance.activity += (int)data.activity;
               
                // new Dictionary copies the two damage maps, so the record keeps its own key sets
                // apart from DungeonMgr's. The last argument marks a win when result is 1.
                PluginSingleton<GuildWarMgr>.Instance.damageRecordList.Add(new DamageRecordInfo(attackInfo.name, defenderInfo.name, string.Empty, string.Empty, ArenaCombatMgr.Instance.attackTeam.GetTeamPower(),
                    ArenaCombatMgr.Instance.defenderTeam.GetTeamPower(), new Dictionary<int, DamageInfo>(DungeonMgr.Instance.attackerDamageList), new Dictionary<int, DamageInfo>(DungeonMgr.Instance.defenderDamageList), data.result == 1));
				if (data.result == 1)
				{
					// Time left until the current stage ends, measured from local time.
					TimeSpan dueTime = PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.stageDueTime.Subtract(DateTime.Now);
					// The chain stops after the maximum fight count, a final team, or less than 3
					// minutes left. For example, with fightCount 2, a maximum of 3, finalTeam 0
					// and 10 minutes left, the next begin is sent.
					if(PluginSingleton<GuildWarMgr>.Instance.fightCount >= PluginSingleton<GeneralDefine>.Instance.GuildWarMaxFightRound || data.finalTeam >0 || dueTime.TotalMinutes<3)
					{
						BaseWindowWrapper<ArenaResultWindow>.instance.OpenGuildBattlePvp(true, PluginSingleton<GuildWarMgr>.Instance.prize, PluginSingleton<GuildWarMgr>.Instance.activity);
					}
					else
					{
						// Asks for the next fight at the same stronghold, and its reply comes back
						// through S0a32.
						Send_BeginPlunderFight(GuildPlunderPrepareWindow.strongHoldInfo.id);
					}
				}
				else
				{
					// A loss ends the chain and shows the totals collected so far.
					BaseWindowWrapper<ArenaResultWindow>.instance.OpenGuildBattlePvp(false, PluginSingleton<GuildWarMgr>.Instance.prize, PluginSingleton<GuildWarMgr>.Instance.activity);
				}
			}
			else if(GuildPlunderPrepareWindow.type == GuildPlunderPrepareWindow.PointType.EmptyFight)
			{
				// EmptyFight shows the PvE result with this fight's prize, damage and activity.
				BaseWindowWrapper<GuildLevelResultWindow>.instance.OpenGuildWarResult(data.prize, data.damage, data.activity);
			}
		}
    }
    /// <summary>
    /// 搜索天梯对手
    /// </summary>
    /// <param name="_msg"></param>
    void S0bb5_BeginSearchLadderOpponent(NetworkPacket _msg)
    {
        S_LadderArena_BeginSearch.data data = _msg.GetPacketData<S_LadderArena_BeginSearch.data>();
        if (data.ret == GeneralErrorResult.SUCCESS)
        {
            fightID = data.fightID;

            LadderArenaInfo info = new LadderArenaInfo();
            info.SetData(data.opponentInfo);
            // Loads the opponent's teams, cards, equipment, camps, guild level and guardian into
            // LadderArenaMgr, and the team lists are read from it next.
            PluginSingleton<LadderArenaMgr>.Instance.RefreshOtherTeamDetail(data.fightInfo.teamList, data.fightInfo.cardList, data.fightInfo.equipList, data.fightInfo.campList, data.fightInfo.guildPVPLv, data.fightInfo.guardianInfo, info);

            // These locals hide the fields of the same name. With fightRound 1 both indexes are 0,
            // and RecordArenaOpponent then writes the fields.
            CardTeamData attackTeam=PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[fightRound-1];
            CardTeamData defenderTeam = PluginSingleton<LadderArenaMgr>.Instance.otherTeamList[fightRound-1];
            RecordArenaOpponent(fightID, PluginSingleton<LadderArenaMgr>.Instance.ladderInfo, attackTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(), 
                PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, info, defenderTeam, PluginSingleton<LadderArenaMgr>.Instance.otherPvpBuilding, 
                PluginSingleton<LadderArenaMgr>.Instance.otherGuardianInfo);
        }
        else
        {
            // A failed search clears the id, so a later Send_BeginLadderArenaFight sends 0.
            fightID = 0;
        }
        // The search window opens whether or not the search succeeded.
        BaseWindowWrapper<TeamArenaSearchWindow>.Open();
    }
    
    /// <summary>
    /// 开始天梯竞技场挑战
    /// </summary>
    /// <param name="_msg"></param>
    void S0bb6_BeginLadderArenaFight(NetworkPacket _msg)
    {
        S_LadderArena_BeginFight.data data = _msg.GetPacketData<S_LadderArena_BeginFight.data>();
        if (data.ret == GeneralErrorResult.SUCCESS)
        {
            // The id from the begin reply replaces the one saved from the search.
            fightID = data.fightID;

            WindowManager.Instance.OpenAndRecordAllOpen<ArenaCombatWindow>();
            IntoLadderArenaDungeon();
        }
        else
        {   
            GameMessage.ShowMessage(data.ret.ToString());
           
        }
       
    }

    /// <summary>
    /// 天梯竞技场挑战
    /// </summary>
    /// <param name="_msg"></param>
    void S0bb7_CommitLadderArenaFight(NetworkPacket _msg)
    {
        S_LadderArena_CommitRoundResult.data data = _msg.GetPacketData<S_LadderArena_CommitRoundResult.data>();
        if (data.ret == GeneralErrorResult.SUCCESS)
        {
           
            // The record's win flag comes from the locally stored fightResult, while the branches
            // below follow the server's data.fightResult.
            PluginSingleton<LadderArenaMgr>.Instance.damageRecordList.Add(new DamageRecordInfo(attackInfo.name, defenderInfo.name, LoginMgr.Instance.GetIdAndServerName(attackInfo.serverId), LoginMgr.Instance.GetIdAndServerName(defenderInfo.serverId), ArenaCombatMgr.Instance.attackTeam.GetTeamPower(), ArenaCombatMgr.Instance.defenderTeam.GetTeamPower(), new Dictionary<int, DamageInfo>(DungeonMgr.Instance.attackerDamageList), new Dictionary<int, DamageInfo>(DungeonMgr.Instance.defenderDamageList), fightResult == FightResult.SUCCESS));

            if (data.fightResult == 1)
            {
               
                if (ladderFightType == 1)
                {
                    BaseWindowWrapper<ArenaResultWindow>.instance.OpenFriendArenaResultWindow(true);
                }
                else
                {
                    BaseWindowWrapper<ArenaResultWindow>.instance.OpenLadderResult(true, data);
                }
               
            }
            else if (data.fightResult == 2)
            {
                if (ladderFightType == 1)
                {
                    BaseWindowWrapper<ArenaResultWindow>.instance.OpenFriendArenaResultWindow(false);
                }
                else
                {
                    BaseWindowWrapper<ArenaResultWindow>.instance.OpenLadderResult(false, data);
                }

               
            }
            else if (data.fightResult == 0)
            {
                // Moves to the next round and reuses the current defenderInfo. For example, round
                // 1 becomes 2, and both team lists are read at index 1.
                fightRound += 1;
                int round = fightRound;
                CardTeamData attackTeam = PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[round-1];
                CardTeamData defenderTeam = PluginSingleton<LadderArenaMgr>.Instance.otherTeamList[round-1];
                RecordArenaOpponent(fightID, PluginSingleton<LadderArenaMgr>.Instance.ladderInfo, attackTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
					PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, 
                    defenderInfo, defenderTeam, PluginSingleton<LadderArenaMgr>.Instance.otherPvpBuilding,
                    PluginSingleton<LadderArenaMgr>.Instance.otherGuardianInfo);

                // Sends the next round's create message without opening a window.
                IntoLadderArenaDungeon();
            }
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.ret.ToString()),
               BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        }
       
    }

    /// <summary>
    /// 放弃天梯竞技场挑战
    /// </summary>
    /// <param name="_msg"></param>
    void S0bc2_GiveUpLadderArenaFight(NetworkPacket _msg)
    {
        S_LadderArena_GiveUp.data data = _msg.GetPacketData<S_LadderArena_GiveUp.data>();

        if (data.ret == GeneralErrorResult.SUCCESS)
        {
            // Asks for fresh ladder info so the ladder screens show the state after giving up.
            PluginSingleton<LadderArenaMgr>.Instance.Send_QueryLadderArenaInfo();

            if (ladderFightType == 1)
            {
                BaseWindowWrapper<ArenaResultWindow>.instance.OpenFriendArenaResultWindow(false);
            }
            else
            {
                // Copies the give-up fields into a round-result object so OpenLadderResult can
                // show them in the same layout as a normal round result.
                S_LadderArena_CommitRoundResult.data commitData = new S_LadderArena_CommitRoundResult.data();
                commitData.fightResult = data.fightResult;
                commitData.progressBefore = data.progressBefore;
                commitData.progressNow = data.progressNow;
                commitData.rankBefore = data.rankBefore;
                commitData.rankNow = data.rankNow;
                commitData.ret = data.ret;
                commitData.seasonWin = data.seasonWin;
                commitData.winRate = data.winRate;
                commitData.scoreBefore = data.scoreBefore;
                commitData.scoreNow = data.scoreNow;
                BaseWindowWrapper<ArenaResultWindow>.instance.OpenLadderResult(false, commitData);
            }

        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.ret.ToString()),
               BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        }
       
    }

    /// <summary>
    /// Reply to Send_BeginGuildFinalFight. The opponent comes from the reply's server and player
    /// ids.
    /// </summary>
    void S0a55_BeginGuildFinalFight(NetworkPacket _msg)
    {
        S_GuildFinals_BeginPVPFight.data data = _msg.GetPacketData<S_GuildFinals_BeginPVPFight.data>();

        if (data.res == GeneralErrorResult.SUCCESS )
        {
            var serverId = data.serverId;
            var playerId = data.playerId;
            CardTeamData cardTeam = OtherPlayerMgr.Instance.GetCardTeamData(data.serverId, data.playerId,TeamType.Arena);
            if (cardTeam != null)
            {
                ArenaFightInfo assistInfo = OtherPlayerMgr.Instance.GetArenaInfo(serverId, playerId);
                RecordArenaOpponent(data.fightID, ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.arenaTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
                    PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, assistInfo, cardTeam, assistInfo.pvpBuilding, assistInfo.guardianInfo);
                IntoGuildFinalPVPDungeon();
            }
            else
            {
                OtherPlayerMgr.Instance.Send_QueryOtherPlayerInfo(  serverId, playerId, TeamType.Arena);
                // One-shot retry with the same packet once the opponent's info has been loaded.
                EventDelegate.Add(OtherPlayerMgr.Instance.GetPlayerInfoCall, () => { S0a55_BeginGuildFinalFight(_msg); }, true);
            }
        }
        else
        {
            GameMessage.ShowMessage(data.res.ToString());
        }
    }


    /// <summary>
    /// Reply to Send_CommitGuildFinalFight. result 1 is passed as a win, along with the prize, kill
    /// count and score change.
    /// </summary>
    void S0a55_CommitGuildFinalFight(NetworkPacket _msg)
    {
        S_GuildFinals_CommitPVPFight.data data = _msg.GetPacketData<S_GuildFinals_CommitPVPFight.data>();
        if (data.ret == GeneralErrorResult.SUCCESS )
        {
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenGuildFinalPvp(data.result == 1, data.prize, data.killCount, data.preScore,data.nowScore);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.ret.ToString()),
               BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        }
    }

    /// <summary>
    /// 开始闯关竞技挑战
    /// </summary>
    /// <param name="_msg"></param>
    void S1744_BeginBarrierArenaFight(NetworkPacket _msg)
    {
        S_RichRiskBeginFight.data data = _msg.GetPacketData<S_RichRiskBeginFight.data>();

        if (data.rslt == RichRiskResult.SUCCESS)
        {
            long defenderCid = PluginSingleton<RichRiskMgr>.Instance.currentNode.avatar.cid;
            // This mode looks the team up on LoginMgr's selected server.
            CardTeamData cardTeam = OtherPlayerMgr.Instance.GetCardTeamData(LoginMgr.Instance.selectServer, defenderCid, TeamType.Arena);
            if (cardTeam != null)
            {
                ArenaFightInfo assistInfo = OtherPlayerMgr.Instance.GetArenaInfo(LoginMgr.Instance.selectServer, defenderCid);
                // Records fight id 0; the barrier commit sends no fight id.
                RecordArenaOpponent(0, ArenaMgr.Instance.playerArenaInfo, PluginSingleton<CardTeamMgr>.Instance.barrierArenaTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
                    PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, assistInfo, cardTeam, assistInfo.pvpBuilding, assistInfo.guardianInfo);
                IntoBarrierArenaDungeon();
            }
            else
            {
                OtherPlayerMgr.Instance.Send_QueryOtherPlayerInfo(LoginMgr.Instance.selectServer, defenderCid, TeamType.Arena);
                // One-shot retry with the same packet after the opponent info query.
                EventDelegate.Add(OtherPlayerMgr.Instance.GetPlayerInfoCall, () => { S1744_BeginBarrierArenaFight(_msg); }, true);
            }
        }
        else
        {
            GameMessage.ShowMessage(data.rslt.ToString());
        }
    }

    /// <summary>
    /// 闯关竞技挑战结果
    /// </summary>
    /// <param name="_msg"></param>
    void S1745_CommitBarrierArenaFight(NetworkPacket _msg)
    {
        S_RichRiskCommitFight.data data = _msg.GetPacketData<S_RichRiskCommitFight.data>();
        if (data.rslt == RichRiskResult.SUCCESS)
        {
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenBarrierArena(data.score);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(data.rslt.ToString()),
               BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        }
    }
	#endregion
    #region 消息发送
    /// <summary>
    /// 开始竞技场挑战战斗
    /// </summary>
    public void Send_BeginArenaFight(long _cid)
    {
        Launch.session.Send(make_C0630_BeginArenaFight.Make(_cid));
    }

    /// <summary>
    /// Builds the review from the recorded attacker and defender infos, their team powers and the
    /// current damage lists, so RecordArenaOpponent must have run first. _result follows the
    /// callers' mapping of 0 for a win and 1 for anything else.
    /// </summary>
    core.FightReviewInfo.data GetFightReviewInfo(int _result)
    {
        core.FightReviewInfo.data fightReviewInfo = new core.FightReviewInfo.data();
        fightReviewInfo.refId = 100000;
        fightReviewInfo.result = _result;

        //进攻方

        core.FightReviewInfo.factionSideInfo challenger = new core.FightReviewInfo.factionSideInfo();
        challenger.cid = attackInfo.cid;
        challenger.name = attackInfo.name;
        // The score is narrowed to int for the review field.
        challenger.score = (int)attackInfo.score;
        challenger.icon = attackInfo.icon;
        challenger.teamLevel = attackInfo.teamLevel;
        challenger.vipLv = attackInfo.vipLevel;
        challenger.guildName = attackInfo.guildName;
        challenger.serverId = attackInfo.serverId;
        challenger.power = attackTeam.GetTeamPower();
        fightReviewInfo.challenger = challenger;

        //防守方
        core.FightReviewInfo.factionSideInfo defender = new core.FightReviewInfo.factionSideInfo();
        defender.cid = defenderInfo.cid;
        defender.name = defenderInfo.name;
        defender.score = (int)defenderInfo.score;
        defender.icon = defenderInfo.icon;
        defender.teamLevel = defenderInfo.teamLevel;
        defender.vipLv = defenderInfo.vipLevel;
        defender.guildName = defenderInfo.guildName;
        defender.serverId = defenderInfo.serverId;
        defender.power = defenderTeam.GetTeamPower();
        fightReviewInfo.defender = defender;

        //伤害信息

        core.SimpleFightReview.data damageInfo = new core.SimpleFightReview.data();

        // Attacker items come first, then defender items.
        damageInfo.items.AddRange(GetDamageInfoList());
        fightReviewInfo.damageInfo = damageInfo;

        return fightReviewInfo;
    }

    /// <summary>
    /// 保存竞技挑战结果
    /// </summary>
    public void Send_SaveArenaFight(int _result,List<core.FightCheck.data> checks)
    {
        BaseWindowWrapper<ArenaResultWindow>.instance.result = _result;
        // With no server fight the result is shown locally: the defender is taken as the winner
        // and all rewards are zero.
        if (fightID != 0)
        {

            Launch.session.Send(make_C0610_SaveArenaFightReview.Make(fightID, GetFightReviewInfo(_result),checks));
        }
        else
        {
            Winner = FightGroupType.Defenser;
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenArenaResultWindow(0, 0, 0,0);
        }
    }

	/// <summary>
	/// 提交笼城之战挑战结果
	/// </summary>
	/// <param name="_result"></param>
	public void Send_CommitGuildWarFight(FightResult _result,List<core.FightCheck.data> _checks, List<core.TDMineInfo.tdCardInfo> hpInfoList)
	{
	    fightResult = _result;
	    BaseWindowWrapper<ArenaResultWindow>.instance.result = _result == FightResult.SUCCESS ? 0 : 1;
		Launch.session.Send(make_C0a3e_GuildWar_CommitFightRecord.Make(fightID, _result, GetFightReviewInfo(_result == FightResult.SUCCESS ? 0 :1), _checks, hpInfoList));
	}

    /// <summary>
    /// Same pattern as Send_SaveArenaFight, for the glory arena. Without a fight id, the window
    /// shows the starting rank as both the old and the new rank, with zero rewards.
    /// </summary>
    public void SendHonorArenaResult(int _result, List<core.FightCheck.data> checks)
    {
        BaseWindowWrapper<ArenaResultWindow>.instance.result = _result;
        if (fightID != 0)
        {

            Session.session.Send(make_C170c_SaveGloryArenaFightReview.Make(fightID, GetFightReviewInfo(_result), checks));
        }
        else
        {
            Winner = FightGroupType.Defenser;
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenHonorArena(0, HonorArenaMgr.Instance.beginFightRank, HonorArenaMgr.Instance.beginFightRank, 0, 0);
        }
    }

    /// <summary>
    /// 天梯竞技场返回结果
    /// </summary>
    /// <param name="_result"></param>
    public void SendLadderArenaResult(FightResult _result,List<core.FightCheck.data> checks)
    {
        fightResult = _result;
        BaseWindowWrapper<ArenaResultWindow>.instance.result = _result == FightResult.SUCCESS ? 0 : 1;
        Launch.session.Send(
            make_C0bb7_LadderArena_CommitRoundResult.Make((int)fightID, fightRound, _result,
                GetFightReviewInfo(_result == FightResult.SUCCESS ? 0 : 1), checks));
    }

    /// <summary>
    /// Closes the rival window, flags the give-up, and records a loss before sending. The reply
    /// goes to S0bc2.
    /// </summary>
    public void SendLadderArenaGiveUp()
    {
        BaseWindowWrapper<TeamArenaRivalWindow>.Close();
        PluginSingleton<LadderArenaMgr>.Instance.giveUp = true;
        fightResult = FightResult.FAILD;
        Launch.session.Send(
            make_C0bc2_LadderArena_GiveUp.Make((int)fightID));
    }
    /// <summary>
    /// Converts both damage dictionaries into review items, with camp 0 for the attacker and camp 1
    /// for the defender; empty dictionaries give an empty list.
    /// </summary>
    public List<core.FightReviewItem.data> GetDamageInfoList()
    {
        List<core.FightReviewItem.data> items = new List<core.FightReviewItem.data>();

        foreach (DamageInfo data in DungeonMgr.Instance.attackerDamageList.Values)
        {
            items.Add(GetFightReviewItem(data, 0));
        }

        foreach (DamageInfo data in DungeonMgr.Instance.defenderDamageList.Values)
        {
            items.Add(GetFightReviewItem(data, 1));
        }
        return items;
    }

    /// <summary>
    /// Copies card id, quality, star, level and damage from one DamageInfo into a review item
    /// tagged with the given camp.
    /// </summary>
    core.FightReviewItem.data GetFightReviewItem(DamageInfo damageInfo, int camp)
    {
        core.FightReviewItem.data data = new core.FightReviewItem.data()
        {
            camp = camp,
            cardId = damageInfo.cardId,
            quality = damageInfo.cardInfo.quality,
            star = damageInfo.cardInfo.starLevel,
            level = damageInfo.cardInfo.level,
            damage = damageInfo.resultValue
        };

        return data;
    }

	/// <summary>
	/// Targets the challenged mine's owner and mine id with the chosen mercenary. The reply goes to
	/// S1221.
	/// </summary>
	public void Send_BeginTDPlunderFight(long _mercenarySid)
	{
		TDMineInfo mineInfo = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.TD_PVP);
		Launch.session.Send(make_C1221_GuildTD_BeginFight.Make(mineInfo.ownerInfo.cid, mineInfo.mineId, _mercenarySid));
	}
	
	/// <summary>
	/// Stores the outcome for S1222, which reads it when the reply arrives.
	/// </summary>
	public void Send_CommitTDPlunderFightResult(FightResult _fightResult, List<core.FightCheck.data> _checks, List<core.TDMineInfo.tdCardInfo> _cardHpList)
	{
        fightResult = _fightResult;
		TDMineInfo mineInfo = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.TD_PVP);
		MercenaryCard mercenaryCard = PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistMercenaryCard();
		// 0 is sent when the guild team has no mercenary card.
		long mercenarySID = mercenaryCard != null ? mercenaryCard.sId : 0;
		
		// Battle ids come first, then reserve ids; the list is added to the mine's used cards and
		// also sent to the server.
		List<long> copyCardList = new List<long>();
		copyCardList.AddRange(PluginSingleton<CardTeamMgr>.Instance.guildTeam.GetBattle());
		copyCardList.AddRange(PluginSingleton<CardTeamMgr>.Instance.guildTeam.GetReserve());
		mineInfo.useCards.AddRange(copyCardList);
		// Wraps the hp entries in the list type the message needs.
		core.TDMineInfo.tdCardList cardHpList = new core.TDMineInfo.tdCardList();
		cardHpList.cardHp.AddRange(_cardHpList);
	    BaseWindowWrapper<ArenaResultWindow>.instance.result = _fightResult == FightResult.SUCCESS ? 0 : 1;
		Launch.session.Send(make_C1222_GuildTD_CommitFightResult.Make(fightID, mineInfo.ownerInfo.cid, mineInfo.mineId, _fightResult, mercenarySID, copyCardList, _checks, cardHpList,GetFightReviewInfo(_fightResult == FightResult.SUCCESS ? 0 :1)));
	}

    /// <summary>
    /// Sends the championship result without a fight id. The reply goes to S1508.
    /// </summary>
    public void Send_C1508_JinBiaoSaiCommitFight(FightResult _fightResult, List<core.FightCheck.data> _checks)
    {
        fightResult = _fightResult;
        BaseWindowWrapper<ArenaResultWindow>.instance.result = _fightResult == FightResult.SUCCESS ? 0 : 1;
        Launch.session.Send(make_C1508_JinBiaoSaiCommitFight.Make(_fightResult, _checks, GetFightReviewInfo(_fightResult == FightResult.SUCCESS ? 0 : 1)));
    }
    /// <summary>
    /// WIN maps to 0 and anything else to 1; the raw result is also kept in SkyArenaMgr.
    /// </summary>
    public void SendCommitSkyArenaFightResult(TJArenaFightResult _result, List<core.FightCheck.data> checks) 
    {
        BaseWindowWrapper<ArenaResultWindow>.instance.result = _result == TJArenaFightResult.WIN ? 0 : 1;
		SkyArenaMgr.Instance.result = _result;
        Launch.session.Send(make_C0673_CommitTJArenaFightResult.Make(fightID,_result,checks));

    }
    /// <summary>
    /// Called by the UI and by S0a3e to chain the next plunder fight. The reply goes to S0a32.
    /// </summary>
    public void Send_BeginPlunderFight(int _id)
    {
        Launch.session.Send(make_C0a32_GuildWar_BeginPlunderFight.Make(_id));

    }
    /// <summary>
    /// Sends an empty review and an empty hp list, and unlike the three-argument overload it leaves
    /// fightResult and the window's result as they are.
    /// </summary>
    public void Send_CommitGuildWarFight(FightResult _result, List<core.FightCheck.data> _checks)
    {
        Launch.session.Send(make_C0a3e_GuildWar_CommitFightRecord.Make(fightID, _result, new core.FightReviewInfo.data(), _checks, new List<core.TDMineInfo.tdCardInfo>()));
    }

    /// <summary>
    /// Stores the type before sending, so the ladder result handlers can pick the right window.
    /// </summary>
    public void Send_BeginSearchLadderOpponent(int _type)
    {
        ladderFightType = _type;
        Launch.session.Send(make_C0bb5_LadderArena_BeginSearch.Make(_type));
    }

    public void Send_BeginLadderArenaFight()
    {
        // Uses the id stored by S0bb5, or 0 if the search failed.
        Launch.session.Send(make_C0bb6_LadderArena_BeginFight.Make((int)fightID));
    }

    /// <summary>
    /// The reply goes to S0a55_BeginGuildFinalFight.
    /// </summary>
    public void Send_BeginGuildFinalFight(long _guildId, int _serverId, long _playerId)
    {
        Launch.session.Send(make_C0a55_GuildFinals_BeginPVPFight.Make(_guildId, _serverId, _playerId));
    }

    public void Send_CommitGuildFinalFight(FightResult _result, int _killCount, List<core.FightCheck.data> _checks)
    {
        // The reply goes to S0a55_CommitGuildFinalFight.
        Launch.session.Send(make_C0a56_GuildFinals_CommitPVPFight.Make((long)fightID, _result, _killCount, GetFightReviewInfo(_result == FightResult.SUCCESS ? 0 : 1), _checks));
    }

    public void Send_RichRiskBeginFight()
    {
        // The reply goes to S1744_BeginBarrierArenaFight.
        Launch.session.Send(make_C1744_RichRiskBeginFight.Make());
    }

    public void Send_RichRiskCommitFight(int result)
    {
        // Sends only the integer result. The reply goes to S1745_CommitBarrierArenaFight.
        Launch.session.Send(make_C1745_RichRiskCommitFight.Make(result));
    }
    /// <summary>
    /// 开始勇者竞技场挑战
    /// </summary>
    /// <param name="_msg"></param>
    void OnBeginGloryArenaFight(NetworkPacket _msg)
    {
        // Reply to the glory arena begin request, which uses honor arena teams and the defender's
        // own server id.
        S_BeginGloryArenaFight.data data = _msg.GetPacketData<S_BeginGloryArenaFight.data>();
     
        switch (data.result)
        {
            case WorldServerResult.SUCCESS:
                long defenderCid = data.defenderCid;
                int serverId = data.defenderSid;
                // The lookup uses the HonorArena team type with an extra flag, unlike the other
                // modes.
                CardTeamData cardTeam = OtherPlayerMgr.Instance.GetCardTeamData(serverId, defenderCid, TeamType.HonorArena,true);
                if (cardTeam != null)
                {
                    ArenaFightInfo assistInfo = OtherPlayerMgr.Instance.GetArenaInfo(serverId, defenderCid);
                    RecordArenaOpponent(data.fightId, HonorArenaMgr.Instance.playerHonorInfo, PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam, PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(),
                        PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo, assistInfo, cardTeam, assistInfo.pvpBuilding, assistInfo.guardianInfo);
                    IntoHonorArenaDungeon();
                }
                else
                {
                    OtherPlayerMgr.Instance.Send_QueryOtherPlayerInfo(serverId, defenderCid, TeamType.HonorArena);
                    EventDelegate.Add(OtherPlayerMgr.Instance.GetPlayerInfoCall, () => { OnBeginGloryArenaFight(_msg); }, true);
                }
                // Runs on both the cached and the retry path, so the starting rank is saved now
                // and saved again when the handler runs a second time. SaveGloryArenaFightReview
                // compares the new rank against it.
                HonorArenaMgr.Instance.beginFightRank = HonorArenaMgr.Instance.arenaPlayerInfo.rank;
                break;
            // When the opponent has changed, the player's glory arena info is requested again
            // before the notice is shown.
            case WorldServerResult.GAWN_OTHER_CHANGED://对手信息发生改变
                HonorArenaMgr.Instance.SendGetGloryArenaPlayerInfo();
                GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.ARENA);
                break;
            // Any other result is shown as an arena notice keyed by the enum name.
            default:
                GameMessage.ShowSystemNoticeEx(data.result.ToString(), MessageWindowType.ARENA);
                break;
        }
    }
    #endregion
}

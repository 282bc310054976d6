/*
 * Runs a tournament fight between two lineups on top of the arena dungeon. Winner is decided by
 * comparing the reported winner with the local player's id and server, and the result is committed
 * to ArenaCombatMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using core.ProtoEnum;

/// <summary>
/// 勇者大赛副本类
/// </summary>
public class TournamentDungeon : ArenaDungeon
{
    public TournamentDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff, List<CardInfo> _defendBattle, List<CardInfo> _defendLineup, RefGuildBuildingLevel _defenseBuff) : 
        base(_attackBattle, _attackLineup, _attackBuff, _defendBattle, _defendLineup, _defenseBuff)
    {
        dungeonType = DungeonType.TOURNAMENT_DUNGEON;
    }

    protected override void EndDungeon()
    {
        // Replaces the base ending: it only unregisters BeginFight and commits the result.
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
        //相同则为左侧胜利
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id && Singleton<ArenaCombatMgr>.Instance.winnerServerId == Singleton<LoginMgr>.Instance.selectServer)
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.Attack;
            Singleton<ArenaCombatMgr>.Instance.Send_C1508_JinBiaoSaiCommitFight(FightResult.WIN, checks);
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.Defend;
            Singleton<ArenaCombatMgr>.Instance.Send_C1508_JinBiaoSaiCommitFight(FightResult.LOST, checks);
        }
    }
}
